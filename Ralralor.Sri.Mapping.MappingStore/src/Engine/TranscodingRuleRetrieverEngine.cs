/*
 * Reads transcoding rules with one joined query, filtered by rule id and transcoding id, and folds
 * its rows into rule entities. Each row carries one local code of a rule together with the rule's
 * DSD code, if it has one. The SQL that selects the uncoded value is given through the protected
 * constructor, so a derived retriever can select a constant instead of the column.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Dapper;
using Ralralor.Sri.Mapping.Api.Constant;
using Ralralor.Sri.Mapping.Api.Engine;
using Ralralor.Sri.Mapping.Api.Model;
using Ralralor.Sri.Mapping.MappingStore.Builder;
using Ralralor.Sri.Mapping.MappingStore.Extension;
using Ralralor.Sri.MappingStoreRetrieval.Manager;

namespace Ralralor.Sri.Mapping.MappingStore.Engine
{
    /// <summary>
    /// Retrieves transcoding rules with their local codes and code; the parent id is the transcoding
    /// </summary>
    public class TranscodingRuleRetrieverEngine : IEntityRetrieverEngine<TranscodingRuleEntity>
    {
        /// <summary>
        /// The inner joins drop rules without a local code; the left joins keep rules without a DSD
        /// code, with CD_ID and CODE_ID null. {0} is replaced with the uncoded value expression.
        /// </summary>
        private const string Query =
            "SELECT R.TR_RULE_ID, R.TR_ID, {0} AS UNCODED_VALUE, L.LCD_ID, LI.ID AS LOCAL_ID, LC.COLUMN_ID, D.CD_ID, DI.ID AS CODE_ID FROM TRANSCODING_RULE R " +
            "INNER JOIN TRANSCODING_RULE_LOCAL_CODE L ON L.TR_RULE_ID = R.TR_RULE_ID INNER JOIN ITEM LI ON LI.ITEM_ID = L.LCD_ID " +
            "INNER JOIN LOCAL_CODE LC ON LC.LCD_ID = L.LCD_ID LEFT OUTER JOIN TRANSCODING_RULE_DSD_CODE D ON D.TR_RULE_ID = R.TR_RULE_ID " +
            "LEFT OUTER JOIN ITEM DI ON DI.ITEM_ID = D.CD_ID";

        private readonly Database _database;

        /// <summary>
        /// Inserted as SQL text, either a column expression or a literal such as NULL.
        /// </summary>
        private readonly string _uncodedValue;

        /// <summary>Initializes a new instance of the <see cref="TranscodingRuleRetrieverEngine"/> class.</summary>
        public TranscodingRuleRetrieverEngine(Database database)
            : this(database, "R.UNCODED_VALUE")
        {
        }

        /// <summary>Initializes a new instance of the <see cref="TranscodingRuleRetrieverEngine"/> class that reads the uncoded value from <paramref name="uncodedValue"/>.</summary>
        protected TranscodingRuleRetrieverEngine(Database database, string uncodedValue)
        {
            this._database = database;
            this._uncodedValue = uncodedValue;
        }

        /// <summary>Retrieves the rules with the entity id and the transcoding (parent id) of <paramref name="query"/>.</summary>
        public IEnumerable<TranscodingRuleEntity> GetEntities(IEntityQuery query, Detail detail)
        {
            var builder = new WhereClauseBuilder(this._database);
            var where = new[] { builder.Build(query.EntityId.ValueConvert(), "TR_RULE_ID", "R"), builder.Build(query.ParentId, "TR_ID", "R") }.Where(clause => clause != null).ToArray();
            // Ordering by rule and then by local code keeps each rule's rows next to each other,
            // which the grouping below relies on.
            var sql = string.Format(CultureInfo.InvariantCulture, Query, this._uncodedValue) + (where.Length > 0 ? " WHERE " : string.Empty)
                + string.Join(" AND ", where.Select(clause => clause.WhereClause)) + " ORDER BY R.TR_RULE_ID, L.LCD_ID";
            var parameters = new DynamicParameters(where.SelectMany(clause => clause.Parameters).ToDictionary(pair => pair.Key, pair => pair.Value));
            var rules = new List<TranscodingRuleEntity>();
            foreach (var row in this._database.Query(sql, parameters))
            {
                string ruleId = Convert.ToString(row.TR_RULE_ID, CultureInfo.InvariantCulture);
                // Only the last rule is compared: rows for rules 5, 5 and 7 with local codes a, b
                // and c give rule 5 with a and b, then rule 7 with c.
                var rule = rules.LastOrDefault();
                if (rule == null || rule.EntityId != ruleId)
                {
                    rule = new TranscodingRuleEntity { EntityId = ruleId, ParentId = Convert.ToString(row.TR_ID, CultureInfo.InvariantCulture), StoreId = this._database.Name, UncodedValue = row.UNCODED_VALUE };
                    // The DSD code is read from the first row of a rule only.
                    if (row.CD_ID != null)
                    {
                        rule.DsdCodeEntity = new IdentifiableEntity(EntityType.CodeEntity) { EntityId = Convert.ToString(row.CD_ID, CultureInfo.InvariantCulture), ObjectId = row.CODE_ID };
                    }

                    rules.Add(rule);
                }

                // Every row, the first of a rule or not, adds its local code, whose parent id is
                // its column.
                rule.LocalCodes.Add(new LocalCodeEntity { EntityId = Convert.ToString(row.LCD_ID, CultureInfo.InvariantCulture), ParentId = Convert.ToString(row.COLUMN_ID, CultureInfo.InvariantCulture), ObjectId = row.LOCAL_ID, StoreId = this._database.Name });
            }

            return rules;
        }
    }
}
