using System.Collections.Generic;

namespace Ralralor.Sri.Mapping.MappingStore.Model
{
    /// <summary>
    /// A condition of a WHERE clause with the values of its parameters
    /// </summary>
    public class WhereClauseParameters
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="WhereClauseParameters"/> class.
        /// </summary>
        /// <param name="whereClause">The condition.</param>
        /// <param name="parameters">The parameter values by name.</param>
        public WhereClauseParameters(string whereClause, IDictionary<string, object> parameters)
        {
            this.WhereClause = whereClause;
            this.Parameters = parameters;
        }

        /// <summary>Gets the condition.</summary>
        public string WhereClause { get; }

        /// <summary>Gets the parameter values by name.</summary>
        public IDictionary<string, object> Parameters { get; }
    }
}
