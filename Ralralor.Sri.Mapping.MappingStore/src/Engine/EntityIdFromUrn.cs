/*
 * Turns an SDMX URN into a mapping store key with one query. The URN's id, agency and version
 * become a where clause on the ARTEFACT row under alias A. A category URN adds one CATEGORY and
 * ITEM join per level of its category path, and any other URN filters on the artefact type
 * instead. The first key found is returned, and a URN that matches no row raises
 * ResourceNotFoundException.
 */
using System.Collections.Generic;
using System.Linq;
using Dapper;
using Ralralor.Sri.Mapping.Api.Constant;
using Ralralor.Sri.Mapping.Api.Exceptions;
using Ralralor.Sri.Mapping.Api.Model;
using Ralralor.Sri.Mapping.MappingStore.Builder;
using Ralralor.Sri.MappingStoreRetrieval.Manager;
using Org.Sdmxsource.Sdmx.Api.Constants;
using Org.Sdmxsource.Sdmx.Util.Objects.Reference;

namespace Ralralor.Sri.Mapping.MappingStore.Engine
{
    /// <summary>
    /// Finds the mapping store key of the structure of a URN in the ARTEFACT and CATEGORY tables
    /// </summary>
    public class EntityIdFromUrn : IEntityIdFromUrn
    {
        private static readonly string[] VersionColumns = { "VERSION1", "VERSION2", "VERSION3" };

        private readonly Database _database;

        /// <summary>
        /// Initializes a new instance of the <see cref="EntityIdFromUrn"/> class.
        /// </summary>
        /// <param name="database">The mapping store.</param>
        public EntityIdFromUrn(Database database)
        {
            this._database = database;
        }

        /// <inheritdoc />
        public long GetEntityId(string urn)
        {
            var reference = new StructureReferenceImpl(urn);
            var builder = new WhereClauseBuilder(this._database);
            var artefact = builder.BuildFromUrn(new Criteria<string>(OperatorType.Exact, urn), "ID", "AGENCY", VersionColumns, "A");
            // A copy, so the category names and artefact type added below sit in one parameter set
            // with those of the URN's where clause.
            var parameters = new Dictionary<string, object>(artefact.Parameters);
            string sql;
            if (reference.TargetReference.EnumType == SdmxStructureEnumType.Category)
            {
                // category ids are unique only among siblings: join each category of the path to its parent
                var level = 0;
                sql = " FROM ARTEFACT A";
                // For a path A.B, level 0 joins C0 for A with no parent, and level 1 joins C1 for
                // B under C0.CAT_ID; the loop ends with level at 2.
                for (var category = reference.ChildReference; category != null; category = category.ChildReference, level++)
                {
                    var parent = level == 0 ? "IS NULL" : "= C" + (level - 1) + ".CAT_ID";
                    var name = "category" + level;
                    parameters.Add(name, category.Id);
                    sql += $" INNER JOIN CATEGORY C{level} ON C{level}.CAT_SCH_ID = A.ART_ID AND C{level}.PARENT_CAT_ID {parent} INNER JOIN ITEM I{level} ON I{level}.ITEM_ID = C{level}.CAT_ID AND I{level}.ID = {this._database.BuildParameterName(name)}";
                }

                // The select is prepended only after the loop, because the alias of the deepest
                // category, C(level-1), is known only then.
                sql = "SELECT C" + (level - 1) + ".CAT_ID" + sql + " WHERE " + artefact.WhereClause;
            }
            else
            {
                // The enum name of the URN's target type is matched against ARTEFACT_TYPE, so the
                // same id, agency and version under another type does not match.
                parameters.Add("artefactType", reference.TargetReference.EnumType.ToString());
                sql = "SELECT A.ART_ID FROM ARTEFACT A WHERE A.ARTEFACT_TYPE = " + this._database.BuildParameterName("artefactType") + " AND " + artefact.WhereClause;
            }

            var ids = this._database.Query<long>(sql, new DynamicParameters(parameters)).ToList();
            if (ids.Count == 0)
            {
                throw new ResourceNotFoundException("No structure in the mapping store has the URN " + urn);
            }

            // When several rows match, only the first key is returned.
            return ids[0];
        }
    }
}
