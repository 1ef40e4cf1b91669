using Ralralor.Sri.Plugin.Editor.QueryEditor.Interfaces;

namespace Ralralor.Sri.Plugin.Editor.QueryEditor
{
  /// <summary>
  /// A union of one table into another. Creating it adds it to the query's unions.
  /// </summary>
  public class UnionRelation : TableRelationBase, IUnionRelation
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="UnionRelation"/> class.
    /// </summary>
    /// <param name="sourceTable">The table that unites.</param>
    /// <param name="destinationTable">The table united into.</param>
    public UnionRelation(ITableInstance sourceTable, ITableInstance destinationTable) : base(sourceTable, destinationTable)
    {
      this.QueryMetadata.UnionRelations.DoAdd(this);
    }
  }
}
