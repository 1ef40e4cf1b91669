using System.Collections.Generic;
using Ralralor.Sri.Mapping.MappingStore.Constant;

namespace Ralralor.Sri.Mapping.MappingStore.Model
{
    /// <summary>
    /// A change to one mapping store table: the statement and the values by model name
    /// </summary>
    public class UpdateInfoAction
    {
        /// <summary>Gets or sets the statement type.</summary>
        public SqlStatementType SqlStatementType { get; set; }

        /// <summary>Gets or sets the table.</summary>
        public DatabaseInformationType DataInformationType { get; set; }

        /// <summary>Gets or sets the values by the model name of their column.</summary>
        public Dictionary<string, object> PathAndValues { get; set; } = new Dictionary<string, object>();
    }
}
