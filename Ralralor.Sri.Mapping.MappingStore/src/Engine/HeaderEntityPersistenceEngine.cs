/*
 * Stores a dataflow's header template. The header row goes in first, with the dataflow's key found
 * from its URN. Then each name, source, party, contact and contact detail becomes its own insert,
 * keyed by the id its parent's insert returned. Localised strings share one table and are told
 * apart by owner column and text type. Updates run the base update on the whole patch, then group
 * the patch documents by party and run the party commands that CreateCommand builds for each
 * group.
 */
using System.Collections.Generic;
using System.Linq;
using Org.Sdmxsource.Sdmx.Api.Model.Header;
using Org.Sdmxsource.Sdmx.Api.Model.Objects.Base;
using Ralralor.Sri.Mapping.Api.Constant;
using Ralralor.Sri.Mapping.Api.Model;
using Ralralor.Sri.Mapping.MappingStore.Constant;
using Ralralor.Sri.Mapping.MappingStore.DatabaseModel;
using Ralralor.Sri.Mapping.MappingStore.Manager;
using Ralralor.Sri.Mapping.MappingStore.Model;

namespace Ralralor.Sri.Mapping.MappingStore.Engine
{
    /// <summary>
    /// Stores the header template of a dataflow from its SDMX header: the header, its parties with their contacts and contact details, and their localised strings
    /// </summary>
    public class HeaderEntityPersistenceEngine : EntityPersistenceEngine<HeaderEntity>
    {
        /// <summary>
        /// Passed to CreateCommand for party updates; inserted texts keep their own locales.
        /// </summary>
        private const string Language = "en";

        private readonly IEntityIdFromUrn _entityIdFromUrn;

        /// <summary>Initializes a new instance of the <see cref="HeaderEntityPersistenceEngine"/> class.</summary>
        public HeaderEntityPersistenceEngine(
            DatabaseManager databaseManager,
            UpdateInfoFactoryManager updateInfoFactoryManager,
            string mappingStoreIdentifier,
            IEntityPropertiesExtractor entityPropertiesExtractor,
            ICommmandsFromUpdateInfo commmandsFromUpdateInfo,
            IEntityIdFromUrn entityIdFromUrn)
            : base(databaseManager, updateInfoFactoryManager, mappingStoreIdentifier, entityPropertiesExtractor, commmandsFromUpdateInfo)
        {
            this._entityIdFromUrn = entityIdFromUrn;
        }

        /// <summary>Adds the header with its names, sources and parties and sets its new entity id.</summary>
        public override long Add(HeaderEntity entity)
        {
            // The header row goes first, because its returned id keys every text and party below.
            var headerId = base.Add(entity);
            var header = entity.SdmxHeader;
            this.AddTexts(HeaderLocalisedStringDataTableInformations.HeaderId, headerId, "Name", header.Name);
            this.AddTexts(HeaderLocalisedStringDataTableInformations.HeaderId, headerId, "Source", header.Source);
            // A missing sender is skipped, while each receiver gets its own party row.
            if (header.Sender != null)
            {
                this.AddParty(headerId, "Sender", header.Sender);
            }

            foreach (var receiver in header.Receiver)
            {
                this.AddParty(headerId, "Receiver", receiver);
            }

            return headerId;
        }

        /// <summary>Updates the header's values and those of its parties under /sender/... and /receiver/{party key}/...</summary>
        public override void Update(PatchRequest patchRequest, EntityType entityType, string entityId)
        {
            base.Update(patchRequest, entityType, entityId);
            var database = this._databaseManager.GetDatabase(this._mappingStoreIdentifier);
            // Documents whose path names no party get a null key and are skipped here.
            foreach (var party in patchRequest.GroupBy(document => PartyPath(document.Path)).Where(group => group.Key != null))
            {
                // For the keys /sender and /receiver/R1, Split('/') gives "sender" and "receiver"
                // as segment 1.
                var createCommand = new CreateCommand(party.ToList(), database, entityId, party.Key.Split('/')[1], Language);
                var commands = createCommand.ForPartyId()
                    .Concat(createCommand.ForPartyName(SqlStatementType.Update, null))
                    .Concat(createCommand.ForEmail(SqlStatementType.Update, null))
                    .Concat(new[] { "Name", "Department", "Role" }.SelectMany(type => createCommand.ForContactDetails(SqlStatementType.Update, type, null)));
                // Each party's commands run in one call, and the returned id is ignored.
                database.ExecuteCommandsWithReturnId(commands.ToList());
            }
        }

