/*
 * A bindable list of column instances, owned either by a table instance or by the metadata as a
 * whole, that can be put back into each column's Index order.
 */
using Ralralor.Sri.Plugin.Editor.QueryEditor.Interfaces;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Ralralor.Sri.Plugin.Editor.QueryEditor
{
    public class ColumnInstancesCollection : BindingList<IColumnInstance>
    {
        private readonly IQueryMetadata _queryMetadata;
        private readonly ITableInstance _tableInstance;

        /// <summary>
        /// Throws when the table has no metadata, though the table reference is stored first; the
        /// metadata constructor leaves TableInstance null.
        /// </summary>
        public ColumnInstancesCollection(ITableInstance ti)
        {
            _tableInstance = ti;

            _queryMetadata = ti.QueryMetadata;

            if (ti.QueryMetadata == null)
            {
                throw new Exception("TableInstance does not belong to a QueryMetadata");
            }
        }

        public ColumnInstancesCollection(IQueryMetadata querymetadata)
        {
            _queryMetadata = querymetadata;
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

        /// <summary>
        /// Copies the items, clears the list, sorts the copy by ascending Index and refills. It
        /// works on Items directly, so no ListChanged events fire for the reorder. List.Sort is not
        /// stable, so columns with equal Index may swap places.
        /// </summary>
        public void Sort()
        {
            List<IColumnInstance> sortedCollectionAux = new List<IColumnInstance>(this.Items);
            this.Items.Clear();

            sortedCollectionAux.Sort(delegate(IColumnInstance a, IColumnInstance b)
            {
                return a.Index.CompareTo(b.Index);
            });

            foreach (IColumnInstance ci in sortedCollectionAux)
            {
                this.Items.Add(ci);
            }
        }

        public void DoAdd(IColumnInstance c)
        {
            base.Add(c);
        }
    }
}
