/*
 * Runs a SQL query through Dapper with parameters merged from all where-clauses, stamps each
 * returned entity with the database name, and passes it to the callback.
 */
using Dapper;
using Ralralor.Sri.Mapping.Api.Model;
using Ralralor.Sri.Mapping.MappingStore.Model;
using Ralralor.Sri.Mapping.MappingStoreRetrieval;
using Ralralor.Sri.MappingStoreRetrieval.Manager;
using System;
using System.Data.Common;
using System.Linq;

namespace Ralralor.Sri.Mapping.MappingStore.Engine
{
    internal class CommonEntityRetriever
    {
        public static void RetrieveEntities<TEntity>(Action<TEntity> action, Database db, WhereClauseParameters[] normalizedClauses, string sqlQuery) where TEntity : IEntity
        {
            // Keys are compared case-insensitively, so two clauses sharing a parameter name, even
            // differing only in case, make ToDictionary throw.
            var parametersDic = normalizedClauses.SelectMany(parameters => parameters.Parameters).ToDictionary(pair => pair.Key, pair => pair.Value,
                StringComparer.OrdinalIgnoreCase);
            var parameters = new DynamicParameters(parametersDic);
            using (DbConnection conn = db.UsingLogger().CreateConnection())
            {
                foreach (TEntity entity in conn.Query<TEntity>(sqlQuery, param: parameters))
                {
                    // Set before the callback, so every entity it sees carries its source store.
                    entity.StoreId = db.Name;

                    action.Invoke(entity);
                }
            }
        }
    }
}
