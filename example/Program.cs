/*
 * Runs one example from start to end against a MySQL server given by MAPPINGSTORE_CONNECTION. Main
 * creates a store database and loads bundled and file-based SDMX structures into it. It then adds
 * a chain of mapping entities, each taking the EntityId of the one before as its ParentId. It
 * streams the mapping sets and the new set's component mappings to standard output, creates a
 * second store and copies the first into it. Server is shared by CreateStore and the nested
 * ConfigurationStore, so every store is a database of its own name on the same server.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using Dapper;
using MySqlConnector;
using Org.Sdmxsource.Sdmx.Structureparser.Manager.Parsing;
using Org.Sdmxsource.Sdmx.Util.Extension;
using Ralralor.Sri.Mapping.Api.Constant;
using Ralralor.Sri.Mapping.Api.Engine.Streaming;
using Ralralor.Sri.Mapping.Api.Extension;
using Ralralor.Sri.Mapping.Api.Manager;
using Ralralor.Sri.Mapping.Api.Model;
using Ralralor.Sri.Mapping.MappingStore.Engine;
using Ralralor.Sri.Mapping.MappingStore.Manager;
using Ralralor.Sri.MappingStore.Store.Manager;
using Ralralor.Sri.MappingStore.Store.Model;
using Ralralor.Sri.MappingStoreRetrieval.Manager;

namespace Example
{
    /// <summary>Fills a store, prints a mapping set, copies the store.</summary>
    public static class Program
    {
        private const string Sid = "ms_example";

        private const string Target = "ms_example_copy";

        /// <summary>
        /// Read once when the class initializes; an unset variable throws here, before any database
        /// exists.
        /// </summary>
        private static readonly string Server = Environment.GetEnvironmentVariable("MAPPINGSTORE_CONNECTION")
            ?? throw new InvalidOperationException("Set MAPPINGSTORE_CONNECTION: source tests/db.sh start");

        public static void Main()
        {
            try
            {
                // Creates the database and its schema; the structures saved next and all entities
                // added below go into it.
                var settings = CreateStore(Sid);
                var parser = new StructureParsingManager();
                new BundledSdmxArtefactImporter(new BundledSdmxArtefactsParser(parser)).Save(settings);
                var structures = new FileInfo(Path.Combine(AppContext.BaseDirectory, "structures.xml")).GetSdmxObjects(parser);
                new MappingStoreManager(settings, new List<ArtefactImportStatus>()).SaveStructures(structures);

                var databaseManager = new DatabaseManager(new ConfigurationStore());
                var persistence = new EntityPersistenceManager(databaseManager);
                var retriever = new EntityRetrieverManager(databaseManager);
                // Entities are saved one at a time because each EntityId becomes the next
                // ParentId: connection, then dataset, then its columns F and P.
                var ddb = persistence.Add(new DdbConnectionEntity { StoreId = Sid, Name = "ddb" }).EntityId;
                var dataset = persistence.Add(new DatasetEntity { StoreId = Sid, ParentId = ddb, Name = "prices", Query = "select F, P from T" });
                var columns = persistence.AddEntities(new[] { "F", "P" }.Select(c => new DataSetColumnEntity { StoreId = Sid, ParentId = dataset.EntityId, Name = c }).ToList()).ToList();
                // The mapping set hangs off the dataflow by URN and reaches the dataset through
                // DataSetId.
                var mappingSet = persistence.Add(new MappingSetEntity { StoreId = Sid, ParentId = "urn:sdmx:org.sdmx.infomodel.datastructure.Dataflow=EX:DF_EX(1.0)", DataSetId = dataset.EntityId, Name = "prices" });
                // FREQ is mapped to column F (columns[0]); the mapping is saved inside the next
                // line so that its EntityId can parent the transcoding.
                var mapping = new ComponentMappingEntity { StoreId = Sid, ParentId = mappingSet.EntityId, Component = new Component { ObjectId = "FREQ" } };
                mapping.GetColumns().Add(columns[0]);
                var transcoding = persistence.Add(new TranscodingEntity { StoreId = Sid, ParentId = persistence.Add(mapping).EntityId });
                // Two rules, DSD code A to local code Y and M to MO, with each local code tied to
                // column F.
                persistence.AddEntities(new[] { ("A", "Y"), ("M", "MO") }.Select(r => new TranscodingRuleEntity
                {
                    StoreId = Sid, ParentId = transcoding.EntityId, DsdCodeEntity = new IdentifiableEntity(EntityType.CodeEntity) { ObjectId = r.Item1 },
                    LocalCodes = { new LocalCodeEntity { StoreId = Sid, ParentId = columns[0].EntityId, ObjectId = r.Item2 } }
                }).ToList());

                // Writes the full mapping sets of the store first, then only the component
                // mappings whose parent is the new set.
                using (var writer = new EntityStreamingWriter(Console.OpenStandardOutput()))
                {
                    writer.Write(retriever.GetEntities<MappingSetEntity>(Sid, EntityQuery.Empty, Detail.Full));
                    writer.Write(retriever.GetEntities<ComponentMappingEntity>(Sid, mappingSet.QueryForThisParentId(), Detail.Full));
                }

                // The target needs its own schema before the copy; CREATE DATABASE fails if a
                // database of that name is left over.
                CreateStore(Target);
                var copy = new CopyEngine(Sid, persistence, retriever, new Database(settings), databaseManager).Copy(Target);
                // The leading newline separates this summary from the streamed entities; messages
                // are listed before exception texts.
                Console.WriteLine($"\nCopy to {Target}: {copy.Status}\n{string.Join("\n", copy.Messages.Concat(copy.Exceptions.Select(e => e.Message)))}");
            }
            finally
            {
                // IF EXISTS lets this cleanup run even when a step failed before either database
                // was created.
                Execute(Server, $"DROP DATABASE IF EXISTS `{Sid}`", $"DROP DATABASE IF EXISTS `{Target}`");
                Console.WriteLine($"Dropped {Sid} and {Target}");
            }
        }

        /// <summary>
        /// Creates an empty database on Server, then runs the mysql schema script through a
        /// connection string that selects that database.
        /// </summary>
        private static ConnectionStringSettings CreateStore(string storeId)
        {
            Execute(Server, $"CREATE DATABASE `{storeId}`");
            var settings = new ConfigurationStore().GetConnectionStringSettings(storeId);
            Execute(settings.ConnectionString, new SqlScriptProviderEngine("mysql", new ResourceDataLocationFactory()).GetSqlStatements().ToArray());
            return settings;
        }

        /// <summary>
        /// Runs all statements in order over one connection, which Dapper opens when needed.
        /// </summary>
        private static void Execute(string connectionString, params string[] statements)
        {
            using (var connection = new MySqlConnection(connectionString))
            {
                foreach (var statement in statements)
                {
                    connection.Execute(statement);
                }
            }
        }

        /// <summary>
        /// Maps each store id to Server's connection string with Database set to that id, so the
        /// store id and the database name coincide.
        /// </summary>
        private sealed class ConfigurationStore : IConfigurationStoreManager
        {
            public ConnectionStringSettings GetConnectionStringSettings(string storeId) =>
                new ConnectionStringSettings(storeId, new MySqlConnectionStringBuilder(Server) { Database = storeId }.ConnectionString);
        }
    }
}
