using Ralralor.Sri.Plugin.Editor.QueryEditor.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Ralralor.Sri.Plugin.Editor.QueryEditor
{
  /// <summary>
  /// Query Metadata hosts all elements which are describing a query.
  /// </summary>
  public class QueryMetadata : IQueryMetadata
  {
    #region Fields and Properties

    /// <summary>
    /// Gets the column instances.
    /// </summary>
    /// <value>
    /// The column instances.
    /// </value>
    public ColumnInstancesCollection ColumnInstances
    {
      get
      {
        return this._columnInstances;
      }
    }

    /// <summary>
    /// Collection of Column merging.
    /// </summary>
    /// <value>
    /// The column merging.
    /// </value>
    public ColumnsMergingCollection ColumnsMerging
    {
      get
      {
        return this._columnsMerging;
      }
    }

    /// <summary>
    /// Collection of Column Table References.
    /// </summary>
    public ColumnTableReferencesCollection ColumnTableReferences
    {
      get
      {
        return this._columnTableReferences;
      }
    }

    /// <summary>
    /// Gets the constraints.
    /// </summary>
    public ConstraintsCollection Constraints
    {
      get
      {
        return this._constraints;
      }
    }

    /// <summary>
    /// Collection of Cross Joins.
    /// </summary>
    /// <value>
    /// The cross join relations.
    /// </value>
    public CrossJoinRelationsCollection CrossJoinRelations
    {
      get
      {
        return this._crossJoinRelations;
      }
    }

    /// <summary>
    /// A collection of relations within the current query metadata.
    /// </summary>
    public RelationsCollection Relations
    {
      get
      {
        return this._relations;
      }
    }

    /// <summary>
    /// Gets the list of list of constraints local to the Tables.
    /// </summary>
    public ICollection<ConstraintsCollection> TableConstraints
    {
      get
      {
        return _tableConstraints;
      }
    }

    /// <summary>
    /// Collection of all Table Instances of current query.
    /// </summary>
    public TableInstancesCollection TableInstances
    {
      get
      {
        return this._tableInstances;
      }
    }

    /// <summary>
    /// Collection of Union Joins.
    /// </summary>
    /// <value>
    /// The union relations.
    /// </value>
    public UnionRelationsCollection UnionRelations
    {
      get
      {
        return this._unionRelations;
      }
    }

    /// <summary>
    /// The list of constraints local to the Tables.
    /// </summary>
    private readonly List<ConstraintsCollection> _tableConstraints = new List<ConstraintsCollection>();

    /// <summary>
    /// Collection of column instances.
    /// </summary>
    private readonly ColumnInstancesCollection _columnInstances;

    /// <summary>
    /// Collection of columns merging instances.
    /// </summary>
    private readonly ColumnsMergingCollection _columnsMerging;

    /// <summary>
    /// Collection of column table references.
    /// </summary>
    private readonly ColumnTableReferencesCollection _columnTableReferences;

    /// <summary>
    /// Collection of constraints.
    /// </summary>
    private readonly ConstraintsCollection _constraints;

    /// <summary>
    /// Collection of cross join relations.
    /// </summary>
    private readonly CrossJoinRelationsCollection _crossJoinRelations;

    /// <summary>
    /// Collection of relations.
    /// </summary>
    private readonly RelationsCollection _relations;

    /// <summary>
    /// Collection of table instances.
    /// </summary>
    private readonly TableInstancesCollection _tableInstances;

    /// <summary>
    /// Collection of union relations.
    /// </summary>
    private readonly UnionRelationsCollection _unionRelations;

    #endregion
    /// <summary>
    /// Initializes a new instance of the <see cref="QueryMetadata"/> class.
    /// </summary>
    public QueryMetadata()
    {
      // Every collection is created with this query as its owner before any elements can be added.
      this._columnInstances = new ColumnInstancesCollection(this);
      this._tableInstances = new TableInstancesCollection(this);
      this._relations = new RelationsCollection(this);
      this._columnTableReferences = new ColumnTableReferencesCollection(this);
      this._columnsMerging = new ColumnsMergingCollection(this);
      this._constraints = new ConstraintsCollection(this);
      this._unionRelations = new UnionRelationsCollection(this);
      this._crossJoinRelations = new CrossJoinRelationsCollection(this);
    }

    /// <summary>
    /// Adds a new column table reference.
    /// </summary>
    /// <returns>
    /// <see cref="IColumnTableReference"/>
    /// </returns>
    public IColumnTableReference AddColumnTableReference()
    {
      return new ColumnTableReference(this);
    } 
    /// <summary>
    /// Adds a new allowed value component.
    /// </summary>
    /// <returns>
    /// <see cref="IAllowedValues"/>
    /// </returns>
    public IAllowedValues AddConstraints()
    {
      var newConstraint = new AllowedValues(this);
      // The new constraint is added to the query-wide Constraints collection, not to
      // TableConstraints.
      this.Constraints.Add(newConstraint);
      return newConstraint;
    }

    /// <summary>
    /// Adds a new relation .
    /// </summary>
    /// <returns>
    /// <see cref="IRelation"/>
    /// </returns>
    public IRelation AddRelation()
    {
      return new Relation(this);
    }

    /// <summary>
    /// Adds a new table.
    /// </summary>
    /// <returns>
    /// <see cref="ITableInstance"/>
    /// </returns>
    public ITableInstance AddTableInstance()
    {
      return new TableInstance(this);
    }

    /// <summary>
    /// Clones this instance.
    /// </summary>
    /// <returns>
    /// The cloned query metadata.
    /// </returns>
    public IQueryMetadata Clone()
    {
      // The copy is built by writing this query to text and reading it back, so the copy holds its
      // own collections and only keeps what the writer serialises.
      var instance = new QueryMetadataReaderWriter();
      string text = instance.Write(this);
      return instance.Read(text);
    }

    /// <summary>
    /// Determines if more than one set of tables is unconnected.
    /// </summary>
    /// <returns>
    /// True if there are multiple sets of table which are not connected, false otherwise.
    /// </returns>
    public bool HasUnconnectedTables()
    {
      // With zero or one table there is nothing to connect.
      if (this.TableInstances.Count <= 1)
      {
        return false;
      }

      // Used as a set of visited table IDs; the values are never read. IDs are compared ordinally,
      // so IDs differing only in case count as different tables.
      var visitedTableIds = new Dictionary<string, object>(StringComparer.Ordinal);
      var tablesToVisit = new Stack<ITableInstance>();
      var currentTable = this._tableInstances[0];
      var relations = new List<IRelationBase>();
      // Only one family of relations is walked, chosen from the first table: column table
      // references and inner joins together take precedence, then unions, then cross joins.
      // Relations of the other families are never followed in this check.
      if (currentTable.HasColumnTableRelation() || currentTable.HasInnerJoinRelation())
      {
        foreach (IColumnTableReference relation in this._columnTableReferences)
        {
          relations.Add(relation);
        }

        foreach (IRelation relation in this._relations)
        {
          relations.Add(relation);
        }
      }
      else if (currentTable.HasUnionRelation())
      {
        foreach (IUnionRelation relation in this._unionRelations)
        {
          relations.Add(relation);
        }
      }
      else if (currentTable.HasCrossJoinRelation())
      {
        foreach (ICrossJoinRelation relation in this._crossJoinRelations)
        {
          relations.Add(relation);
        }
      }

      // Depth-first walk from the first table. A table can be pushed several times, so the ID
      // check below is what stops cycles from looping forever.
      tablesToVisit.Push(currentTable);
      while (tablesToVisit.Count > 0)
      {
        var table = tablesToVisit.Pop();
        if (!visitedTableIds.ContainsKey(table.ID))
        {
          visitedTableIds.Add(table.ID, null);
          PushRelatedTables(table, tablesToVisit, relations);
        }
      }

      // Any table the walk never reached sits in a separate group, so the query has more than one
      // set of tables.
      if (visitedTableIds.Count < this._tableInstances.Count)
      {
        return true;
      }

      // Even when every table is reachable, the union layout must still have at most one start
      // table and one end table.
      return !this.AreAllUnionTablesConnected();
    }

    /// <summary>
    /// This method removes the virtual encapsulated columns
    /// </summary>
    /// <param name="col">The column to try to remove</param>
    /// <returns>true if the operation was successfully.</returns>
    public bool RemoveMergedColumn(ColumnInstancesCollection col)
    {
      // Both generated columns must exist. If only one is set, nothing is removed and false is
      // returned.
      if (ColumnsMerging.GeneratedMeasureColumnInstance != null && ColumnsMerging.GeneratedDimensionColumnInstance != null)
      {
        ColumnInstances.Remove(ColumnsMerging.GeneratedMeasureColumnInstance);
        // Each generated column is also held by its owning table, so it must be removed there as
        // well as from the query-level collection.
        ColumnsMerging.GeneratedMeasureColumnInstance.TableInstance.ColumnInstances.Remove(
          ColumnsMerging.GeneratedMeasureColumnInstance);

        ColumnInstances.Remove(ColumnsMerging.GeneratedDimensionColumnInstance);
        ColumnsMerging.GeneratedDimensionColumnInstance.TableInstance.ColumnInstances.Remove(
          ColumnsMerging.GeneratedDimensionColumnInstance);
        return true;
      }

      return false;
    }

    /// <summary>
    /// Pushes the tables related to the current table.
    /// </summary>
    /// <typeparam name="T"> <paramref name="stack" /> to push, can be Relation or Union relation.
    /// </typeparam>
    /// <param name="currentTable">The current table.</param>
    /// <param name="stack">The stack.</param>
    /// <param name="relations">The relations.</param>
    private static void PushRelatedTables<T>(ITableInstance currentTable, Stack<ITableInstance> stack, IEnumerable<T> relations) where T : IRelationBase
    {
      // Relations are treated as undirected, so a table reached through either end pushes the
      // table at the other end. Relations with a null endpoint lead nowhere.
      foreach (var relation in relations)
      {
        if (relation.TableInstanceFrom != null && relation.TableInstanceFrom.ID == currentTable.ID)
        {
          if (relation.TableInstanceTo != null)
          {
            stack.Push(relation.TableInstanceTo);
          }
        }
        else if (relation.TableInstanceTo != null && relation.TableInstanceTo.ID == currentTable.ID && relation.TableInstanceFrom != null)
        {
          stack.Push(relation.TableInstanceFrom);
        }
      }
    }

    /// <summary>
    /// Determines whether all union tables are connected.
    /// </summary>
    /// <returns>
    ///   <c>true</c> if all union tables are connected; otherwise, <c>false</c>.
    /// </returns>
    private bool AreAllUnionTablesConnected()
    {
      // Fails as soon as a second table has only outgoing union relations, or a second one has
      // only incoming ones. For example, tables A and B each uniting into C give two start tables,
      // so the result is false.
      ITableInstance aUnionFrom = null;
      ITableInstance aUnionTo = null;

      // A table that matches neither test, such as a middle table of a union chain, does not
      // affect the result.
      foreach (var tableInstance in this.TableInstances)
      {
        if (tableInstance.HasOnlyUnionRelationFrom())
        {
          if (aUnionFrom == null)
          {
            aUnionFrom = tableInstance;
          }
          else
          {
            return false;
          }
        }
        else if (tableInstance.HasOnlyUnionRelationTo())
        {
          if (aUnionTo == null)
          {
            aUnionTo = tableInstance;
          }
          else
          {
            return false;
          }
        }
      }

      return true;
    }
  }
}
