/*
 * Loads an advanced time transcoding definition from the mapping store by transcoding id. Retrieve
 * looks up the criteria column first and returns null when there is none. Otherwise it reads each
 * time format configuration row for the transcoding. For each row it resolves the SDMX output
 * format, an optional duration component mapping, and optional start and end particle
 * configurations. The particle configurations come from one batched column query whose rows are
 * grouped by particle id, and each period column runs a further query for its code rules.
 */
using System;
using System.Data;
using System.Globalization;
using System.Linq;

using Ralralor.Sri.Mapping.Api.Constant;
using Ralralor.Sri.Mapping.Api.Model;
using Ralralor.Sri.Mapping.Api.Model.AdvancedTime;
using Ralralor.Sri.Mapping.MappingStore.Constant;
using Ralralor.Sri.Mapping.MappingStore.Extension;
using Ralralor.Sri.MappingStoreRetrieval;
using Ralralor.Sri.MappingStoreRetrieval.Engine;
using Ralralor.Sri.MappingStoreRetrieval.Manager;
using Ralralor.Sri.Utils.Helper;
using Org.Sdmxsource.Sdmx.Api.Constants;
using Org.Sdmxsource.Util.Extensions;

namespace Ralralor.Sri.Mapping.MappingStore.Engine
{
    internal class AdvanceTimeTranscodingRetriever
    {
        /// <summary>
        /// EXISTS yields each dataset column at most once, even when several transcoding rows name
        /// it as criteria column; {0} receives the provider-specific parameter name.
        /// </summary>
        const string QueryCriteriaColumn = @"SELECT D.COL_ID as EntityId, D.NAME as Name, D.DS_ID as ParentId from DATASET_COLUMN D WHERE EXISTS (SELECT T.CRITERIA_COLUMN FROM TIME_TRANSCODING_TR T WHERE T.CRITERIA_COLUMN = D.COL_ID and T.TR_ID={0})";

        /// <summary>
        /// Left outer joins keep rows that have no start or end particle, leaving START_FORMAT or
        /// END_FORMAT null for them.
        /// </summary>
        const string QueryTimeFormatConfig = @"select F.CRITERIA_VALUE, F.OUTPUT_FORMAT, F.DURATION_MAP, F.START_CONF, SP.DB_FORMAT as START_FORMAT, F.END_CONF, EP.DB_FORMAT as END_FORMAT, F.DURATION_MAP
            from TIME_FORMAT_CONFIG F
            left outer join TIME_PARTICLE_CONFIG SP ON F.START_CONF = SP.TPC_ID
             left outer join TIME_PARTICLE_CONFIG EP ON F.END_CONF = EP.TPC_ID
            where TR_ID = {0}";

        /// <summary>
        /// {0} follows IN and receives a parameter bound to an array of particle ids; the inner
        /// join drops configurations whose dataset column row is absent.
        /// </summary>
        const string QueryTimeParticleConfig = @"select c.TPC_ID, c.COLUMN_TYPE, c.COL_ID, c.START_POS, c.P_LENGTH, c.TPC_ID, D.NAME, D.DS_ID 
                from TIME_COLUMN_CONFIG c
                inner join DATASET_COLUMN D on D.COL_ID = c.COL_ID
                where c.TPC_ID in {0}";

        /// <summary>
        /// Rules are keyed by the particle configuration id of a period column.
        /// </summary>
        const string QueryPeriodRules = @"select SDMX_PERIOD_CODE, LOCAL_PERIOD_CODE from PERIOD_RULES where TPC_ID = {0}";

        private readonly Database _database;
        private readonly ComponentMappingRetrieverEngine _mappingRetrieverEngine;

        public AdvanceTimeTranscodingRetriever(Database database)
        {
            _database = database;
            _mappingRetrieverEngine = new ComponentMappingRetrieverEngine(database);
        }

        /// <summary>
        /// The parameter name is built once and reused by both queries; null is returned when no
        /// criteria column matches, otherwise an entity with one format configuration per
        /// TIME_FORMAT_CONFIG row.
        /// </summary>
        public TimeTranscodingAdvancedEntity Retrieve(long transcoding)
        {
            var transcodingParameterName = _database.BuildParameterName("transcoding");

            var criteriaColumn = this.GetCriteriaColumn(transcoding, transcodingParameterName);
            if (criteriaColumn == null)
            {
                return null;
            }

            var result = new TimeTranscodingAdvancedEntity();
            result.CriteriaColumn = criteriaColumn;

            this.GetTimeFormatConfig(result,transcoding,transcodingParameterName);

            return result;
        }

