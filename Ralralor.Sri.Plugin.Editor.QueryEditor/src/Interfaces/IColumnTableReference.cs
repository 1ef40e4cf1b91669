namespace Ralralor.Sri.Plugin.Editor.QueryEditor.Interfaces
{
  /// <summary>
  /// A reference from a column to a table.
  /// </summary>
  public interface IColumnTableReference : IRelationBase
  {
    /// <summary>
    /// Gets or sets the referencing column.
    /// </summary>
    IColumnInstance ColumnInstance { get; set; }

    /// <summary>
    /// Gets or sets the referenced table.
    /// </summary>
    ITableInstance TableInstance { get; set; }
  }
}
