using System;
using Ralralor.Sri.Mapping.MappingStore.Builder;
using Ralralor.Sri.Mapping.MappingStore.Constant;
using Ralralor.Sri.Mapping.MappingStore.Manager;

namespace Ralralor.Sri.Mapping.MappingStore.Factory
{
    /// <summary>
    /// Creates the SQL builders of one table
    /// </summary>
    public class SqlBuilderFactory
    {
        private readonly DatabaseMapperManager _databaseMapperManager;

        /// <summary>
        /// Initializes a new instance of the <see cref="SqlBuilderFactory"/> class.
        /// </summary>
        /// <param name="databaseMapperManager">The mapper of the table.</param>
        public SqlBuilderFactory(DatabaseMapperManager databaseMapperManager)
        {
            this._databaseMapperManager = databaseMapperManager;
        }

        /// <summary>
        /// Creates the builder of a statement type.
        /// </summary>
        /// <param name="sqlStatementType">The statement type.</param>
        /// <returns>The builder.</returns>
        public SqlBuilder Create(SqlStatementType sqlStatementType)
        {
            switch (sqlStatementType)
            {
                case SqlStatementType.Insert:
                    return new InsertSqlBuilder(this._databaseMapperManager);
                case SqlStatementType.Update:
                    return new UpdateSqlBuilder(this._databaseMapperManager);
                case SqlStatementType.Delete:
                    return new DeleteSqlBuilder(this._databaseMapperManager);
                default:
                    throw new ArgumentOutOfRangeException(nameof(sqlStatementType));
            }
        }
    }
}
