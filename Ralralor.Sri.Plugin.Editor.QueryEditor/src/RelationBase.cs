using Ralralor.Sri.Plugin.Editor.QueryEditor.Interfaces;

namespace Ralralor.Sri.Plugin.Editor.QueryEditor
{
  /// <summary>
  /// A relation between two tables of a query.
  /// </summary>
  public abstract class RelationBase : IRelationBase
  {
    /// <summary>
    /// The query this relation belongs to.
    /// </summary>
    private readonly IQueryMetadata _queryMetadata;

    /// <summary>
    /// Initializes a new instance of the <see cref="RelationBase"/> class.
    /// </summary>
    /// <param name="queryMetadata">The query metadata.</param>
    protected RelationBase(IQueryMetadata queryMetadata)
    {
      this._queryMetadata = queryMetadata;
    }

    /// <summary>
    /// Gets the query this relation belongs to.
    /// </summary>
    public IQueryMetadata QueryMetadata
    {
      get
      {
        return this._queryMetadata;
      }
    }

    /// <summary>
    /// Gets or sets the table the relation starts from.
    /// </summary>
    public virtual ITableInstance TableInstanceFrom { get; set; }

    /// <summary>
    /// Gets or sets the table the relation goes to.
    /// </summary>
    public virtual ITableInstance TableInstanceTo { get; set; }
  }
}
