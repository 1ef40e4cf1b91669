/*
 * Holds one constraint: a column, the list of values it accepts and the logical operator that
 * combines them, tied to the query metadata it was made for. Both constructors start with an empty
 * value list and OR, so a reader that finds no usable operator leaves OR in place.
 */
using Ralralor.Sri.Plugin.Editor.QueryEditor.Interfaces;
using System.ComponentModel;

namespace Ralralor.Sri.Plugin.Editor.QueryEditor
{
    public class AllowedValues : IAllowedValues
    {
        private readonly IQueryMetadata _queryMetadata;
        private LogicalOperators _logicalOperator;
        private BindingList<Value> _values;

        public AllowedValues(IQueryMetadata querymetadata)
        {
            _queryMetadata = querymetadata;
            _values = new BindingList<Value>();
            _logicalOperator = LogicalOperators.OR;
        }

        /// <summary>
        /// Takes the metadata from the table instance; the table itself is not stored, so
        /// QueryMetadata is the only link this object keeps.
        /// </summary>
        public AllowedValues(ITableInstance tableInstance)
        {
            _queryMetadata = tableInstance.QueryMetadata;
            _values = new BindingList<Value>();
            _logicalOperator = LogicalOperators.OR;
        }

        public IColumnInstance ColumnInstance { get; set; }

        public LogicalOperators LogicalOperator
        {
            get
            {
                return _logicalOperator;
            }
            set
            {
                _logicalOperator = value;
            }
        }

        public IQueryMetadata QueryMetadata
        {
            get
            {
                return _queryMetadata;
            }
        }

        public BindingList<Value> Values
        {
            get
            {
                return _values;
            }
            // Replaces the whole list; anyone holding the previous list keeps their own reference
            // to it.
            set
            {
                _values = value;
            }
        }
    }
}
