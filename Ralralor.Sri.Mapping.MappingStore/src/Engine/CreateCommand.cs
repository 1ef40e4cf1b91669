/*
 * Turns a list of patch documents into Dapper command definitions for the party, contact and
 * contact-detail rows of one header. Each public For* method looks up the first document whose
 * path matches its field. It packs that value and some fixed column values into an
 * UpdateInfoAction and passes it to GetCommandFromUpdateInfo, which picks a SQL builder by
 * information type and statement type. For an Update the target row id comes from the
 * HeaderIdsRetriever; for an Insert the id is null and the parent key given by the caller is added
 * to the values. When no document matches, an empty list is returned, so nothing is written.
 */
using System;
using System.Collections.Generic;
using Dapper;
using Ralralor.Sri.Mapping.Api.Model;
using Ralralor.Sri.MappingStoreRetrieval.Manager;
using Ralralor.Sri.Mapping.MappingStore.Builder;
using Ralralor.Sri.Mapping.MappingStore.Constant;
using Ralralor.Sri.Mapping.MappingStore.DatabaseModel;
using Ralralor.Sri.Mapping.MappingStore.Factory;
using Ralralor.Sri.Mapping.MappingStore.Manager;
using Ralralor.Sri.Mapping.MappingStore.Model;

namespace Ralralor.Sri.Mapping.MappingStore.Engine
{
    /// <summary>
    /// Fields are set only in the constructor; the For* methods read them and never change them.
    /// </summary>
    internal class CreateCommand
    {
        private readonly List<PatchDocument> _documents;
        private readonly Database _database;
        private readonly string _entityId;
        private readonly string _typeOfParty;
        private readonly string _language;
        /// <summary>
        /// Looks up ids of rows that already exist, starting from a patch document; it is used only
        /// when a method has to target an existing row.
        /// </summary>
        private readonly HeaderIdsRetriever _headerIdsRetriever;

        /// <summary>
        /// language is written as the Language column of every localised string, so names and
        /// contact texts are stored per language.
        /// </summary>
        public CreateCommand(List<PatchDocument> documents, Database database, string entityId, string typeOfParty, string language)
        {
            _headerIdsRetriever = new HeaderIdsRetriever(database, entityId, typeOfParty);
            _documents = documents;
            _database = database;
            _entityId = entityId;
            _typeOfParty = typeOfParty;
            _language = language;
        }

        public IEnumerable<CommandDefinition> ForPartyId()
        {
            // Find returns only the first document that has an id path; any later duplicates are
            // ignored.
            PatchDocument idDocument = _documents.Find(item => item.HasPath("id"));
            if (idDocument != null)
            {
                UpdateInfoAction updateInfoAction = new UpdateInfoAction
                {
                    SqlStatementType = SqlStatementType.Update,
                    DataInformationType = DatabaseInformationType.HeaderParty,
                    PathAndValues = new Dictionary<string, object> { { PartyDataTableInformations.Id.ModelName, idDocument.Value } }
                };
                // The party row is located through the id document itself, so this rewrites the Id
                // column of an existing party row instead of inserting one.
                return GetCommandFromUpdateInfo(updateInfoAction, _headerIdsRetriever.GetPartyId(idDocument), _database);
            }
            return new List<CommandDefinition>();        
        }

        private IEnumerable<CommandDefinition> GetCommandFromUpdateInfo(UpdateInfoAction updateInfoAction, string entityId, Database mappingStoreDatabase)
        {
            // A new manager is built on each call, and its mapper is bound to the same information
            // type that is used to choose the builder.
            var commandDefinitionManager = new CommandDefinitionManager(new SqlBuilderFactory(new DatabaseMapperManager(updateInfoAction.DataInformationType)));
            return commandDefinitionManager.GetBuilder(updateInfoAction.DataInformationType, updateInfoAction.SqlStatementType).GetCommands(updateInfoAction, entityId, mappingStoreDatabase);            
        }

        public IEnumerable<CommandDefinition> ForEmail(SqlStatementType sqlStatementType, long? contactId)
        {
            PatchDocument emailDocument = _documents.Find(item => item.HasPath("email"));
            if (emailDocument != null)
            {
                var updateInfoAction = new UpdateInfoAction
                {
                    SqlStatementType = sqlStatementType,
                    DataInformationType = DatabaseInformationType.ContactDetails,
                    PathAndValues = new Dictionary<string, object>
                    {
                        { ContactDetailsDataTableInfo.Value.ModelName, emailDocument.Value },
                        { ContactDetailsDataTableInfo.Type.ModelName, "Email" }
                    }
                };

                
                // Only inserts need the parent key; an update targets an existing row by id, so
                // contactId is then ignored. A null contactId is still added as a value.
                if (sqlStatementType == SqlStatementType.Insert)
                {
                    updateInfoAction.PathAndValues.Add(ContactDetailsDataTableInfo.ContactId.ModelName, contactId);
                }
                // Any statement type other than Update leaves entityId null, so the builder gets
                // no existing row to target.
                string entityId = sqlStatementType == SqlStatementType.Update ? _headerIdsRetriever.GetContactDetailId(emailDocument) : null;
                return GetCommandFromUpdateInfo(updateInfoAction, entityId, _database);
            }
            return new List<CommandDefinition>();
        }

