using System.Linq;
using Dapper;
using Ralralor.Sri.MappingStoreRetrieval.Manager;

namespace Ralralor.Sri.Mapping.MappingStore.Extension
{
    /// <summary>Writes rows in the transaction of a <see cref="ContextWithTransaction"/></summary>
    public static class ContextWithTransactionExtension
    {
        /// <summary>Inserts a row whose columns are the properties of <paramref name="values"/> and returns the last generated key.</summary>
        public static long Insert(this ContextWithTransaction context, string table, object values)
        {
            var columns = values.GetType().GetProperties().Select(property => property.Name).ToList();
            var sql = $"INSERT INTO {table} ({string.Join(", ", columns)}) VALUES ({string.Join(", ", columns.Select(context.DatabaseUnderContext.BuildParameterName))}); SELECT LAST_INSERT_ID()";
            return context.Connection.ExecuteScalar<long>(sql, values);
        }
    }
}
