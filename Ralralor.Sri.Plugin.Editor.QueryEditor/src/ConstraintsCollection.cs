/*
 * A bindable list of constraints, owned by the metadata as a whole or by one table instance. The
 * table constructor takes the metadata from the table, and the metadata constructor leaves
 * TableInstance null for a query-wide collection.
 */
using Ralralor.Sri.Plugin.Editor.QueryEditor.Interfaces;
using System.ComponentModel;

namespace Ralralor.Sri.Plugin.Editor.QueryEditor
{
    public class ConstraintsCollection : BindingList<IAllowedValues>
    {
        private readonly IQueryMetadata _queryMetadata;
        private readonly ITableInstance _tableInstance;

        public ConstraintsCollection(IQueryMetadata querymetadata)
        {
            _queryMetadata = querymetadata;
        }

        public ConstraintsCollection(ITableInstance tableInstance)
        {
            _tableInstance = tableInstance;
            _queryMetadata = tableInstance.QueryMetadata;
        }

        public IQueryMetadata QueryMetadata
        {
            get
            {
                return _queryMetadata;
            }
        }

        public ITableInstance TableInstance
        {
            get
            {
                return _tableInstance;
            }
        }
    }
}