        /// <summary>Creates the insert of the header, with the key of its dataflow.</summary>
        protected override UpdateInfoAction GetInsertAction(HeaderEntity entity)
        {
            // The entity's ParentId holds the dataflow URN and is replaced by its key; a URN with
            // no match throws before anything is inserted.
            return new UpdateInfoAction
            {
                SqlStatementType = SqlStatementType.Insert,
                DataInformationType = DatabaseInformationType.Header,
                PathAndValues =
                {
                    { DataColumnInformation.ParentId, this._entityIdFromUrn.GetEntityId(entity.ParentId) },
                    { nameof(HeaderTemplate.Test), entity.SdmxHeader.Test },
                    { nameof(HeaderTemplate.DataSetAgencyId), entity.SdmxHeader.GetAdditionalAttribtue("DataSetAgency") }
                }
            };
        }

        /// <summary>
        /// "/sender/name" splits into 3 segments and gives "/sender", and "/receiver/R1/name"
        /// splits into 4 and gives "/receiver/R1". "/receiver/R1" has only 3 segments, so it gives
        /// null, as any other path does.
        /// </summary>
        private static string PartyPath(string path)
        {
            var segments = path.Split('/');
            return segments.Length > 2 && segments[1] == "sender" ? "/sender" : segments.Length > 3 && segments[1] == "receiver" ? "/receiver/" + segments[2] : null;
        }

        private void AddParty(long headerId, string type, IParty party)
        {
            // The party row's generated key becomes the owner of its names and contacts.
            var partyId = this.Insert(DatabaseInformationType.HeaderParty, PartyDataTableInformations.Id, party.Id, PartyDataTableInformations.Type, type, PartyDataTableInformations.HeaderId, headerId);
            this.AddTexts(HeaderLocalisedStringDataTableInformations.PartyId, partyId, "Name", party.Name);
            foreach (var contact in party.Contacts)
            {
                // The contact row holds only its party key; its names, departments and roles go to
                // the localised string table.
                var contactId = this.Insert(DatabaseInformationType.Contact, ContactDataTableInfo.PartyId, partyId);
                this.AddTexts(HeaderLocalisedStringDataTableInformations.ContactId, contactId, "Name", contact.Name);
                this.AddTexts(HeaderLocalisedStringDataTableInformations.ContactId, contactId, "Department", contact.Departments);
                this.AddTexts(HeaderLocalisedStringDataTableInformations.ContactId, contactId, "Role", contact.Role);
                var details = new Dictionary<string, IList<string>> { { "Email", contact.Email }, { "Telephone", contact.Telephone }, { "Fax", contact.Fax }, { "Uri", contact.Uri }, { "X400", contact.X400 } };
                // Flattens the five lists so that each value becomes one ContactDetails row with
                // its type; two emails and one fax give three rows.
                foreach (var detail in details.SelectMany(pair => pair.Value.Select(value => new { Type = pair.Key, Value = value })))
                {
                    this.Insert(DatabaseInformationType.ContactDetails, ContactDetailsDataTableInfo.ContactId, contactId, ContactDetailsDataTableInfo.Type, detail.Type, ContactDetailsDataTableInfo.Value, detail.Value);
                }
            }
        }

        private void AddTexts(DataColumnInformation owner, long ownerId, string type, IEnumerable<ITextTypeWrapper> texts)
        {
            foreach (var text in texts)
            {
                // One row per text, keeping the text's own locale.
                this.Insert(DatabaseInformationType.HeaderLocalisedString, owner, ownerId, HeaderLocalisedStringDataTableInformations.Type, type, HeaderLocalisedStringDataTableInformations.Language, text.Locale, HeaderLocalisedStringDataTableInformations.Text, text.Value);
            }
        }

        /// <summary>
        /// The arguments alternate between column and value, and each column is keyed by its model
        /// name; (Id, "P1", Type, "Sender", HeaderId, 7) gives three columns.
        /// </summary>
        private long Insert(DatabaseInformationType table, params object[] columnsAndValues)
        {
            var action = new UpdateInfoAction { SqlStatementType = SqlStatementType.Insert, DataInformationType = table };
            for (var i = 0; i < columnsAndValues.Length; i += 2)
            {
                action.PathAndValues.Add(((DataColumnInformation)columnsAndValues[i]).ModelName, columnsAndValues[i + 1]);
            }

            // Returns the generated key, which callers pass on as the owner of child rows.
            return this.Execute(null, action);
        }
    }
}
