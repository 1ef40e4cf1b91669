/*
 * Tests the query editor model. A saved session in JSON is read into tables, columns, relations,
 * constraints and a column merge. The tests check where each element lands and in what order, that
 * cloning gives new linked objects, when tables count as unconnected, when merged columns can be
 * removed, and the select that FixedQueryPart builds. Most tests share the session text; the rest
 * build small QueryMetadata objects with Tables and Join.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Ralralor.Sri.Plugin.Editor.QueryEditor;
using Ralralor.Sri.Plugin.Editor.QueryEditor.Interfaces;
using Xunit;

namespace Tests.QueryEditor
{
    public class QueryEditorTests
    {
        /// <summary>
        /// Read once and shared. Strings are immutable, so a test that edits the text with Replace
        /// gets its own copy.
        /// </summary>
        private static readonly string Session = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Data", "QueryEditor", "session.json"));

        private static IQueryMetadata Extract(string json)
        {
            // Each call gets a fresh QueryMetadata and empty lookup dictionaries, so reads share
            // no state.
            return new JsonFormatExtractor(new QueryMetadata(), new Dictionary<string, ITableInstance>(), new Dictionary<string, ITableInstance>(),
                new Dictionary<string, int>(), new Dictionary<string, IColumnInstance>()).Read(json);
        }

        private static IColumnInstance Col(IQueryMetadata q, string id)
        {
            return q.ColumnInstances.Single(c => c.ID == id);
        }

        private static string Ids(IEnumerable<IColumnInstance> columns)
        {
            return string.Join(",", columns.Select(c => c.ID));
        }

        [Fact]
        public void ReadPlacesEveryElementAndSortsColumns()
        {
            IQueryMetadata q = Extract(Session);
            ITableInstance t1 = q.TableInstances[0], t2 = q.TableInstances[1], t3 = q.TableInstances[2];
            Assert.Equal(new[] { "ORDERS", "CUSTOMERS", "REGIONS" }, q.TableInstances.Select(t => t.Name));
            Assert.Equal((10, 20, 0), (t1.XCoordinate, t1.YCoordinate, t2.XCoordinate));
            // Table columns do not follow the id order: c2 and c3, which the merge lists, come
            // first.
            Assert.Equal("c2,c3,c1,c7,c8", Ids(t1.ColumnInstances));
            Assert.Equal("c4,c5,gd,gm", Ids(t2.ColumnInstances));
            Assert.Equal("c6", Ids(t3.ColumnInstances));
            // The query-wide list keeps its own order, with the generated gd and gm placed between
            // c6 and c7.
            Assert.Equal("c1,c2,c3,c4,c5,c6,gd,gm,c7,c8", Ids(q.ColumnInstances));
            Assert.Same(t1, Col(q, "c1").TableInstance);
            Assert.True(Col(q, "c4").IsPrimaryKey);
            // The apostrophe is stored unescaped here; it is doubled only when the select is
            // built.
            Assert.Equal((true, "O'Brien"), (Col(q, "c7").IsFixedValue, Col(q, "c7").FixedValue));

            IRelation r = Assert.Single(q.Relations);
            Assert.Equal((t1, t2), (r.TableInstanceFrom, r.TableInstanceTo));
            IColumnMapping m = Assert.Single(r.ColumnMappings);
            Assert.Equal(("c1", "c4"), (m.ColumnInstanceFrom.ID, m.ColumnInstanceTo.ID));

            IColumnTableReference ctr = Assert.Single(q.ColumnTableReferences);
            Assert.Equal(("c5", t2, t3), (ctr.ColumnInstance.ID, ctr.TableInstanceFrom, ctr.TableInstanceTo));

            Assert.Equal(("gd", "gm"), (q.ColumnsMerging.GeneratedDimensionColumnInstance.ID, q.ColumnsMerging.GeneratedMeasureColumnInstance.ID));
            Assert.Equal("c2,c3", Ids(q.ColumnsMerging));

            IAllowedValues av = Assert.Single(q.Constraints);
            Assert.Equal(("c1", LogicalOperators.AND), (av.ColumnInstance.ID, av.LogicalOperator));
            Assert.Equal(new[] { ">10", "=20" }, av.Values.Select(v => v.Operator + v.Text));
            // The query's TableConstraints holds the same list object as t3.Constraints, not a
            // copy.
            Assert.Same(t3.Constraints, Assert.Single(q.TableConstraints));
            IAllowedValues tav = Assert.Single(t3.Constraints);
            Assert.Equal(("c6", LogicalOperators.OR, "=EU"), (tav.ColumnInstance.ID, tav.LogicalOperator, tav.Values.Single().Operator + tav.Values.Single().Text));

            IUnionRelation u = Assert.Single(q.UnionRelations);
            Assert.Equal((t2, t3), (u.TableInstanceFrom, u.TableInstanceTo));
            ICrossJoinRelation x = Assert.Single(q.CrossJoinRelations);
            Assert.Equal((t1, t3), (x.TableInstanceFrom, x.TableInstanceTo));

            // Pointing the constraint at an unknown column makes the read throw a plain Exception
            // with this exact message, double space included.
            Exception e = Assert.Throws<Exception>(() => Extract(Session.Replace("\"ColumnInstanceRef\": \"c1\"", "\"ColumnInstanceRef\": \"zz\"")));
            Assert.Equal("Invalid QueryMetadata XML:  AllowedValues with ColumnInstanceRef not found ", e.Message);
        }

        [Fact]
        public void CloneCopiesEveryElementAsNewObjects()
        {
            var readerWriter = new QueryMetadataReaderWriter();
            var q = (QueryMetadata)readerWriter.Read(Session);
            IQueryMetadata clone = q.Clone();

            // Writing both and comparing the text checks every value at once; the identity checks
            // below show the links point into the clone.
            Assert.Equal(readerWriter.Write(q), readerWriter.Write(clone));
            Assert.Equal(3, clone.TableInstances.Count);
            Assert.Equal(10, clone.ColumnInstances.Count);
            Assert.Equal("c2,c3,c1,c7,c8", Ids(clone.TableInstances[0].ColumnInstances));
            Assert.Equal("c4", clone.Relations[0].ColumnMappings[0].ColumnInstanceTo.ID);
            Assert.Equal(2, clone.Constraints[0].Values.Count);
            Assert.Equal("EU", clone.TableInstances[2].Constraints[0].Values[0].Text);
            Assert.Equal(("t2", "t3"), (clone.UnionRelations[0].TableInstanceFrom.ID, clone.CrossJoinRelations[0].TableInstanceTo.ID));
            Assert.Equal(("t3", "gm", "O'Brien", true, 300), (clone.ColumnTableReferences[0].TableInstance.ID, clone.ColumnsMerging.GeneratedMeasureColumnInstance.ID,
                clone.ColumnInstances[8].FixedValue, clone.ColumnInstances[3].IsPrimaryKey, clone.TableInstances[2].XCoordinate));

            Assert.NotSame(q.TableInstances[0], clone.TableInstances[0]);
            // Cloned columns point at the cloned table and the cloned constraint at the cloned
            // column, not at the source objects.
            Assert.Same(clone.TableInstances[0], clone.ColumnInstances[0].TableInstance);
            Assert.NotSame(q.ColumnInstances[0], clone.ColumnInstances[0]);
            Assert.NotSame(q.Relations[0], clone.Relations[0]);
            Assert.NotSame(q.Constraints[0], clone.Constraints[0]);
            Assert.Same(clone.ColumnInstances[0], clone.Constraints[0].ColumnInstance);
        }

        /// <summary>
        /// Builds a query with count empty tables named t0, t1 and so on.
        /// </summary>
        private static QueryMetadata Tables(int count)
        {
            var q = new QueryMetadata();
            for (int i = 0; i < count; i++)
            {
                q.AddTableInstance().ID = "t" + i;
            }

            return q;
        }

        /// <summary>
        /// Adds a relation between two tables by index, with no column mappings.
        /// </summary>
        private static void Join(QueryMetadata q, int from, int to)
        {
            IRelation r = q.AddRelation();
            r.TableInstanceFrom = q.TableInstances[from];
            r.TableInstanceTo = q.TableInstances[to];
        }

        [Fact]
        public void HasUnconnectedTablesFollowsRelationsAndUnionLayout()
        {
            // Relations link tables in either direction: t0 to t1 and t2 to t1 form one group.
            QueryMetadata joined = Tables(3);
            Join(joined, 0, 1);
            Join(joined, 2, 1);
            Assert.False(joined.HasUnconnectedTables());

            // Two disjoint pairs leave two groups, so the tables are unconnected.
            QueryMetadata groups = Tables(4);
            Join(groups, 0, 1);
            Join(groups, 2, 3);
            Assert.True(groups.HasUnconnectedTables());

            // Union relations must form one chain: t0 to t1 to t2 is connected.
            QueryMetadata chain = Tables(3);
            chain.TableInstances[0].AddUnionRelation(chain.TableInstances[1]);
            chain.TableInstances[1].AddUnionRelation(chain.TableInstances[2]);
            Assert.False(chain.HasUnconnectedTables());

            // Two tables that both union into t2 are reported as unconnected.
            QueryMetadata twoStarts = Tables(3);
            twoStarts.TableInstances[0].AddUnionRelation(twoStarts.TableInstances[2]);
            twoStarts.TableInstances[1].AddUnionRelation(twoStarts.TableInstances[2]);
            Assert.True(twoStarts.HasUnconnectedTables());
        }

        [Fact]
        public void RemoveMergedColumnNeedsBothGeneratedColumns()
        {
            var q = (QueryMetadata)new QueryMetadataReaderWriter().Read(Session);
            // With both generated columns present, removal returns true and drops gd and gm from
            // the query list and from the CUSTOMERS table.
            Assert.True(q.RemoveMergedColumn(q.ColumnInstances));
            Assert.DoesNotContain(q.ColumnInstances, c => c.ID == "gd" || c.ID == "gm");
            Assert.Equal("c4,c5", Ids(q.TableInstances[1].ColumnInstances));

            QueryMetadata half = Tables(1);
            // The constructor alone puts the column into the table and query lists. With only a
            // merged dimension and no measure, removal returns false and leaves it in both.
            IColumnInstance dim = new ColumnInstance(half.TableInstances[0], MergedColumnType.IsMergedDimension);
            Assert.False(half.RemoveMergedColumn(half.ColumnInstances));
            Assert.Same(dim, Assert.Single(half.ColumnInstances));
            Assert.Same(dim, Assert.Single(half.TableInstances[0].ColumnInstances));
        }

        [Fact]
        public void FixedQueryPartBuildsSelectAndCopiesColumns()
        {
            IQueryMetadata q = Extract(Session);
            IColumnInstance original = Col(q, "c1");
            // CompositeTableInstance starts empty, and Build copies the ORDERS columns it handles
            // into it.
            var composite = new QueryGeneratorBase.CompositeTableInstance(q);

            // The merged c2 and c3 are left out. c8 is copied but does not appear in the select,
            // while c7 appears as a literal.
            string select = new FixedQueryPart().Build(q, q.TableInstances[0], composite, q.ColumnsMerging).ToString();

            // A fixed value becomes a quoted literal with its single quote doubled and is aliased
            // by the column name.
            Assert.Equal("select CUST, 'O''Brien' as OWNER", select);
            Assert.Equal("c1,c7,c8", Ids(composite.ColumnInstances));
            IColumnInstance copy = composite.ColumnInstances[0];
            Assert.Equal(("CUST", "int", 2, true), (copy.Name, copy.Type, copy.Index, copy.IsReturned));
            Assert.NotSame(original, copy);
            // The query's constraint now points at the copy, so Build moves references from the
            // original column to the copy.
            Assert.Same(copy, q.Constraints[0].ColumnInstance);
        }
    }
}