        private DataSetColumnEntity GetCriteriaColumn(long transcoding, string parameterName)
        {
            string query = String.Format(CultureInfo.InvariantCulture, QueryCriteriaColumn, parameterName);
            // FirstOrDefault gives null when nothing matches and keeps only the first column when
            // several do.
            return _database.Query<DataSetColumnEntity>(query, new { transcoding }).FirstOrDefault();
        }

        private void GetTimeFormatConfig(TimeTranscodingAdvancedEntity entity, long transcoding, string parameterName)
        {
            string query = String.Format(CultureInfo.InvariantCulture, QueryTimeFormatConfig, parameterName);

            foreach (var row in _database.Query<dynamic>(query, new { transcoding }))
            {
                var timeFormatConfiguration = new TimeFormatConfiguration();
                string outputFormatText = row.OUTPUT_FORMAT as string;
                // Matching is an exact, case-sensitive comparison with ReadableCode; a null or
                // unknown database value leaves sdmxOutputFormat null and the row is rejected
                // below.
                TimeFormat sdmxOutputFormat = TimeFormat.Values.FirstOrDefault(t => t.ReadableCode.Equals(outputFormatText));

                if (sdmxOutputFormat == null)
                {
                    throw new IncompleteMappingSetException("Cannot determine output time format from the database value '" + outputFormatText + "'");
                }

                timeFormatConfiguration.OutputFormat = sdmxOutputFormat;
                timeFormatConfiguration.CriteriaValue = row.CRITERIA_VALUE;

                var confValue = row.DURATION_MAP;

                ComponentMappingEntity mappingEntity = null;
                if (confValue != null)
                {
                    // The engine filters by a string id, so the numeric mapping id is converted
                    // invariantly, e.g. 42 becomes "42"; if no mapping matches, mappingEntity
                    // stays null.
                    long confValueL = (long)confValue;
                    mappingEntity =
                        _mappingRetrieverEngine
                            .GetEntities(new EntityQuery { EntityId = new Criteria<string>(OperatorType.Exact, confValueL.ToString(CultureInfo.InvariantCulture)) }, Detail.Full)
                            .FirstOrDefault();
                }

                // START_CONF and END_CONF are nullable, so each is unboxed only when present.
                long? startConfValue = row.START_CONF != null ? (long)row.START_CONF : (long?)null;
                long? endConfValue = row.END_CONF != null ? (long)row.END_CONF : (long?)null;
                TimeParticleConfiguration start = null;
                TimeParticleConfiguration end = null;

                if (startConfValue != null || endConfValue != null)
                {
                    // A single query loads column rows for both particle ids at once;
                    // SetupTimeParticleConfig then picks each side's rows from the lookup.
                    var columnConfiguration = this.GetColumnConfiguration(startConfValue, endConfValue);

                    if (startConfValue != null)
                    {
                        string startFormatValue = row.START_FORMAT;
                        start = SetupTimeParticleConfig(
                            (long)startConfValue,
                            columnConfiguration,
                            startFormatValue);
                    }
                    if (endConfValue != null)
                    {
                        string endFormatValue = row.END_FORMAT;
                        end = SetupTimeParticleConfig(
                            (long)endConfValue,
                            columnConfiguration,
                            endFormatValue);
                    }
                }

                timeFormatConfiguration.SetConfiguration(mappingEntity, start, end);
                // Configurations are stored keyed by their criteria value.
                entity.TimeFormatConfigurations.Add(timeFormatConfiguration.CriteriaValue, timeFormatConfiguration);
            }
        }

