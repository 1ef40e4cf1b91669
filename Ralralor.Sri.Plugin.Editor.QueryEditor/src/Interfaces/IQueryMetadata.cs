using System.Collections.Generic;

namespace Ralralor.Sri.Plugin.Editor.QueryEditor.Interfaces
{
  /// <summary>
  /// The elements which are describing a query.
  /// </summary>
  public interface IQueryMetadata
  {
    /// <summary>
    /// Gets the column instances of all tables.
    /// </summary>
    ColumnInstancesCollection ColumnInstances { get; }

    /// <summary>
    /// Gets the columns merging.
    /// </summary>
    ColumnsMergingCollection ColumnsMerging { get; }

    /// <summary>
    /// Gets the column table references.
    /// </summary>
    ColumnTableReferencesCollection ColumnTableReferences { get; }

    /// <summary>
    /// Gets the query-wide constraints.
    /// </summary>
    ConstraintsCollection Constraints { get; }

    /// <summary>
    /// Gets the cross join relations.
    /// </summary>
    CrossJoinRelationsCollection CrossJoinRelations { get; }

    /// <summary>
    /// Gets the inner join relations.
    /// </summary>
    RelationsCollection Relations { get; }

    /// <summary>
    /// Gets the constraints local to the tables.
    /// </summary>
    ICollection<ConstraintsCollection> TableConstraints { get; }

    /// <summary>
    /// Gets the table instances.
    /// </summary>
    TableInstancesCollection TableInstances { get; }

    /// <summary>
    /// Gets the union relations.
    /// </summary>
    UnionRelationsCollection UnionRelations { get; }

    /// <summary>
    /// Adds a new column table reference.
    /// </summary>
    IColumnTableReference AddColumnTableReference();

    /// <summary>
    /// Adds a new query-wide constraint.
    /// </summary>
    IAllowedValues AddConstraints();

    /// <summary>
    /// Adds a new inner join relation.
    /// </summary>
    IRelation AddRelation();

    /// <summary>
    /// Adds a new table.
    /// </summary>
    ITableInstance AddTableInstance();
  }
}
