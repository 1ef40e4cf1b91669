using System;
using System.Collections.Generic;
using System.Globalization;
using Ralralor.Sri.Mapping.Api.Model;
using Ralralor.Sri.Mapping.MappingStore.Model;
using Ralralor.Sri.MappingStoreRetrieval.Manager;
using Org.Sdmxsource.Sdmx.Util.Objects.Reference;

namespace Ralralor.Sri.Mapping.MappingStore.Builder
{
    /// <summary>
    /// Builds the conditions of a WHERE clause from query criteria; each parameter of one builder has a name of its own.
    /// </summary>
    public class WhereClauseBuilder
    {
        private readonly Database _database;

        private int _parameterCount;

        /// <summary>
        /// Initializes a new instance of the <see cref="WhereClauseBuilder"/> class.
        /// </summary>
        /// <param name="database">The database whose parameter names are used.</param>
        public WhereClauseBuilder(Database database)
        {
            this._database = database;
        }

        /// <summary>
        /// Builds the condition that <paramref name="column"/> has the value of <paramref name="criteria"/>.
        /// </summary>
        /// <param name="criteria">The criteria, or null.</param>
        /// <param name="column">The column.</param>
        /// <param name="alias">The alias of the column's table, or null.</param>
        /// <returns>The condition, or null when there is no value to match.</returns>
        public WhereClauseParameters Build(ICriteria<long?> criteria, string column, string alias = null)
        {
            return criteria?.Value == null ? null : this.Build(new Dictionary<string, object> { { column, criteria.Value.Value } }, alias);
        }

        /// <summary>
        /// Builds the condition that <paramref name="column"/> has the value of <paramref name="criteria"/>.
        /// </summary>
        /// <param name="criteria">The criteria, or null.</param>
        /// <param name="column">The column.</param>
        /// <param name="alias">The alias of the column's table, or null.</param>
        /// <returns>The condition, or null when there is no value to match.</returns>
        public WhereClauseParameters Build(ICriteria<string> criteria, string column, string alias = null)
        {
            return string.IsNullOrEmpty(criteria?.Value) ? null : this.Build(new Dictionary<string, object> { { column, criteria.Value } }, alias);
        }

        /// <summary>
        /// Builds the condition that the id, agency and version columns hold the maintainable of the URN in <paramref name="criteria"/>.
        /// </summary>
        /// <param name="criteria">The criteria with the URN, or null.</param>
        /// <param name="idColumn">The id column.</param>
        /// <param name="agencyColumn">The agency column.</param>
        /// <param name="versionColumns">The columns of the version's parts, major first; a missing part is NULL.</param>
        /// <param name="alias">The alias of the columns' table, or null.</param>
        /// <returns>The condition, or null when there is no URN.</returns>
        public WhereClauseParameters BuildFromUrn(ICriteria<string> criteria, string idColumn, string agencyColumn, string[] versionColumns, string alias)
        {
            if (string.IsNullOrEmpty(criteria?.Value))
            {
                return null;
            }

            var reference = new StructureReferenceImpl(criteria.Value);
            var versionParts = (reference.Version ?? string.Empty).Split(new[] { '.' }, StringSplitOptions.RemoveEmptyEntries);
            var values = new Dictionary<string, object> { { idColumn, reference.MaintainableId }, { agencyColumn, reference.AgencyId } };
            for (int i = 0; i < versionColumns.Length; i++)
            {
                values.Add(versionColumns[i], i < versionParts.Length ? (object)int.Parse(versionParts[i], CultureInfo.InvariantCulture) : null);
            }

            return this.Build(values, alias);
        }

        private WhereClauseParameters Build(IDictionary<string, object> values, string alias)
        {
            var prefix = string.IsNullOrEmpty(alias) ? string.Empty : alias + ".";
            var parameters = new Dictionary<string, object>();
            var conditions = new List<string>();
            foreach (var pair in values)
            {
                if (pair.Value == null)
                {
                    conditions.Add(prefix + pair.Key + " IS NULL");
                    continue;
                }

                var name = "w" + (this._parameterCount++).ToString(CultureInfo.InvariantCulture);
                parameters.Add(name, pair.Value);
                conditions.Add(prefix + pair.Key + " = " + this._database.BuildParameterName(name));
            }

            return new WhereClauseParameters("(" + string.Join(" AND ", conditions) + ")", parameters);
        }
    }
}
