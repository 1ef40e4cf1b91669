using Ralralor.Sri.Plugin.Editor.QueryEditor.Interfaces;
using System;

namespace Ralralor.Sri.Plugin.Editor.QueryEditor
{
    /// <summary>
    /// One column pair of a relation, From to To. Creating it adds it to the relation's mappings,
    /// or throws, adding nothing, when the relation has no query metadata.
    /// </summary>
    public class ColumnMapping : IColumnMapping
    {
        private readonly IQueryMetadata _queryMetadata;
        private readonly IRelation _relation;

        public ColumnMapping(IRelation relation)
        {
            _relation = relation;
            _queryMetadata = relation.QueryMetadata;
            if (relation.QueryMetadata == null)
            {
                throw new Exception("Relation does not belong to a QueryMetadata");
            }

            _relation.ColumnMappings.DoAdd(this);
        }

        public IColumnInstance ColumnInstanceFrom { get; set; }

        public IColumnInstance ColumnInstanceTo { get; set; }

        public IQueryMetadata QueryMetadata
        {
            get
            {
                return _queryMetadata;
            }
        }

        public IRelation Relation
        {
            get
            {
                return _relation;
            }
        }
    }
}
