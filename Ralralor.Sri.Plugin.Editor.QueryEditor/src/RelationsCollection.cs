using Ralralor.Sri.Plugin.Editor.QueryEditor.Interfaces;
using System.ComponentModel;

namespace Ralralor.Sri.Plugin.Editor.QueryEditor
{
  /// <summary>
  /// The inner join relations of a query.
  /// </summary>
  public class RelationsCollection : BindingList<IRelation>
  {
    /// <summary>
    /// The query owning the collection.
    /// </summary>
    private readonly IQueryMetadata _queryMetadata;

    /// <summary>
    /// Initializes a new instance of the <see cref="RelationsCollection"/> class.
    /// </summary>
    /// <param name="querymetadata">The query metadata.</param>
    public RelationsCollection(IQueryMetadata querymetadata)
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
    /// Adds <paramref name="relation"/> through BindingList, so that bound views are notified.
    /// </summary>
    /// <param name="relation">The element to add.</param>
    public void DoAdd(IRelation relation)
    {
      base.Add(relation);
    }
  }
}
