using Ralralor.Sri.Plugin.Editor.QueryEditor.Interfaces;
using System.ComponentModel;

namespace Ralralor.Sri.Plugin.Editor.QueryEditor
{
    /// <summary>
    /// Lists the source columns merged into generated columns, while the two generated columns sit
    /// in separate properties. ColumnInstance.IsMerged checks those properties, and FixedQueryPart
    /// does not clone columns that are in this list.
    /// </summary>
    public class ColumnsMergingCollection : BindingList<IColumnInstance>
    {
        private readonly IQueryMetadata _queryMetadata;

        public ColumnsMergingCollection(IQueryMetadata querymetadata)
        {
            _queryMetadata = querymetadata;
        }

        public IColumnInstance GeneratedDimensionColumnInstance { get; set; }
        public IColumnInstance GeneratedMeasureColumnInstance { get; set; }

        public IQueryMetadata QueryMetadata
        {
            get
            {
                return _queryMetadata;
            }
        }
    }
}
