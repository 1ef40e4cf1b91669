using Ralralor.Sri.Plugin.Editor.QueryEditor.Interfaces;
using System.ComponentModel;

namespace Ralralor.Sri.Plugin.Editor.QueryEditor
{
  /// <summary>
  /// The table instances of a query.
  /// </summary>
  public class TableInstancesCollection : BindingList<ITableInstance>
  {
    /// <summary>
    /// The query owning the collection.
    /// </summary>
    private readonly IQueryMetadata _queryMetadata;

    /// <summary>
    /// Initializes a new instance of the <see cref="TableInstancesCollection"/> class.
    /// </summary>
    /// <param name="querymetadata">The query metadata.</param>
    public TableInstancesCollection(IQueryMetadata querymetadata)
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
    /// Adds <paramref name="tableInstance"/> through BindingList, so that bound views are notified.
    /// </summary>
    /// <param name="tableInstance">The element to add.</param>
    public void DoAdd(ITableInstance tableInstance)
    {
      base.Add(tableInstance);
    }
  }
}
