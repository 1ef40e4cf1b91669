using Ralralor.Sri.Plugin.Editor.QueryEditor.Interfaces;

namespace Ralralor.Sri.Plugin.Editor.QueryEditor
{
  /// <summary>
  /// A relation between two given tables, belonging to the query of the source table.
  /// </summary>
  public abstract class TableRelationBase : RelationBase
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="TableRelationBase"/> class.
    /// </summary>
    /// <param name="sourceTable">The table the relation starts from.</param>
    /// <param name="destinationTable">The table the relation goes to.</param>
    protected TableRelationBase(ITableInstance sourceTable, ITableInstance destinationTable) : base(sourceTable.QueryMetadata)
    {
      this.TableInstanceFrom = sourceTable;
      this.TableInstanceTo = destinationTable;
    }
  }
}
