/*
 * A bindable list of cross joins, with an existence check that ignores direction.
 */
using Ralralor.Sri.Plugin.Editor.QueryEditor.Interfaces;
using System;
using System.ComponentModel;


namespace Ralralor.Sri.Plugin.Editor.QueryEditor
{
    public class CrossJoinRelationsCollection : BindingList<ICrossJoinRelation>
    {
        private readonly IQueryMetadata _queryMetadata;

        public CrossJoinRelationsCollection(IQueryMetadata querymetadata)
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
        /// Matches on table IDs in either direction: with a stored join A to B, both
        /// ExistsRelation(A, B) and ExistsRelation(B, A) return true. String.Equals is ordinal and
        /// treats two null IDs as equal. An empty list gives false.
        /// </summary>
        public bool ExistsRelation(ITableInstance source, ITableInstance destination)
        {
            foreach (ICrossJoinRelation r in this.Items)
            {
                if ((String.Equals(source.ID, r.TableInstanceFrom.ID) && String.Equals(destination.ID, r.TableInstanceTo.ID)) 
                    || (String.Equals(source.ID, r.TableInstanceTo.ID) && String.Equals(destination.ID, r.TableInstanceFrom.ID)))
                {
                    return true;
                }
            }

            return false;
        }

        public void DoAdd(ICrossJoinRelation crossJoinRelation)
        {
            base.Add(crossJoinRelation);
        }
    }
}
