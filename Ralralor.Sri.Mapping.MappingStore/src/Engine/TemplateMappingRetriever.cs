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
using Ralralor.Sri.Mapping.MappingStore.Model;
using Ralralor.Sri.MappingStoreRetrieval.Manager;
using Ralralor.Sri.MappingStore.Store.Engine;
using Org.Sdmxsource.Sdmx.Api.Constants;
using Org.Sdmxsource.Sdmx.Util.Objects.Reference;

namespace Ralralor.Sri.Mapping.MappingStore.Engine
{
	/// <summary>
	/// TemplateMapping retrieval class
	/// </summary>
	public class TemplateMappingRetriever : IEntityRetrieverEngine<TemplateMapping>
	{
		/// <summary>
		/// The database.
		/// </summary>
		private readonly Database _database;

		/// <summary>
		/// The fields to return
		/// </summary>
		private readonly IDictionary<Detail, IList<string>> _fieldsToReturn = new Dictionary<Detail, IList<string>>()
																			  {
																				  {
																					  Detail.Full,
																					  new[]
																					  {
																						  "TEMPLATE_ID as EntityId",
																						  "COLUMN_NAME as ColumnName",
																						  "COL_DESC as ColumnDescription", "COMPONENT_ID as ComponentId",
																						  "COMPONENT_TYPE as ComponentType", "CON_ID as ConceptId"
																					  }
																				  },
																				  {
																					  Detail.IdOnly,
																					  new[] { "TEMPLATE_ID as EntityId", "CON_ID as ConceptId" }
																				  },
																			  };

		/// <summary>
		/// Initializes a new instance of the <see cref="TemplateMappingRetriever"/> class.
		/// </summary>
		/// <param name="databaseManager">The database manager.</param>
		public TemplateMappingRetriever(Database databaseManager)
		{
			_database = databaseManager;
		}

		/// <summary>
		/// Gets the entities specified by the <paramref name="query" /> and <paramref name="detail" />. This method is meant for a small amount of entities
		/// otherwise consider using <see cref="IEntityRetrieverEngine{T}.GetEntities" />
		/// </summary>
		/// <param name="query">The query.</param>
		/// <param name="detail">The detail.</param>
		/// <returns>
		/// The entities specified by the <paramref name="query" />
		/// </returns>
		/// <exception cref="ArgumentNullException">query</exception>
		public IEnumerable<TemplateMapping> GetEntities(IEntityQuery query, Detail detail)
		{
			if (query == null)
			{
				throw new ArgumentNullException("query");
			}

			Database db = _database;

			WhereClauseBuilder whereClauseBuilder = new WhereClauseBuilder(db);

			List<WhereClauseParameters> queryParameters = new List<WhereClauseParameters>()
			{
				whereClauseBuilder.Build(query.EntityId.ValueConvert(), "TEMPLATE_ID"),
		    };

			string fieldList = string.Join(", ", _fieldsToReturn[detail]);
			WhereClauseParameters[] where = queryParameters.Where(parameters => parameters != null).ToArray();

			IEnumerable<string> clauses = where.Select(parameters => parameters.WhereClause);

			var whereStr = where.Length > 0 ? "WHERE" : string.Empty;
			string sql =
				string.Format(
					CultureInfo.InvariantCulture,
					"select {0} FROM {1} {2} {3}",
					fieldList,
					"TEMPLATE_MAPPING",
					whereStr,
					string.Join(" AND ", clauses));

			DynamicParameters dynamicParameters =
				new DynamicParameters(
					where.SelectMany(parameters => parameters.Parameters)
						.ToDictionary(pair => pair.Key, pair => pair.Value, StringComparer.OrdinalIgnoreCase));
			var templateMappings = db.Query<TemplateMapping>(sql, dynamicParameters).ToArray();

			if (!templateMappings.Any())
			{
				return templateMappings;
			}

			//Update properties that from another manner not found thru query db.query<TemplateMapping>
			this.UpdateConceptUrn(templateMappings);
			this.UpdateItemScheme(templateMappings, db);
			this.UpdateTranscodings(templateMappings, db);
			this.UpdateTimeTranscodings(templateMappings, db);

			return templateMappings;
		}

		private void UpdateConceptUrn(IEnumerable<TemplateMapping> templateMappings)
		{
			MaintainableRefRetrieverEngine maintainableRefRetrieverEngine =
													new MaintainableRefRetrieverEngine(
														this._database,
														new MappingStoreRetrievalManager(_database));

			IDictionary<long, string> conceptsUrn = maintainableRefRetrieverEngine.RetrievesUrnMap(SdmxStructureType.GetFromEnum(SdmxStructureEnumType.Concept));

			foreach (var templateMapping in templateMappings)
			{
				templateMapping.ConceptUrn = conceptsUrn[templateMapping.ConceptId];
			}
		}

