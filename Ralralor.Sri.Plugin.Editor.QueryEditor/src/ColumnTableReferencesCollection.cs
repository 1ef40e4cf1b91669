/*
 * A bindable list of column table references, with lookups that tell whether a given column or
 * table already appears in any reference.
 */
using Ralralor.Sri.Plugin.Editor.QueryEditor.Interfaces;
using System.ComponentModel;

namespace Ralralor.Sri.Plugin.Editor.QueryEditor
{
    public class ColumnTableReferencesCollection : BindingList<IColumnTableReference>
    {
        private readonly IQueryMetadata _queryMetadata;

        public ColumnTableReferencesCollection(IQueryMetadata querymetadata)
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

        /// <summary>
        /// Linear scan by reference identity. Returns false on an empty list, and a null argument
        /// matches any reference whose column is still unset.
        /// </summary>
        public bool ContainsColumnInstance(IColumnInstance ci)
        {
            foreach (IColumnTableReference ctr in this)
            {
                if (ctr.ColumnInstance == ci)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Same scan on the table side; tables are compared by identity, not by ID.
        /// </summary>
        public bool ContainsTableInstance(ITableInstance ti)
        {
            foreach (IColumnTableReference ctr in this)
            {
                if (ctr.TableInstance == ti)
                {
                    return true;
                }
            }

            return false;
        }

        public void DoAdd(IColumnTableReference c)
        {
            base.Add(c);
        }
    }
}
