using System.Collections.Generic;
using System.Linq;
using Ralralor.Sri.Mapping.Api.Constant;
using Ralralor.Sri.Mapping.Api.Engine;
using Ralralor.Sri.Mapping.Api.Model;
using Ralralor.Sri.Mapping.MappingStore.Builder;
using Ralralor.Sri.Mapping.MappingStore.DatabaseModel;
using Ralralor.Sri.Mapping.MappingStore.Extension;
using Ralralor.Sri.Mapping.MappingStore.Manager;
using Ralralor.Sri.Mapping.MappingStore.Model;
using Ralralor.Sri.MappingStoreRetrieval.Manager;

namespace Ralralor.Sri.Mapping.MappingStore.Engine
{
    /// <summary>
    /// Retrieves the entities of a type from the table that <see cref="DatabaseMapperManager"/> describes for it,
    /// with their permissions when they have some
    /// </summary>
    /// <typeparam name="TEntity">The entity type.</typeparam>
    public class DefaultsEntityRetrieverEngine<TEntity> : IEntityRetrieverEngine<TEntity>
        where TEntity : IEntity, new()
    {
        private readonly Database _database;

        private readonly DataTableInformation _table;

        /// <summary>
        /// Initializes a new instance of the <see cref="DefaultsEntityRetrieverEngine{TEntity}"/> class.
        /// </summary>
        /// <param name="database">The mapping store.</param>
        public DefaultsEntityRetrieverEngine(Database database)
        {
            this._database = database;
            this._table = new DatabaseMapperManager(DatabaseMapperManager.GetInformationType(new TEntity().TypeOfEntity)).Table;
        }

        /// <summary>
        /// Retrieves the entities with the entity id, the parent id and the additional criteria of <paramref name="query"/>;
        /// an additional criteria is named by the entity property.
        /// </summary>
        /// <param name="query">The query.</param>
        /// <param name="detail">The detail; all values are read at any detail.</param>
        /// <returns>The entities.</returns>
        public IEnumerable<TEntity> GetEntities(IEntityQuery query, Detail detail)
        {
            var builder = new WhereClauseBuilder(this._database);
            var clauses = new List<WhereClauseParameters>
            {
                builder.Build(query.EntityId.ValueConvert(), this._table.PrimaryKey),
                builder.Build(query.ParentId, this._table.GetColumnName(DataColumnInformation.ParentId))
            };
            clauses.AddRange(query.AdditionalCriteria.Where(pair => this._table.GetColumnName(pair.Key) != null).Select(pair => builder.Build(pair.Value, this._table.GetColumnName(pair.Key))));
            var where = clauses.Where(clause => clause != null).ToArray();

            var fields = new[] { this._table.PrimaryKey + " as EntityId" }.Concat(this._table.Columns.Select(column => column.ColumnName + " as " + column.ModelName));
            var sql = $"select {string.Join(", ", fields)} FROM {this._table.From} {(where.Length > 0 ? "WHERE " : string.Empty)}{string.Join(" AND ", where.Select(clause => clause.WhereClause))}";
            var entities = new List<TEntity>();
            CommonEntityRetriever.RetrieveEntities<TEntity>(entities.Add, this._database, where, sql);
            if (entities.Count > 0 && entities[0] is IPermissionEntity)
            {
                new PermissionRetriever(this._database).UpdatePermissions(entities.Cast<IPermissionEntity>().ToList());
            }

            return entities;
        }
    }
}
