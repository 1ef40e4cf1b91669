using Ralralor.Sri.Plugin.Editor.QueryEditor.Interfaces;
using System.Collections.Generic;

namespace Ralralor.Sri.Plugin.Editor.QueryEditor
{
  /// <summary>
  /// A table placed on a query. Creating it adds it to the query's tables.
  /// </summary>
  public class TableInstance : ITableInstance
  {
    /// <summary>
    /// The query this table belongs to.
    /// </summary>
    private readonly IQueryMetadata _queryMetadata;

    /// <summary>
    /// The columns of this table.
    /// </summary>
    private readonly ColumnInstancesCollection _columnInstances;

    /// <summary>
    /// The constraints local to this table.
    /// </summary>
    private readonly ConstraintsCollection _constraints;

    /// <summary>
    /// Initializes a new instance of the <see cref="TableInstance"/> class.
    /// </summary>
    /// <param name="queryMetadata">The query metadata.</param>
    public TableInstance(IQueryMetadata queryMetadata)
    {
      this._queryMetadata = queryMetadata;
      this._columnInstances = new ColumnInstancesCollection(this);
      this._constraints = new ConstraintsCollection(this);
      queryMetadata.TableInstances.DoAdd(this);
    }

    /// <summary>
    /// Gets the columns of this table.
    /// </summary>
    public ColumnInstancesCollection ColumnInstances
    {
      get
      {
        return this._columnInstances;
      }
    }

    /// <summary>
    /// Gets the constraints local to this table.
    /// </summary>
    public ConstraintsCollection Constraints
    {
      get
      {
        return this._constraints;
      }
    }

    /// <summary>
    /// Gets or sets the ID.
    /// </summary>
    public string ID { get; set; }

    /// <summary>
    /// Gets or sets the name.
    /// </summary>
    public string Name { get; set; }

    /// <summary>
    /// Gets the query this table belongs to.
    /// </summary>
    public IQueryMetadata QueryMetadata
    {
      get
      {
        return this._queryMetadata;
      }
    }

    /// <summary>
    /// Gets or sets the X coordinate.
    /// </summary>
    public int XCoordinate { get; set; }

    /// <summary>
    /// Gets or sets the Y coordinate.
    /// </summary>
    public int YCoordinate { get; set; }

    /// <summary>
    /// Adds a new column to this table and to the query.
    /// </summary>
    /// <returns>The new column.</returns>
    public IColumnInstance AddColumnInstance()
    {
      return new ColumnInstance(this);
    }

    /// <summary>
    /// Adds a new constraint to the constraints of this table.
    /// </summary>
    /// <returns>The new constraint.</returns>
    public IAllowedValues AddConstraint()
    {
      var newConstraint = new AllowedValues(this);
      this._constraints.Add(newConstraint);
      return newConstraint;
    }

    /// <summary>
    /// Adds a cross join from this table to <paramref name="tableInstanceTo"/>.
    /// </summary>
    /// <param name="tableInstanceTo">The other table.</param>
    /// <returns>The new cross join.</returns>
    public ICrossJoinRelation AddCrossJoinRelation(ITableInstance tableInstanceTo)
    {
      return new CrossJoinRelation(this, tableInstanceTo);
    }

    /// <summary>
    /// Adds a union from this table to <paramref name="tableInstanceTo"/>.
    /// </summary>
    /// <param name="tableInstanceTo">The other table.</param>
    /// <returns>The new union.</returns>
    public IUnionRelation AddUnionRelation(ITableInstance tableInstanceTo)
    {
      return new UnionRelation(this, tableInstanceTo);
    }

    /// <summary>
    /// Determines whether this table is an end of a column table reference.
    /// </summary>
    /// <returns>True if it is.</returns>
    public bool HasColumnTableRelation()
    {
      return this.IsEndOf(this._queryMetadata.ColumnTableReferences);
    }

    /// <summary>
    /// Determines whether this table is an end of a cross join.
    /// </summary>
    /// <returns>True if it is.</returns>
    public bool HasCrossJoinRelation()
    {
      return this.IsEndOf(this._queryMetadata.CrossJoinRelations);
    }

    /// <summary>
    /// Determines whether this table is an end of an inner join.
    /// </summary>
    /// <returns>True if it is.</returns>
    public bool HasInnerJoinRelation()
    {
      return this.IsEndOf(this._queryMetadata.Relations);
    }

    /// <summary>
    /// Determines whether this table unites into other tables and no table unites into it.
    /// </summary>
    /// <returns>True if it does.</returns>
    public bool HasOnlyUnionRelationFrom()
    {
      bool hasFrom = false;
      foreach (IUnionRelation relation in this._queryMetadata.UnionRelations)
      {
        if (relation.TableInstanceTo == this)
        {
          return false;
        }

        hasFrom |= relation.TableInstanceFrom == this;
      }

      return hasFrom;
    }

    /// <summary>
    /// Determines whether other tables unite into this table and it unites into none.
    /// </summary>
    /// <returns>True if they do.</returns>
    public bool HasOnlyUnionRelationTo()
    {
      bool hasTo = false;
      foreach (IUnionRelation relation in this._queryMetadata.UnionRelations)
      {
        if (relation.TableInstanceFrom == this)
        {
          return false;
        }

        hasTo |= relation.TableInstanceTo == this;
      }

      return hasTo;
    }

    /// <summary>
    /// Determines whether this table is an end of a union.
    /// </summary>
    /// <returns>True if it is.</returns>
    public bool HasUnionRelation()
    {
      return this.IsEndOf(this._queryMetadata.UnionRelations);
    }

    /// <summary>
    /// Determines whether this table is an end of one of <paramref name="relations"/>.
    /// </summary>
    /// <param name="relations">The relations.</param>
    /// <returns>True if it is.</returns>
    private bool IsEndOf(IEnumerable<IRelationBase> relations)
    {
      foreach (IRelationBase relation in relations)
      {
        if (relation.TableInstanceFrom == this || relation.TableInstanceTo == this)
        {
          return true;
        }
      }

      return false;
    }
  }
}