        private static TimeParticleConfiguration SetupTimeParticleConfig(
            long confValue,
            ILookup<long, Tuple<TimeColumnType, TimeRelatedColumnInfo>> columnConfiguration,
            string formatValue)
        {
            // An ILookup indexer returns an empty sequence for an unknown key, so a particle with
            // no column rows still gets a configuration, just with no columns set.
            var timeParticleConfig = columnConfiguration[confValue];
            DisseminationDatabaseTimeFormat disseminationDatabaseTimeFormat;
            // Enum.TryParse here is case-sensitive; a null or unrecognised format makes this side
            // null instead of throwing, unlike the output format check.
            if (Enum.TryParse(formatValue, out disseminationDatabaseTimeFormat))
            {
                var particleConfiguration = new TimeParticleConfiguration();
                particleConfiguration.Format = disseminationDatabaseTimeFormat;

                foreach (var conf in timeParticleConfig)
                {
                    // The Period cast holds because GetTimeColumn builds a
                    // PeriodTimeRelatedColumnInfo for Period rows; other column types are ignored,
                    // and a later row of the same type overwrites an earlier one.
                    switch (conf.Item1)
                    {
                        case TimeColumnType.Date:
                            particleConfiguration.DateColumn = conf.Item2.Column;
                            break;
                        case TimeColumnType.Period:
                            particleConfiguration.Period = (PeriodTimeRelatedColumnInfo)conf.Item2;
                            break;
                        case TimeColumnType.Year:
                            particleConfiguration.Year = conf.Item2;
                            break;
                    }
                }

                return particleConfiguration;
            }

            return null;
        }

        private Tuple<TimeColumnType, TimeRelatedColumnInfo> GetTimeColumn(dynamic row)
        {
            TimeColumnType columnType;
            // Parsing ignores case, so "year" and "YEAR" both map to TimeColumnType.Year; an
            // unknown value throws.
            if (!Enum.TryParse<TimeColumnType>((string)row.COLUMN_TYPE, true, out columnType))
            {
                throw new IncompleteMappingSetException("Cannot determine column type");
            }

            // Database ids are turned into invariant strings to match how DataSetColumnEntity
            // identifies columns.
            var column = new DataSetColumnEntity
            {
                EntityId = Convert.ToString((long)row.COL_ID, CultureInfo.InvariantCulture),
                Name = row.NAME,
                ParentId = Convert.ToString((long)row.DS_ID, CultureInfo.InvariantCulture),
            };

            TimeRelatedColumnInfo columnInfo;
            switch (columnType)
            {
                case TimeColumnType.Year:
                    columnInfo = new TimeRelatedColumnInfo
                    {
                        Column = column,
                        Start = row.START_POS,
                        Length = row.P_LENGTH,
                    };
                    break;
                case TimeColumnType.Period:
                    columnInfo = this.BuildPeriodTimeRelatedColumnInfo(row, column);
                    break;

                // Column types other than Year and Period keep only the column, without start
                // position or length.
                default:
                    columnInfo = new TimeRelatedColumnInfo
                    {
                        Column = column,
                    };
                    break;
            }

            return Tuple.Create(columnType, columnInfo);
        }

        private TimeRelatedColumnInfo BuildPeriodTimeRelatedColumnInfo(dynamic row, DataSetColumnEntity dataSetColumn)
        {
            var info = new PeriodTimeRelatedColumnInfo
            {
                Column = dataSetColumn,
                Start = row.START_POS,
                Length = row.P_LENGTH
            };

            // The row's own TPC_ID selects its period rules, so each period column row costs one
            // extra query.
            var confValue = (long)row.TPC_ID;
            var paramName = _database.BuildParameterName("id");
            var query = string.Format(CultureInfo.InvariantCulture, QueryPeriodRules, paramName);
            // Select is lazy; the rule rows are read when AddAll enumerates them.
            var periodCodeMaps = _database.Query<dynamic>(query, new { id = confValue }).Select(
                x =>
                    {
                        var periodCodeMap = new PeriodCodeMap();
                        periodCodeMap.SdmxPeriodCode = x.SDMX_PERIOD_CODE;
                        periodCodeMap.LocalPeriodCode = x.LOCAL_PERIOD_CODE;
                        return periodCodeMap;
                    });
            info.Rules.AddAll(periodCodeMaps);
            return info;
        }

        private ILookup<long, Tuple<TimeColumnType, TimeRelatedColumnInfo>> GetColumnConfiguration(
            long? startConfValue, long? endConfValue)
        {
            // Null ids are dropped: start 5 with end null gives [5]; start 5 with end 5 gives [5,
            // 5], which still yields one group of rows. The caller guarantees at least one id.
            var array =
                new[] { startConfValue, endConfValue }.Where(x => x.HasValue).Select(x => x.Value).ToArray();
            var paramName = _database.BuildParameterName("list");
            var query = string.Format(
                CultureInfo.InvariantCulture,
                QueryTimeParticleConfig,
                paramName);
            return
                _database.Query<dynamic>(query, new { list = array }).ToLookup(x => (long)x.TPC_ID, this.GetTimeColumn);
        }
    }
}