        public IEnumerable<CommandDefinition> ForPartyName(SqlStatementType sqlStatementType, long? partyId)
        {
            // Documents that also match contact/name are skipped, so a contact's name is not
            // stored as the party name.
            PatchDocument partyNameDocument = _documents.Find(item => (item.HasPath("name") && !item.HasPath("contact/name")));
            if (partyNameDocument != null)
            {
                var updateInfoAction = new UpdateInfoAction
                {
                    SqlStatementType = sqlStatementType,
                    DataInformationType = DatabaseInformationType.HeaderLocalisedString,
                    PathAndValues = new Dictionary<string, object>
                    {
                        { HeaderLocalisedStringDataTableInformations.Text.ModelName, partyNameDocument.Value },
                        { HeaderLocalisedStringDataTableInformations.Language.ModelName, _language },
                        { HeaderLocalisedStringDataTableInformations.Type.ModelName, "Name" }
                    }
                };

                // On insert the localised string is tied to the party through partyId, whereas
                // ForContactDetails ties it to a contact.
                if (sqlStatementType == SqlStatementType.Insert)
                {
                    updateInfoAction.PathAndValues.Add(HeaderLocalisedStringDataTableInformations.PartyId.ModelName, partyId);
                }
                string entityId = sqlStatementType == SqlStatementType.Update ? _headerIdsRetriever.GetHeaderLocalisedStringId(partyNameDocument) : null;
                return GetCommandFromUpdateInfo(updateInfoAction, entityId, _database);
            }
            return new List<CommandDefinition>();
        }

        public IEnumerable<CommandDefinition> ForContactDetails(SqlStatementType sqlStatementType, string type, long? contactId)
        {
            // type is used both as the path suffix and as the stored Type value: for example, type
            // "name" matches contact/name and writes Type "name".
            var patchDocument = _documents.Find(item => item.HasPath("contact/" + type));
            if (patchDocument != null)
            {
                var updateInfoAction = new UpdateInfoAction
                {
                    SqlStatementType = sqlStatementType,
                    DataInformationType = DatabaseInformationType.HeaderLocalisedString,
                    PathAndValues = new Dictionary<string, object>
                    {
                        { HeaderLocalisedStringDataTableInformations.Text.ModelName, patchDocument.Value },
                        { HeaderLocalisedStringDataTableInformations.Language.ModelName, _language },
                        { HeaderLocalisedStringDataTableInformations.Type.ModelName, type }
                    }
                };

                if (sqlStatementType == SqlStatementType.Insert)
                {
                    updateInfoAction.PathAndValues.Add(HeaderLocalisedStringDataTableInformations.ContactId.ModelName, contactId);
                }
                // On update, type is also passed to the id lookup, so the row found is the
                // localised string of that type.
                string entityId = sqlStatementType == SqlStatementType.Update ? _headerIdsRetriever.GetHeaderLocalisedStringIdForType(patchDocument, type) : null;
                return GetCommandFromUpdateInfo(updateInfoAction, entityId, _database);
            }
            return new List<CommandDefinition>();
        }

        public IEnumerable<CommandDefinition> ForPartyTable()
        {
            // Uses the same id document as ForPartyId, but inserts a new party row that carries
            // the party type and the header id given to the constructor.
            PatchDocument documentToAdd = _documents.Find(item => item.HasPath("id"));
            if (documentToAdd != null)
            {
                UpdateInfoAction updateInfoAction = new UpdateInfoAction()
                {
                    SqlStatementType = SqlStatementType.Insert,
                    DataInformationType = DatabaseInformationType.HeaderParty,
                    PathAndValues = new Dictionary<string, object>()
                                        {
                                            { PartyDataTableInformations.Id.ModelName, documentToAdd.Value},
                                            { PartyDataTableInformations.Type.ModelName, _typeOfParty},
                                            { PartyDataTableInformations.HeaderId.ModelName, _entityId}
                                        }
                };

                // No row id is passed, because an insert creates the row instead of targeting an
                // existing one.
                return GetCommandFromUpdateInfo(updateInfoAction, null, _database);
            }
            return new List<CommandDefinition>();
        }

        /// <summary>
        /// This method reads no document, so it always yields the insert of one contact row linked
        /// to partyId.
        /// </summary>
        public IEnumerable<CommandDefinition> ForContactTable(long partyId)
        {
            var updateInfoAction = new UpdateInfoAction()
            {
                SqlStatementType = SqlStatementType.Insert,
                DataInformationType = DatabaseInformationType.Contact,
                PathAndValues = new Dictionary<string, object>()
                                        {
                                            { ContactDataTableInfo.PartyId.ModelName, partyId}
                                        }
            };
            return GetCommandFromUpdateInfo(updateInfoAction, null, _database);
        }

    }
}
