namespace Ralralor.Sri.Plugin.Editor.QueryEditor.Interfaces
{
  /// <summary>
  /// A relation between two tables of a query.
  /// </summary>
  public interface IRelationBase
  {
    /// <summary>
    /// Gets the query this relation belongs to.
    /// </summary>
    IQueryMetadata QueryMetadata { get; }

    /// <summary>
    /// Gets or sets the table the relation starts from.
    /// </summary>
    ITableInstance TableInstanceFrom { get; set; }

    /// <summary>
    /// Gets or sets the table the relation goes to.
    /// </summary>
    ITableInstance TableInstanceTo { get; set; }
  }
}
