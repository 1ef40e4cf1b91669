/*
 * Rebuilds query metadata from a JSON session document, filling the metadata and the four
 * dictionaries given by the caller. Read walks the Dataset sections in a fixed order. Table
 * instances come first and record each table by ID, along with the owning table and sort index of
 * every column ID. Column instances follow and need those entries; relations, column table
 * references, merging and constraints then resolve IDs through the dictionaries, and unions and
 * cross joins come last. Every section is optional, and at the end each table's columns are sorted
 * by Index, because they were created in ColumnInstances order. A bad reference throws, and
 * entries from earlier sections stay in the dictionaries.
 */
using Ralralor.Sri.Plugin.Editor.QueryEditor.Interfaces;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Ralralor.Sri.Plugin.Editor.QueryEditor
{
    public class JsonFormatExtractor : IFormatSpecificExtractor
    {
        private readonly IQueryMetadata _queryMetadata;
        /// <summary>
        /// Table instances keyed by their own ID, filled in ReadTableInstances; relation,
        /// reference, constraint, union and cross join ends are looked up here.
        /// </summary>
        private readonly Dictionary<string, ITableInstance> _tableInstanceIdDict;
        /// <summary>
        /// Maps each column ID to the table whose ColumnInstanceRefs list it, so ReadColumnInstance
        /// knows which table to add the column to.
        /// </summary>
        private readonly Dictionary<string, ITableInstance> _tableInstanceColumnIdDict;
        /// <summary>
        /// Each column ID's sort position: the explicit Index when given, otherwise its position in
        /// the table's ref list.
        /// </summary>
        private readonly Dictionary<string, int> _columnInstanceSortIndexDict;
        /// <summary>
        /// Column instances by ID, filled while ColumnInstances is read; every later section looks
        /// its columns up here.
        /// </summary>
        private readonly Dictionary<string, IColumnInstance> _columnInstanceIdDict;

        /// <summary>
        /// The dictionaries are kept by reference and filled by Read, so the caller sees the
        /// entries afterwards. Any ID already present makes Dictionary.Add throw ArgumentException.
        /// </summary>
        public JsonFormatExtractor(IQueryMetadata queryMetadata,
            Dictionary<string, ITableInstance> tableInstanceIdDict,
            Dictionary<string, ITableInstance> tableInstanceColumnIdDict,
            Dictionary<string, int> columnInstanceSortIndexDict,
            Dictionary<string, IColumnInstance> columnInstanceIdDict)
        {
            _queryMetadata = queryMetadata;
            _tableInstanceIdDict = tableInstanceIdDict;
            _tableInstanceColumnIdDict = tableInstanceColumnIdDict;
            _columnInstanceSortIndexDict = columnInstanceSortIndexDict;
            _columnInstanceIdDict = columnInstanceIdDict;
        }

        public IQueryMetadata Read(string value)
        {
            // JObject.Parse throws JsonReaderException on malformed text or on a root that is not
            // an object.
            JObject session = JObject.Parse(value);

            // SelectToken returns null when the path is absent, so a missing section is skipped
            // rather than treated as an error.
            var tableInstancesEl = session.SelectToken("Dataset.TableInstances");
            if (tableInstancesEl != null)
            {
                ReadTableInstances(tableInstancesEl, _queryMetadata, _tableInstanceIdDict, _tableInstanceColumnIdDict, _columnInstanceSortIndexDict);
            }

            var columnInstancesEl = session.SelectToken("Dataset.ColumnInstances");
            if (columnInstancesEl != null)
            {
                foreach (JToken columnInstanceEl in columnInstancesEl.GetChildren("ColumnInstance"))
                {
                    IColumnInstance ci = ReadColumnInstance(columnInstanceEl, _tableInstanceColumnIdDict, _columnInstanceSortIndexDict);
                    // Later sections find columns only through this entry; a repeated column ID
                    // throws ArgumentException here.
                    _columnInstanceIdDict.Add(ci.ID, ci);
                }
            }

            var relationsEl = session.SelectToken("Dataset.Relations");
            if (relationsEl != null)
            {
                foreach (JToken relationEl in relationsEl.GetChildren("Relation"))
                {
                    // The relation is created before its mappings so that each mapping can attach
                    // to it.
                    IRelation r = CreateRelation(_queryMetadata, relationEl, _tableInstanceIdDict);
                    foreach (JToken columnMappingEl in relationEl.GetChildren("ColumnMapping"))
                    {
                        ReadColumnMapping(r, _columnInstanceIdDict, columnMappingEl);
                    }
                }
            }

            var columnTableReferencesEl = session.SelectToken("Dataset.ColumnTableReferences");
            if (columnTableReferencesEl != null)
            {
                foreach (JToken columnTableReferenceEl in columnTableReferencesEl.GetChildren("ColumnTableReference"))
                {
                    ReadColumnTableReference(_queryMetadata, _columnInstanceIdDict, columnTableReferenceEl, _tableInstanceIdDict);
                }
            }

            var columnsMergingEl = session.SelectToken("Dataset.ColumnsMerging");
            if (columnsMergingEl != null)
            {
                ReadColumnMerging(columnsMergingEl, _columnInstanceIdDict, _queryMetadata);
            }

            var constraintsEl = session.SelectToken("Dataset.Constraints");
            if (constraintsEl != null)
            {
                ReadConstraints(constraintsEl, _queryMetadata, _columnInstanceIdDict);
            }

            var tableConstraintsEl = session.SelectToken("Dataset.TableConstraints");
            if (tableConstraintsEl != null)
            {
                ReadTableConstraints(tableConstraintsEl, _tableInstanceIdDict, _columnInstanceIdDict, _queryMetadata);
            }

            var unionsEl = session.SelectToken("Dataset.Unions");
            if (unionsEl != null)
            {
                foreach (JToken unionRel in unionsEl.GetChildren("UnionRelation"))
                {
                    ReadUnion(unionRel, _tableInstanceIdDict);
                }
            }

            var joinsEl = session.SelectToken("Dataset.CrossJoins");
            if (joinsEl != null)
            {
                foreach (JToken crossJoin in joinsEl.GetChildren("CrossRelation"))
                {
                    ReadCrossJoin(_tableInstanceIdDict, crossJoin);
                }
            }

            // Done last, once every column exists; ties in Index may come out in either order.
            foreach (ITableInstance t in _queryMetadata.TableInstances)
            {
                t.ColumnInstances.Sort();
            }

            return _queryMetadata;
        }

        /// <summary>
        /// try to create a relation from the specified relation element.
        /// </summary>
        /// <param name="queryMetadata">the query metadata</param>
        /// <param name="relationNodeEl">The Relation JSON node</param>
        /// <param name="tableInstanceIdDict">The dictionary of table instances indexed by ID</param>
        /// <returns>the new relation.</returns>
        protected virtual IRelation CreateRelation(IQueryMetadata queryMetadata, JToken relationNodeEl, IDictionary<string, ITableInstance> tableInstanceIdDict)
        {
            // The relation is obtained before either lookup, so a table ID that is not found
            // throws after AddRelation has already run.
            IRelation r = queryMetadata.AddRelation();
            string instanceFrom = relationNodeEl.Value<string>("TableInstanceRefFrom");
            ITableInstance tiFrom;
            if (!tableInstanceIdDict.TryGetValue(instanceFrom, out tiFrom))
            {
                throw new Exception("Invalid QueryMetadata XML: Relation with TableInstanceRefFrom not found ");
            }

            r.TableInstanceFrom = tiFrom;
            string instanceTo = relationNodeEl.Value<string>("TableInstanceRefTo");

            ITableInstance tiTo;
            if (!tableInstanceIdDict.TryGetValue(instanceTo, out tiTo))
            {
                throw new Exception("Invalid QueryMetadata XML: Relation with TableInstanceRefTo not found ");
            }

            r.TableInstanceTo = tiTo;
            return r;
        }

        protected virtual IAllowedValues ReadAllowedValues(IQueryMetadata queryMetadata, Dictionary<string, IColumnInstance> columnInstanceIdDict, JToken allowedValuesNodeEl)
        {
            // Query-wide constraints come from the metadata; the next overload takes table-level
            // ones from the table, and both then fill the constraint through the shared overload
            // below.
            IAllowedValues av = queryMetadata.AddConstraints();
            return ReadAllowedValues(columnInstanceIdDict, allowedValuesNodeEl, av);
        }

        protected virtual IAllowedValues ReadAllowedValues(ITableInstance tableInstance, Dictionary<string, IColumnInstance> columnInstanceIdDict, JToken allowedValuesNodeEl)
        {
            IAllowedValues av = tableInstance.AddConstraint();
            return ReadAllowedValues(columnInstanceIdDict, allowedValuesNodeEl, av);
        }

        protected virtual IAllowedValues ReadAllowedValues(Dictionary<string, IColumnInstance> columnInstanceIdDict, JToken allowedValuesNodeEl, IAllowedValues av)
        {
            IColumnInstance ci;
            // The referenced column must already have been read from ColumnInstances.
            if (!columnInstanceIdDict.TryGetValue(allowedValuesNodeEl.Value<string>("ColumnInstanceRef"), out ci))
            {
                throw new Exception("Invalid QueryMetadata XML:  AllowedValues with ColumnInstanceRef not found ");
            }

            av.ColumnInstance = ci;
            string logicalOperator = allowedValuesNodeEl.Value<string>("logicalOperator");

            // Enum.IsDefined with a string matches exact member names, case-sensitively, so "OR"
            // is accepted while "or" or "1" is ignored and the operator keeps its current value
            // (OR for a new AllowedValues). The IsNullOrEmpty test comes first because IsDefined
            // throws on a null value.
            if (!string.IsNullOrEmpty(logicalOperator) && Enum.IsDefined(typeof(LogicalOperators), logicalOperator))
            {
                av.LogicalOperator = (LogicalOperators)Enum.Parse(typeof(LogicalOperators), logicalOperator);
            }

            return av;
        }

        protected virtual IColumnInstance ReadColumnInstance(JToken columnInstanceEl, Dictionary<string, ITableInstance> tableInstanceColumnIdDict, Dictionary<string, int> columnInstanceSortIndexDict)
        {
            string id = columnInstanceEl.Value<string>("ID");
            // A column can be created only if some table's ColumnInstanceRefs lists it, since that
            // list is the only source of its owning table.
            if (!tableInstanceColumnIdDict.ContainsKey(id))
            {
                throw new Exception("Invalid Query Metadata XML: ColumnInstance id '" + id + "' not found");
            }

            // This lookup cannot miss: ReadTableInstances adds each column ID to both dictionaries
            // together, so an ID that passed the check above is present here too.
            int index = columnInstanceSortIndexDict[id];
            IColumnInstance ci = tableInstanceColumnIdDict[id].AddColumnInstance();
            ci.ID = id;
            ci.Index = index;
            ci.Type = columnInstanceEl.Value<string>("Type");
            ci.Name = columnInstanceEl.Value<string>("Name");

            // Each flag is set only when present and non-empty, so absent flags keep the
            // instance's defaults. Convert.ToBoolean accepts "true" or "False" in any case and
            // throws FormatException on other text.
            if (!string.IsNullOrEmpty(columnInstanceEl.Value<string>("IsPrimaryKey")))
            {
                ci.IsPrimaryKey = Convert.ToBoolean(columnInstanceEl.Value<string>("IsPrimaryKey"));
            }

            if (!string.IsNullOrEmpty(columnInstanceEl.Value<string>("IsReturned")))
            {
                ci.IsReturned = Convert.ToBoolean(columnInstanceEl.Value<string>("IsReturned"));
            }

            if (!string.IsNullOrEmpty(columnInstanceEl.Value<string>("IsFixedValue")))
            {
                ci.IsFixedValue = Convert.ToBoolean(columnInstanceEl.Value<string>("IsFixedValue"));
            }

            // An empty FixedValue is skipped, which leaves the column's initial value.
            if (!string.IsNullOrEmpty(columnInstanceEl.Value<string>("FixedValue")))
            {
                ci.FixedValue = columnInstanceEl.Value<string>("FixedValue");
            }

            return ci;
        }

        protected virtual IColumnMapping ReadColumnMapping(IRelation relation, Dictionary<string, IColumnInstance> columnInstanceIdDict, JToken columnMappingNodeEl)
        {
            // Both ends must name columns that were read earlier; the mapping is obtained first,
            // so a bad reference throws after AddColumnMapping has already run.
            IColumnMapping cm = relation.AddColumnMapping();
            IColumnInstance fromInstanceColumn;
            if (!columnInstanceIdDict.TryGetValue(columnMappingNodeEl.Value<string>("ColumnInstanceRefFrom"), out fromInstanceColumn))
            {
                throw new Exception("Invalid QueryMetadata XML: ColumnMapping with ColumnInstanceRefFrom not found ");
            }

            cm.ColumnInstanceFrom = fromInstanceColumn;
            IColumnInstance toInstanceColumn;
            if (!columnInstanceIdDict.TryGetValue(columnMappingNodeEl.Value<string>("ColumnInstanceRefTo"), out toInstanceColumn))
            {
                throw new Exception("Invalid QueryMetadata XML: ColumnMapping with ColumnInstanceRefTo not found ");
            }

            cm.ColumnInstanceTo = toInstanceColumn;
            return cm;
        }

        protected virtual ColumnsMergingCollection ReadColumnMerging(JToken columnsMergingNodeEl, Dictionary<string, IColumnInstance> columnInstanceIdDict, IQueryMetadata queryMetadata)
        {
            string dimensionInstanceId = columnsMergingNodeEl.Value<string>("GeneratedDimensionColumnInstanceRef");
            string measureInstanceId = columnsMergingNodeEl.Value<string>("GeneratedMeasureColumnInstanceRef");
            // Both generated-column references must be non-empty. If either is missing, the whole
            // element is ignored, its ColumnInstanceRef children included, and the collection is
            // returned unchanged.
            if (!string.IsNullOrEmpty(dimensionInstanceId) && !string.IsNullOrEmpty(measureInstanceId))
            {
                IColumnInstance dimensionColumnInstance;
                if (!columnInstanceIdDict.TryGetValue(dimensionInstanceId, out dimensionColumnInstance))
                {
                    throw new Exception("Invalid QueryMetadata XML: ColumnTableReference with ColumnInstanceRef not found ");
                }

                // The dimension is assigned before the measure is looked up, so an unknown measure
                // ID throws with the dimension already set.
                queryMetadata.ColumnsMerging.GeneratedDimensionColumnInstance = dimensionColumnInstance;
                IColumnInstance measureColumnInstance;
                if (!columnInstanceIdDict.TryGetValue(measureInstanceId, out measureColumnInstance))
                {
                    throw new Exception("Invalid QueryMetadata XML: ColumnTableReference with ColumnInstanceRef not found ");
                }

                queryMetadata.ColumnsMerging.GeneratedMeasureColumnInstance = measureColumnInstance;
                foreach (JToken instanceColumn in columnsMergingNodeEl.GetChildren("ColumnInstanceRef"))
                {
                    IColumnInstance ci;
                    if (!columnInstanceIdDict.TryGetValue(instanceColumn.Value<string>("ID"), out ci))
                    {
                        throw new Exception("Invalid QueryMetadata XML: ColumnTableReference with ColumnInstanceRef not found ");
                    }

                    // Each listed source column is appended through Add, which raises ListChanged;
                    // a column listed twice is added twice.
                    queryMetadata.ColumnsMerging.Add(ci);
                }
            }

            return queryMetadata.ColumnsMerging;
        }

        protected virtual void ReadColumnTableReference(IQueryMetadata queryMetadata, Dictionary<string, IColumnInstance> columnInstanceIdDict, JToken columnTableReferenceNodeEl, Dictionary<string, ITableInstance> tableInstanceIdDict)
        {
            // As with mappings, the reference is obtained before its column and table are
            // resolved, and either lookup can throw afterwards.
            IColumnTableReference c = queryMetadata.AddColumnTableReference();
            IColumnInstance column;
            if (!columnInstanceIdDict.TryGetValue(columnTableReferenceNodeEl.Value<string>("ColumnInstanceRef"), out column))
            {
                throw new Exception("Invalid QueryMetadata XML: ColumnTableReference with ColumnInstanceRef not found ");
            }

            c.ColumnInstance = column;
            ITableInstance tableInstance;
            if (!tableInstanceIdDict.TryGetValue(columnTableReferenceNodeEl.Value<string>("TableInstanceRef"), out tableInstance))
            {
                throw new Exception("Invalid QueryMetadata XML: ColumnTableReference with TableInstanceRef not found ");
            }

            c.TableInstance = tableInstance;
        }

        protected virtual void ReadCrossJoin(Dictionary<string, ITableInstance> tableInstanceIdDict, JToken crossJoinEl)
        {
            // Uses the indexer, so an unknown table ID raises KeyNotFoundException instead of the
            // descriptive exception used for relations.
            ITableInstance tableInstanceFrom = tableInstanceIdDict[crossJoinEl.Value<string>("TableInstanceRefFrom")];
            ITableInstance tableInstanceTo = tableInstanceIdDict[crossJoinEl.Value<string>("TableInstanceRefTo")];
            tableInstanceFrom.AddCrossJoinRelation(tableInstanceTo);
        }

        protected virtual ITableInstance ReadTableInstance(IQueryMetadata queryMetadata, JToken tableInstanceEl)
        {
            ITableInstance ti = queryMetadata.AddTableInstance();
            ti.Name = tableInstanceEl.SelectToken("Name").Value<string>();
            // This ID becomes the table's key in tableInstanceIdDict, which every later table
            // reference resolves against.
            ti.ID = tableInstanceEl.SelectToken("ID").Value<string>();

            // Coordinates are optional: the null-conditional covers a missing token and
            // IsNullOrEmpty an empty one, while non-numeric text makes Convert.ToInt32 throw
            // FormatException.
            if (!string.IsNullOrEmpty(tableInstanceEl.SelectToken("XCoordinate")?.Value<string>()))
            {
                ti.XCoordinate = Convert.ToInt32(tableInstanceEl.SelectToken("XCoordinate").Value<string>());
            }

            if (!string.IsNullOrEmpty(tableInstanceEl.SelectToken("YCoordinate")?.Value<string>()))
            {
                ti.YCoordinate = Convert.ToInt32(tableInstanceEl.SelectToken("YCoordinate").Value<string>());
            }

            return ti;
        }

        protected virtual void ReadUnion(JToken union, Dictionary<string, ITableInstance> tableInstanceIdDict)
        {
            // Same indexer lookup as cross joins, so unknown IDs raise KeyNotFoundException.
            ITableInstance tableInstanceFrom = tableInstanceIdDict[union.Value<string>("TableInstanceRefFrom")];
            ITableInstance tableInstanceTo = tableInstanceIdDict[union.Value<string>("TableInstanceRefTo")];
            tableInstanceFrom.AddUnionRelation(tableInstanceTo);
        }

        protected virtual void ReadValue(JToken valueEl, IAllowedValues allowedValues)
        {
            string op = valueEl.Value<string>("operator");
            // A null, empty or whitespace-only operator falls back to the Equals entry of
            // Operators; any other text is stored as given. A missing text field gives a null
            // value text.
            if (string.IsNullOrEmpty(op) || op.Trim().Length == 0)
            {
                op = Operators.Get(Operators.OperatorIndex.Equals);
            }

            allowedValues.Values.Add(new Value(valueEl.Value<string>("text"), op));
        }

        private void ReadTableConstraints(JToken tableConstraintsNodes, Dictionary<string, ITableInstance> tableInstanceIdDict, Dictionary<string, IColumnInstance> columnInstanceIdDict, IQueryMetadata queryMetadata)
        {
            foreach (JToken tableConstraintEl in tableConstraintsNodes.GetChildren("TableConstraint"))
            {
                // Indexer lookup: an unknown table ID raises KeyNotFoundException.
                ITableInstance tableInstance = tableInstanceIdDict[tableConstraintEl.Value<string>("TableInstanceRef")];
                foreach (JToken allowedValuesNodeEl in tableConstraintEl.GetChildren("AllowedValues"))
                {
                    if (allowedValuesNodeEl != null)
                    {
                        IAllowedValues av = ReadAllowedValues(tableInstance, columnInstanceIdDict, allowedValuesNodeEl);
                        ReadValues(allowedValuesNodeEl, av);
                    }
                }

                // The table's whole Constraints collection is added once per TableConstraint
                // element, after its values are read; two elements for the same table add the same
                // collection twice.
                queryMetadata.TableConstraints.Add(tableInstance.Constraints);
            }
        }

        private void ReadValues(JToken allowedValuesNode, IAllowedValues allowedValues)
        {
            // Values are appended in document order, after any already in the list.
            foreach (JToken valueNodeEl in allowedValuesNode.GetChildren("Value"))
            {
                if (valueNodeEl != null)
                {
                    ReadValue(valueNodeEl, allowedValues);
                }
            }
        }

        private void ReadConstraints(JToken constraintsNode, IQueryMetadata queryMetadata, Dictionary<string, IColumnInstance> columnInstanceIdDict)
        {
            // Each AllowedValues element becomes one query-wide constraint, filled with its Value
            // children.
            foreach (JToken allowedValuesNodeEl in constraintsNode.GetChildren("AllowedValues"))
            {
                IAllowedValues av = ReadAllowedValues(queryMetadata, columnInstanceIdDict, allowedValuesNodeEl);
                ReadValues(allowedValuesNodeEl, av);
            }
        }

        private void ReadTableInstances(JToken tableInstances, IQueryMetadata queryMetadata, Dictionary<string, ITableInstance> tableInstanceIdDict, Dictionary<string, ITableInstance> tableInstanceColumnIdDict, Dictionary<string, int> columnInstanceSortIndexDict)
        {
            foreach (JToken tableInstanceEl in tableInstances.GetChildren("TableInstance"))
            {
                ITableInstance table = ReadTableInstance(queryMetadata, tableInstanceEl);
                // Added before the table's column refs are read, so a duplicate table ID throws
                // before any of its columns is recorded.
                tableInstanceIdDict.Add(table.ID, table);

                // The counter counts every ref of the table, those with an explicit Index
                // included, and restarts at zero for each table: refs A, B with Index 5, and C get
                // 0, 5 and 2.
                int order = 0;
                foreach (JToken columnInstanceRefEl in tableInstanceEl.GetChildren("ColumnInstanceRefs.ColumnInstanceRef"))
                {
                    var columnInstanceId = columnInstanceRefEl.SelectToken("ID").Value<string>();
                    // A column ID listed twice, in one table or in two, throws ArgumentException
                    // here, so each column has exactly one owning table.
                    tableInstanceColumnIdDict.Add(columnInstanceId, table);

                    var columnInstanceRefIndex = order;
                    if (!string.IsNullOrEmpty(columnInstanceRefEl.SelectToken("Index")?.Value<string>()))
                    {
                        // int.Parse throws FormatException on non-numeric text, and the explicit
                        // value replaces the counter for this column only.
                        columnInstanceRefIndex = int.Parse(columnInstanceRefEl.SelectToken("Index").Value<string>());
                    }

                    columnInstanceSortIndexDict.Add(columnInstanceId, columnInstanceRefIndex);
                    order++;
                }
            }
        }
    }
}
