/*
 * Builds the select list for one table instance while cloning its columns into a composite table.
 * Columns outside the metadata's merging list are cloned, and every query-wide constraint on a
 * column with the same ID is repointed to the clone. Returned columns outside columnsCollection
 * are appended to the select list, and fixed-value columns are written as an escaped literal with
 * an alias.
 */
using Ralralor.Sri.Plugin.Editor.QueryEditor.Interfaces;
using System;
using System.Text;

namespace Ralralor.Sri.Plugin.Editor.QueryEditor
{
    public class FixedQueryPart
    {
        public StringBuilder Build(IQueryMetadata queryMetadata, ITableInstance tableInstance, QueryGeneratorBase.CompositeTableInstance columnsMergedTable, ColumnsMergingCollection columnsCollection)
        {
            StringBuilder sb = new StringBuilder("select ");

            // Set after the first written column, so commas go only between items: returned A,
            // then fixed B with FixedValue x, gives "select A, 'x' as B". With no returned column
            // the result is just "select ".
            bool columnWritten = false;
            foreach (IColumnInstance ci in tableInstance.ColumnInstances)
            {
                if (!queryMetadata.ColumnsMerging.Contains(ci))
                {
                    IColumnInstance newCI = columnsMergedTable.AddColumnInstance();
                    newCI.Name = ci.Name;
                    newCI.ID = ci.ID;
                    newCI.IsPrimaryKey = ci.IsPrimaryKey;
                    newCI.IsReturned = ci.IsReturned;
                    newCI.Type = ci.Type;
                    newCI.Index = ci.Index;

                    foreach (IAllowedValues av in queryMetadata.Constraints)
                    {
                        // Matching is by ID, so the constraint follows the clone even though it
                        // held the original object.
                        if (av.ColumnInstance.ID == newCI.ID)
                        {
                            av.ColumnInstance = newCI;
                        }
                    }
                }

                if (!columnsCollection.Contains(ci))
                {
                    if (ci.IsReturned)
                    {
                        if (columnWritten)
                        {
                            sb.Append(", ");
                        }

                        if (ci.IsFixedValue)
                        {
                            sb.Append("'" + Utils.GetEscapedString(ci.FixedValue) + "' as " + ci.Name);
                        }
                        else
                        {
                            sb.Append(ci.Name);
                        }

                        columnWritten = true;
                    }
                }
            }

            return sb;
        }
    }
}
