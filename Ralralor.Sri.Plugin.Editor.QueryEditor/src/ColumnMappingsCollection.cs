/*
 * A bindable list of the column mappings of one relation; DoAdd appends through the base Add, so
 * ListChanged fires as for any other insertion.
 */
using Ralralor.Sri.Plugin.Editor.QueryEditor.Interfaces;
using System.ComponentModel;

namespace Ralralor.Sri.Plugin.Editor.QueryEditor
{
    public class ColumnMappingsCollection : BindingList<IColumnMapping>
    {
        private readonly IRelation _relation;

        public ColumnMappingsCollection(IRelation relation)
        {
            _relation = relation;
        }

        public IRelation Relation
        {
            get
            {
                return _relation;
            }
        }

        public void DoAdd(IColumnMapping c)
        {
            base.Add(c);
        }
    }
}
