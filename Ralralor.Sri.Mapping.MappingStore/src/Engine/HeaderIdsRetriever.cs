/*
 * Looks up database ids for one header's party, contact, contact detail and localised strings,
 * chaining queries so that contact lookups build on the party id. The party and contact ids are
 * cached in fields after the first lookup, so later calls reuse them whatever document is passed.
 * Each query keeps only its first row and throws if there is none.
 */
using System.Globalization;
using System.Linq;
using Dapper;
using Ralralor.Sri.Mapping.Api.Model;
using Ralralor.Sri.Mapping.MappingStore.Extension;

namespace Ralralor.Sri.Mapping.MappingStore.Engine
{
    internal class HeaderIdsRetriever
    {
        private readonly Ralralor.Sri.MappingStoreRetrieval.Manager.Database _database;

        private readonly string _entityId;

        private readonly string _typeOfParty;

        /// <summary>
        /// Cached after the first GetContactId call.
        /// </summary>
        private string _contactId;

        /// <summary>
        /// Cached after the first GetPartyId call.
        /// </summary>
        private string _partyId;

        public HeaderIdsRetriever(Ralralor.Sri.MappingStoreRetrieval.Manager.Database database, string entityId, string typeOfParty)
        {
            _database = database;
            _entityId = entityId;
            _typeOfParty = typeOfParty;
        }

        public string GetPartyId(PatchDocument relevantDocument)
        {
            // For "receiver", the third path segment is used: "/a/123/b" splits to "", "a", "123",
            // so the id is "123". Otherwise the entity's Sender party is queried.
            return string.IsNullOrWhiteSpace(_partyId) ? _partyId = _typeOfParty == "receiver" ? relevantDocument.Path.Split('/')[2] : _database.Query("SELECT PARTY_ID FROM PARTY WHERE HEADER_ID = " + ToSqlNumber(_entityId) + " AND TYPE = 'Sender'").First().PARTY_ID.ToString() : _partyId;
        }

        public string GetContactDetailId(PatchDocument relevantDocument)
        {
            return _database.Query("SELECT CD_ID FROM CONTACT_DETAIL WHERE CONTACT_ID = " + ToSqlNumber(GetContactId(relevantDocument))).First().CD_ID.ToString();
        }

        public string GetContactId(PatchDocument relevantDocument)
        {
            return string.IsNullOrWhiteSpace(_contactId) ? _contactId = _database.Query("SELECT CONTACT_ID FROM CONTACT WHERE PARTY_ID = " + ToSqlNumber(GetPartyId(relevantDocument))).First().CONTACT_ID.ToString() : _contactId;
        }

        public string GetHeaderLocalisedStringId(PatchDocument relevantDocument)
        {
            return _database.Query("SELECT HLS_ID FROM HEADER_LOCALISED_STRING WHERE PARTY_ID = " + ToSqlNumber(GetPartyId(relevantDocument))).First().HLS_ID.ToString();
        }

        public string GetHeaderLocalisedStringIdForType(PatchDocument relevantDocument, string type)
        {
            // Doubled quotes keep the type inside one SQL literal. A null type becomes ''.
            return _database.Query("SELECT HLS_ID FROM HEADER_LOCALISED_STRING WHERE CONTACT_ID = " + ToSqlNumber(GetContactId(relevantDocument)) + " AND TYPE = '" + type?.Replace("'", "''") + "'").First().HLS_ID.ToString();
        }

        private static string ToSqlNumber(string value)
        {
            // Non-integer text throws. Parsing then reprinting normalises the value, so " 042"
            // becomes "42".
            return long.Parse(value, NumberStyles.Integer, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
        }
    }
}
