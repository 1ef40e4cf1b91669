using Ralralor.Sri.Plugin.Editor.QueryEditor.Interfaces;
using System.ComponentModel;

namespace Ralralor.Sri.Plugin.Editor.QueryEditor
{
  /// <summary>
  /// The union relations of a query.
  /// </summary>
  public class UnionRelationsCollection : BindingList<IUnionRelation>
  {
    /// <summary>
    /// The query owning the collection.
    /// </summary>
    private readonly IQueryMetadata _queryMetadata;

    /// <summary>
    /// Initializes a new instance of the <see cref="UnionRelationsCollection"/> class.
    /// </summary>
    /// <param name="querymetadata">The query metadata.</param>
    public UnionRelationsCollection(IQueryMetadata querymetadata)
    {
      this._queryMetadata = querymetadata;
    }

    /// <summary>
    /// Gets the query owning the collection.
    /// </summary>
    public IQueryMetadata QueryMetadata
    {
      get
      {
        return this._queryMetadata;
      }
    }

    /// <summary>
    /// Adds <paramref name="unionRelation"/> through BindingList, so that bound views are notified.
    /// </summary>
    /// <param name="unionRelation">The element to add.</param>
    public void DoAdd(IUnionRelation unionRelation)
    {
      base.Add(unionRelation);
    }
  }
}
