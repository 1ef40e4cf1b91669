namespace Ralralor.Sri.Plugin.Editor.QueryEditor.Interfaces
{
  /// <summary>
  /// An inner join relation, made of column mappings.
  /// </summary>
  public interface IRelation : IRelationBase
  {
    /// <summary>
    /// Gets the column mappings.
    /// </summary>
    ColumnMappingsCollection ColumnMappings { get; }

    /// <summary>
    /// Adds a new column mapping.
    /// </summary>
    IColumnMapping AddColumnMapping();
  }
}
