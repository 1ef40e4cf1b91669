namespace Ralralor.Sri.Plugin.Editor.QueryEditor.Interfaces
{
  /// <summary>
  /// A table placed on a query.
  /// </summary>
  public interface ITableInstance
  {
    /// <summary>
    /// Gets the columns of this table.
    /// </summary>
    ColumnInstancesCollection ColumnInstances { get; }

    /// <summary>
    /// Gets the constraints local to this table.
    /// </summary>
    ConstraintsCollection Constraints { get; }

    /// <summary>
    /// Gets or sets the ID.
    /// </summary>
    string ID { get; set; }

    /// <summary>
    /// Gets or sets the name.
    /// </summary>
    string Name { get; set; }

    /// <summary>
    /// Gets the query this table belongs to.
    /// </summary>
    IQueryMetadata QueryMetadata { get; }

    /// <summary>
    /// Gets or sets the X coordinate.
    /// </summary>
    int XCoordinate { get; set; }

    /// <summary>
    /// Gets or sets the Y coordinate.
    /// </summary>
    int YCoordinate { get; set; }

    /// <summary>
    /// Adds a new column to this table.
    /// </summary>
    IColumnInstance AddColumnInstance();

    /// <summary>
    /// Adds a new constraint local to this table.
    /// </summary>
    IAllowedValues AddConstraint();

    /// <summary>
    /// Adds a cross join from this table to <paramref name="tableInstanceTo"/>.
    /// </summary>
    ICrossJoinRelation AddCrossJoinRelation(ITableInstance tableInstanceTo);

    /// <summary>
    /// Adds a union from this table to <paramref name="tableInstanceTo"/>.
    /// </summary>
    IUnionRelation AddUnionRelation(ITableInstance tableInstanceTo);

    /// <summary>
    /// Determines whether this table is an end of a column table reference.
    /// </summary>
    bool HasColumnTableRelation();

    /// <summary>
    /// Determines whether this table is an end of a cross join.
    /// </summary>
    bool HasCrossJoinRelation();

    /// <summary>
    /// Determines whether this table is an end of an inner join.
    /// </summary>
    bool HasInnerJoinRelation();

    /// <summary>
    /// Determines whether this table unites into other tables and no table unites into it.
    /// </summary>
    bool HasOnlyUnionRelationFrom();

    /// <summary>
    /// Determines whether other tables unite into this table and it unites into none.
    /// </summary>
    bool HasOnlyUnionRelationTo();

    /// <summary>
    /// Determines whether this table is an end of a union.
    /// </summary>
    bool HasUnionRelation();
  }
}
