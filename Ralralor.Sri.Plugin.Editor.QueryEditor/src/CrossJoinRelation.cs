/*
 * A cross join between two table instances, which adds itself to the metadata's cross join list
 * when constructed.
 */
using Ralralor.Sri.Plugin.Editor.QueryEditor.Interfaces;


namespace Ralralor.Sri.Plugin.Editor.QueryEditor
{
    public class CrossJoinRelation : TableRelationBase, ICrossJoinRelation
    {
        public CrossJoinRelation(ITableInstance sourceTable, ITableInstance destinationTable) : base(sourceTable, destinationTable)
        {
            QueryMetadata.CrossJoinRelations.DoAdd(this);
        }
    }
}