		/// <summary>
		/// Side effect of updating <see cref="TemplateMapping.ItemSchemeId"/>
		/// </summary>
		/// <param name="templateMappings">
		/// Retrieved WITHOUT <see cref="TemplateMapping.ItemSchemeId"/>. item scheme
		/// needs to be updated.
		/// </param>
		/// <param name="db">
		/// Database where the value will be retrieved.
		/// </param>
		private void UpdateItemScheme(IEnumerable<TemplateMapping> templateMappings, Database db)
		{
			var templateIdsString = templateMappings.Select(item => item.EntityId).Aggregate((i, j) => i + "," + j).TrimEnd(',');
			string sql = $@"SELECT TEMPLATE_ID,ITEM_SCHEME_ID,A.AGENCY,A.ID,A.VERSION1,A.VERSION2,A.VERSION3 from TEMPLATE_MAPPING TM INNER JOIN ARTEFACT A ON TM.ITEM_SCHEME_ID = A.ART_ID where TEMPLATE_ID in ({templateIdsString})";
			var templateMappingDomains = db.Query<dynamic>(sql).ToList();
			foreach (var templateMapping in templateMappings.Where(mapping => templateMappingDomains.Any(item => item.TEMPLATE_ID.ToString() == mapping.EntityId)))
			{
				var domain = templateMappingDomains.First(item => item.TEMPLATE_ID.ToString() == templateMapping.EntityId);
				string version = string.Join(".", new List<dynamic>() { domain.VERSION1, domain.VERSION2, domain.VERSION3 }.Where(l => l != null).Select(l => l.ToString(CultureInfo.InvariantCulture)));
				templateMapping.ItemSchemeId = new StructureReferenceImpl(domain.AGENCY, domain.ID, version, SdmxStructureEnumType.CodeList);
			}
		}

		/// <summary>
		/// Side effect of updating <see cref="TemplateMapping.Transcodings"/>
		/// </summary>
		/// <param name="templateMappings">
		/// Retrieved WITHOUT <see cref="TemplateMapping.Transcodings"/> item scheme
		/// needs to be updated.
		/// </param>
		/// <param name="db">
		/// Database where the value will be retrieved.
		/// </param>
		/// <remarks>
		/// Because the mapping retrieval library is too slow to retrieve the transcodings I had to redo the code. This line of code relies on 
		/// <see cref="Database.Query{TItem}(string,System.Data.IDbTransaction,int?,System.Nullable{System.Data.CommandType},string,string,int)"/> return value types as it won't convert the retrived var.  
		/// </remarks>
		private void UpdateTranscodings(IEnumerable<TemplateMapping> templateMappings, Database db)
		{
			var templateIdsString = templateMappings.Select(item => item.EntityId).Aggregate((i, j) => i + "," + j).TrimEnd(',');
			string sql = $@"SELECT * from TM_TRANSCODING WHERE TEMPLATE_ID IN ({templateIdsString})";
			var transcodingForTemplateMappings = db.Query<dynamic>(sql).ToList();
			foreach (var templateMapping in templateMappings)
			{
				templateMapping.Transcodings = new Dictionary<string, string>();
				foreach (var transcoding in transcodingForTemplateMappings.Where(x => x.TEMPLATE_ID.ToString() == templateMapping.EntityId))
				{
					templateMapping.Transcodings.Add(transcoding.LOCAL_CODE, transcoding.DSD_CODE);
				}
			}
		}
		/// <summary>
		/// Side effect of updating <see cref="TemplateMapping.TimeTranscoding"/>
		/// </summary>
		/// <param name="templateMappings">
		/// Retrieved WITHOUT <see cref="TemplateMapping.TimeTranscoding"/> item scheme
		/// needs to be updated.
		/// </param>
		/// <param name="db">
		/// Database where the value will be retrieved.
		/// </param>
		/// <remarks>
		/// Because the mapping retrieval library is too slow to retrieve the transcodings I had to redo the code. This line of code relies on 
		/// <see cref="Database.Query{TItem}(string,System.Data.IDbTransaction,int?,System.Nullable{System.Data.CommandType},string,string,int)"/> return value types as it won't convert the retrived var.  
		/// </remarks>
		private void UpdateTimeTranscodings(IEnumerable<TemplateMapping> templateMappings, Database db)
		{
			var templateIdsString = templateMappings.Select(item => item.EntityId).Aggregate((i, j) => i + "," + j).TrimEnd(',');
			string sql = $@"SELECT * from TM_TIME_TRANSCODING WHERE TEMPLATE_ID IN ({templateIdsString})";
			var timeTranscodingForTemplateMappings = db.Query<dynamic>(sql).ToList();
			foreach (var templateMapping in templateMappings)
			{
				templateMapping.TimeTranscoding = new List<TimeTranscodingEntity>();
				foreach (var timeTranscoding in timeTranscodingForTemplateMappings.Where(x => x.TEMPLATE_ID.ToString() == templateMapping.EntityId))
				{
					var timeTranscodingEntity = new TimeTranscodingEntity();
					timeTranscodingEntity.IsDateTime = Convert.ToBoolean(timeTranscoding.IS_DATE);
					timeTranscodingEntity.Frequency = timeTranscoding.FREQ;
					timeTranscodingEntity.Period = new PeriodTimeTranscoding()
					{
						Start = (int?)timeTranscoding.P_START,
						Length = (int?)timeTranscoding.P_LENGTH
					};
					timeTranscodingEntity.Year = new TimeTranscoding()
					{
						Start = (int?)timeTranscoding.Y_START,
						Length = (int?)timeTranscoding.Y_LENGTH
					};
					templateMapping.TimeTranscoding.Add(timeTranscodingEntity);
				}
			}
		}

		/// <summary>
		/// Gets the entities specified by the <paramref name="query" /> and <paramref name="detail" />. Writes the entities in a streaming fashion.
		/// </summary>
		/// <param name="query">The query.</param>
		/// <param name="detail">The detail.</param>
		/// <param name="entityWriter">The entity writer.</param>
		public void WriteEntities(IEntityQuery query, Detail detail, IEntityStreamingWriter entityWriter)
		{
			entityWriter.Write(GetEntities(query, detail));
		}
	}
}
