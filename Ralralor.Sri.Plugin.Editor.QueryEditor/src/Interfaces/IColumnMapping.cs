namespace Ralralor.Sri.Plugin.Editor.QueryEditor.Interfaces
{
  /// <summary>
  /// One column pair of a relation.
  /// </summary>
  public interface IColumnMapping
  {
    /// <summary>
    /// Gets or sets the column the mapping starts from.
    /// </summary>
    IColumnInstance ColumnInstanceFrom { get; set; }

    /// <summary>
    /// Gets or sets the column the mapping goes to.
    /// </summary>
    IColumnInstance ColumnInstanceTo { get; set; }
  }
}
