/*
 * Links a column instance to a table instance as a relation whose ends are derived rather than
 * stored: From is the column's own table and To is the TableInstance property. The constructor
 * registers the object in its metadata's column table references. Both relation setters throw
 * NotSupportedException, so the ends change only through ColumnInstance and TableInstance.
 */
using Ralralor.Sri.Plugin.Editor.QueryEditor.Interfaces;
using System;

namespace Ralralor.Sri.Plugin.Editor.QueryEditor
{
    public class ColumnTableReference : RelationBase, IColumnTableReference
    {
        public ColumnTableReference(IQueryMetadata querymetadata) : base(querymetadata)
        {
            QueryMetadata.ColumnTableReferences.DoAdd(this);
        }

        public IColumnInstance ColumnInstance { get; set; }

        public ITableInstance TableInstance { get; set; }

        public override ITableInstance TableInstanceFrom
        {
            get
            {
                // Null until ColumnInstance has been set.
                if (this.ColumnInstance == null)
                {
                    return null;
                }
                else
                {
                    return this.ColumnInstance.TableInstance;
                }

            }

            set
            {
                throw new NotSupportedException();
            }
        }

        public override ITableInstance TableInstanceTo
        {
            get
            {
                return this.TableInstance;
            }

            set
            {
                throw new NotSupportedException();
            }
        }
    }
}
