/*
 * Represents one column of a table instance, and registers itself on construction in both the
 * metadata-wide column list and its table's column list. The second constructor can also place the
 * new column in one of the two generated slots of the metadata's column merging, and IsMerged
 * checks those slots later. Construction throws when the table has no query metadata, and in that
 * case it registers nothing.
 */
using Ralralor.Sri.Plugin.Editor.QueryEditor.Interfaces;
using System;
using System.ComponentModel;

namespace Ralralor.Sri.Plugin.Editor.QueryEditor
{
    public class ColumnInstance : IColumnInstance
    {
        private readonly IQueryMetadata _queryMetadata;
        private readonly ITableInstance _tableInstance;

        private string _fixedValue = string.Empty;

        public ColumnInstance(ITableInstance ti)
        {
            _tableInstance = ti;

            _queryMetadata = ti.QueryMetadata;

            // The fields are assigned before this check, but the throw comes before either DoAdd,
            // so a failed construction leaves no entry in either collection.
            if (ti.QueryMetadata == null)
            {
                throw new Exception("TableInstance does not belong to a QueryMetadata");
            }
            else
            {
                _queryMetadata.ColumnInstances.DoAdd(this);
                _tableInstance.ColumnInstances.DoAdd(this);
            }
        }

        public ColumnInstance(ITableInstance ti, MergedColumnType mergeType)
        {
            _tableInstance = ti;

            _queryMetadata = ti.QueryMetadata;

            if (ti.QueryMetadata == null)
            {
                throw new Exception("TableInstance does not belong to a QueryMetadata");
            }
            else
            {
                // Registration with the metadata comes first, then the merge slot, then the
                // table's list; a mergeType other than the two checked values adds a plain column.
                _queryMetadata.ColumnInstances.DoAdd(this);

                if (mergeType == MergedColumnType.IsMergedDimension)
                {
                    // Overwrites any column that already filled this slot, so that earlier column
                    // stops counting as merged.
                    _queryMetadata.ColumnsMerging.GeneratedDimensionColumnInstance = this;
                }
                else if (mergeType == MergedColumnType.IsMergedMeasure)
                {
                    _queryMetadata.ColumnsMerging.GeneratedMeasureColumnInstance = this;
                }

                _tableInstance.ColumnInstances.DoAdd(this);
            }
        }

        [Browsable(false)]
        public string FixedValue
        {
            get
            {
                return _fixedValue;
            }
            set
            {
                _fixedValue = value;
            }
        }

        [Browsable(false)]
        public string ID { get; set; }

        [Browsable(false)]
        public int Index { get; set; }

        [Browsable(false)]
        public bool IsFixedValue { get; set; }

        [Browsable(false)]
        public bool IsPrimaryKey { get; set; }

        public bool IsReturned { get; set; }

        public string Name { get; set; }

        [Browsable(false)]
        public IQueryMetadata QueryMetadata
        {
            get
            {
                return _queryMetadata;
            }
        }

        [Browsable(false)]
        public ITableInstance TableInstance
        {
            get
            {
                return _tableInstance;
            }
        }

        public string Type { get; set; }

        /// <summary>
        /// True only when this exact object fills one of the two generated slots; interface
        /// references compare by identity, so another column with the same ID or Name gives false.
        /// </summary>
        public bool IsMerged()
        {
            return
                _queryMetadata.ColumnsMerging.GeneratedMeasureColumnInstance == this ||
                _queryMetadata.ColumnsMerging.GeneratedDimensionColumnInstance == this;
        }
    }
}
