/*
 * Inserts a transcoding and its children inside one ContextWithTransaction. The TRANSCODING row
 * goes in first because its new key is the TR_ID of the scripts, the time transcodings and the
 * advanced time transcoding with its format configurations. Each format configuration in turn
 * needs the keys of its start and end particle rows, which carry their own column and period rule
 * rows. After Complete, the period rules of the time transcodings are gathered and added as rules
 * of this transcoding through TranscodingRuleEntityPersistenceEngine, outside that context.
 */
using System.Linq;
using Ralralor.Sri.Mapping.Api.Constant;
using Ralralor.Sri.Mapping.Api.Model;
using Ralralor.Sri.Mapping.Api.Model.AdvancedTime;
using Ralralor.Sri.Mapping.MappingStore.Extension;
using Ralralor.Sri.Mapping.MappingStore.Manager;
using Ralralor.Sri.MappingStoreRetrieval.Manager;
using Ralralor.Sri.MappingStoreRetrieval.Model.MappingStoreModel;
using TimeTranscodingEntity = Ralralor.Sri.Mapping.Api.Model.TimeTranscodingEntity;

namespace Ralralor.Sri.Mapping.MappingStore.Engine
{
    /// <summary>
    /// Stores transcodings with their scripts, time transcodings and advanced time transcoding; the period rules
    /// of the time transcodings are stored as rules of the transcoding
    /// </summary>
    public class TranscodingPersistenceEngine : EntityPersistenceEngine<TranscodingEntity>
    {
        /// <summary>Initializes a new instance of the <see cref="TranscodingPersistenceEngine"/> class.</summary>
        public TranscodingPersistenceEngine(
            DatabaseManager databaseManager,
            UpdateInfoFactoryManager updateInfoFactoryManager,
            string mappingStoreIdentifier,
            IEntityPropertiesExtractor entityPropertiesExtractor,
            ICommmandsFromUpdateInfo commmandsFromUpdateInfo)
            : base(databaseManager, updateInfoFactoryManager, mappingStoreIdentifier, entityPropertiesExtractor, commmandsFromUpdateInfo)
        {
        }

        /// <summary>Adds the transcoding with its children and sets its new entity id.</summary>
        public override long Add(TranscodingEntity entity)
        {
            // Used both for the transaction and, afterwards, for the rule engine.
            var database = this._databaseManager.GetDatabase(this._mappingStoreIdentifier);
            // A null list is read as empty, so both the insert loop and the rule gathering below
            // can run over it.
            var timeTranscodings = entity.TimeTranscoding ?? new TimeTranscodingEntity[0];
            using (var context = new ContextWithTransaction(database))
            {
                // The id must be set before any child insert, since every child row takes it as
                // TR_ID.
                entity.SetEntityId(context.Insert("TRANSCODING", new { MAP_ID = entity.ParentId, EXPRESSION = entity.Expression }));
                var transcodingId = entity.EntityId;
                foreach (var script in entity.Script ?? new TranscodingScriptEntity[0])
                {
                    context.Insert("TRANSCODING_SCRIPT", new { TR_ID = transcodingId, SCRIPT_TITLE = script.Name, SCRIPT_CONTENT = script.Content });
                }

                foreach (var time in timeTranscodings)
                {
                    // The start and length of the year and the period are packed into one
                    // expression stored in the EXPRESSION column; a missing Year or Period leaves
                    // its start and length null.
                    var expression = new TimeExpressionEntity { IsDateTime = time.IsDateTime, YearStart = time.Year?.Start, YearLength = time.Year?.Length, PeriodStart = time.Period?.Start, PeriodLength = time.Period?.Length };
                    // Each column id is null when its part or its column is absent.
                    context.Insert("TIME_TRANSCODING", new { TR_ID = transcodingId, FREQ = time.Frequency, YEAR_COL_ID = time.Year?.Column?.EntityId, PERIOD_COL_ID = time.Period?.Column?.EntityId, DATE_COL_ID = time.DateColumn?.EntityId, EXPRESSION = TimeExpressionParser.ToExpression(expression) });
                }

                var advanced = entity.AdvancedTimeTranscoding;
                if (advanced != null)
                {
                    context.Insert("TIME_TRANSCODING_TR", new { TR_ID = transcodingId, CRITERIA_COLUMN = advanced.CriteriaColumn.EntityId });
                    // One TIME_FORMAT_CONFIG row per dictionary value; the dictionary keys are not
                    // stored.
                    foreach (var configuration in advanced.TimeFormatConfigurations.Values)
                    {
                        // AddParticle runs while the anonymous object is built, so the start and
                        // end particle rows exist before the row that references them; a null
                        // particle stores a null key.
                        context.Insert("TIME_FORMAT_CONFIG", new { TR_ID = transcodingId, CRITERIA_VALUE = configuration.CriteriaValue, OUTPUT_FORMAT = configuration.OutputFormat.ReadableCode, DURATION_MAP = configuration.DurationMap?.EntityId, START_CONF = AddParticle(context, configuration.StartConfig), END_CONF = AddParticle(context, configuration.EndConfig) });
                    }
                }

                // Reached only if every insert above succeeded.
                context.Complete();
            }

            // Time transcodings with no period or no rules add nothing; the rules of all the
            // others are flattened into one list.
            var rules = timeTranscodings.Where(time => time.Period?.Rules != null).SelectMany(time => time.Period.Rules).ToList();
            if (rules.Count > 0)
            {
                // The rule objects of the entity are changed in place so they point at the new
                // transcoding.
                rules.ForEach(rule => rule.ParentId = entity.EntityId);
                new TranscodingRuleEntityPersistenceEngine(database).Add(rules);
            }

            return entity.GetEntityId();
        }

        /// <summary>
        /// Inserts one particle configuration with its columns and period rules and returns its
        /// key, or null for no particle.
        /// </summary>
        private static long? AddParticle(ContextWithTransaction context, TimeParticleConfiguration particle)
        {
            if (particle == null)
            {
                return null;
            }

            var particleId = context.Insert("TIME_PARTICLE_CONFIG", new { DB_FORMAT = particle.Format.ToString() });
            // The date column is wrapped with no start or length so that AddColumn handles the
            // date, year and period columns the same way.
            AddColumn(context, particleId, TimeColumnType.Date, particle.DateColumn == null ? null : new TimeRelatedColumnInfo { Column = particle.DateColumn });
            AddColumn(context, particleId, TimeColumnType.Year, particle.Year);
            AddColumn(context, particleId, TimeColumnType.Period, particle.Period);
            // These period rules belong to the particle and go to PERIOD_RULES, not to the
            // transcoding's rules.
            foreach (var rule in particle.Period?.Rules ?? new PeriodCodeMap[0])
            {
                context.Insert("PERIOD_RULES", new { TPC_ID = particleId, SDMX_PERIOD_CODE = rule.SdmxPeriodCode, LOCAL_PERIOD_CODE = rule.LocalPeriodCode });
            }

            return particleId;
        }

        /// <summary>
        /// A null column adds no row; otherwise one row records the column type's name, its column
        /// and its start and length.
        /// </summary>
        private static void AddColumn(ContextWithTransaction context, long particleId, TimeColumnType columnType, TimeRelatedColumnInfo column)
        {
            if (column != null)
            {
                context.Insert("TIME_COLUMN_CONFIG", new { TPC_ID = particleId, COLUMN_TYPE = columnType.ToString(), COL_ID = column.Column.EntityId, START_POS = column.Start, P_LENGTH = column.Length });
            }
        }
    }
}
