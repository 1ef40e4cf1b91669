using Ralralor.Sri.Plugin.Editor.QueryEditor.Interfaces;

namespace Ralralor.Sri.Plugin.Editor.QueryEditor
{
  /// <summary>
  /// An inner join relation. Creating it adds it to the query's relations.
  /// </summary>
  public class Relation : RelationBase, IRelation
  {
    /// <summary>
    /// The column mappings.
    /// </summary>
    private readonly ColumnMappingsCollection _columnMappings;

    /// <summary>
    /// Initializes a new instance of the <see cref="Relation"/> class.
    /// </summary>
    /// <param name="queryMetadata">The query metadata.</param>
    public Relation(IQueryMetadata queryMetadata) : base(queryMetadata)
    {
      this._columnMappings = new ColumnMappingsCollection(this);
      queryMetadata.Relations.DoAdd(this);
    }

    /// <summary>
    /// Gets the column mappings.
    /// </summary>
    public ColumnMappingsCollection ColumnMappings
    {
      get
      {
        return this._columnMappings;
      }
    }

    /// <summary>
    /// Adds a new column mapping.
    /// </summary>
    /// <returns>The new column mapping.</returns>
    public IColumnMapping AddColumnMapping()
    {
      return new ColumnMapping(this);
    }
  }
}
