/*
 * Reads header templates for dataflows from a mapping store database through Dapper and turns them
 * into SDMX header objects. GetEntities runs one SQL query over HEADER joined to DATAFLOW and
 * ARTEFACT, filtered by header id and/or dataflow URN, then runs two more queries per template to
 * fill name, source, sender and receivers. GetHeader takes the first template found for a
 * dataflow, records its id in a static property, and maps it into HeaderImpl, PartyCore and
 * ContactCore objects through ToParty and AddText. The column list for each Detail level is fixed
 * once in the constructor.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;

using Dapper;

using Org.Sdmxsource.Sdmx.Api.Model.Header;
using Org.Sdmxsource.Sdmx.Api.Model.Objects.Base;
using Org.Sdmxsource.Sdmx.Api.Model.Objects.DataStructure;
using Org.Sdmxsource.Sdmx.SdmxObjects.Model.Header;
using Org.Sdmxsource.Sdmx.SdmxObjects.Model.Objects.Base;
using Ralralor.Sdmxsource.Extension.Engine;
using Ralralor.Sri.Mapping.Api.Extension;
using Ralralor.Sri.Mapping.Api.Constant;
using Ralralor.Sri.Mapping.Api.Engine;
using Ralralor.Sri.Mapping.Api.Model;
using Ralralor.Sri.Mapping.MappingStore.Builder;
using Ralralor.Sri.Mapping.MappingStore.Extension;
using Ralralor.Sri.Mapping.MappingStore.Model;
using Ralralor.Sri.MappingStoreRetrieval.Manager;

namespace Ralralor.Sri.Mapping.MappingStore.Engine
{
    public class HeaderRetrieverEngine : IEntityRetrieverEngine<HeaderTemplate>, IHeaderRetrieverEngine
    {
        private const string HeaderAlias = "H";

        /// <summary>
        /// Joins each header to its dataflow and to the artefact row whose ART_ID equals the
        /// dataflow id, so the artefact ID, AGENCY and VERSION columns can be selected and used for
        /// the URN filter.
        /// </summary>
        private const string JoinString = "HEADER H INNER JOIN DATAFLOW DF ON DF.DF_ID = H.DF_ID " +
                                          "INNER JOIN ARTEFACT A ON A.ART_ID = DF.DF_ID ";
        private readonly Database _database;

        /// <summary>
        ///     dictionary that contains the constant 
        /// </summary>
        private readonly IDictionary<Detail, IList<string>> _fieldsToReturn;

        public HeaderRetrieverEngine(
            Database databaseManager)
        {
            _database = databaseManager;
            if (databaseManager == null)
            {
                throw new ArgumentNullException(nameof(databaseManager));
            }

            //Assign reference
            _database = databaseManager;

            // value to be returned
            _fieldsToReturn = new Dictionary<Detail, IList<string>>();
            // The aliases are what Dapper matches to HeaderTemplate members, so renaming an alias
            // or a member breaks that mapping silently; the version and agency columns keep their
            // raw names.
            _fieldsToReturn.Add(Detail.Full, new[] { $"{HeaderAlias}.HEADER_ID as EntityId", $"{HeaderAlias}.TEST as Test", $"{HeaderAlias}.DATASET_AGENCY as DataSetAgencyId", "A.ID as DFID", "A.VERSION1","A.VERSION2","A.VERSION3","A.AGENCY"});
            // GetEntities indexes this dictionary by the requested detail, so a Detail value
            // without an entry here makes it throw KeyNotFoundException.
            _fieldsToReturn.Add(Detail.IdOnly, new[] { $"{HeaderAlias}.HEADER_ID as EntityId" });
        }

        /// <summary>Gets the entity id of the header that <see cref="GetHeader"/> found last.</summary>
        public static long LastHeaderSysId { get; private set; }

        /// <summary>Gets the header template of <paramref name="dataflow"/> as an SDMX header, or null.</summary>
        public IHeader GetHeader(IDataflowObject dataflow)
        {
            // The dataflow URN becomes the parent-id filter, and only the first matching template
            // is used when several headers belong to the same dataflow.
            var template = this.GetEntities(dataflow.Urn.ToString().QueryForThisParentId(), Detail.Full).FirstOrDefault();
            if (template == null)
            {
                return null;
            }

            // Static, so it is shared by every instance and thread; it is only set when a template
            // is found, so a null result leaves the previous id in place.
            LastHeaderSysId = template.GetEntityId();
            var header = new HeaderImpl(null, ToParty(template.Sender)) { Test = template.Test };
            AddText(header.Name, template.TransmissionName);
            AddText(header.Source, template.Source);
            header.AddAdditionalAttribtue("DataSetAgency", template.DataSetAgencyId);
            // Receiver is always a fresh list after PopulateSenderAndReceiver, so this loop is
            // empty rather than failing when the header has no receivers.
            foreach (var receiver in template.Receiver)
            {
                header.Receiver.Add(ToParty(receiver));
            }

            return header;
        }

        /// <summary>
        /// A null party maps to null, so a header with no Sender row gets a null sender.
        /// </summary>
        private static IParty ToParty(Party party)
        {
            if (party == null)
            {
                return null;
            }

            var contacts = new List<IContact>();
            foreach (var contact in party.Contact)
            {
                var sdmxContact = new ContactCore();
                AddText(sdmxContact.Name, contact.Name);
                AddText(sdmxContact.Departments, contact.Department);
                AddText(sdmxContact.Role, contact.Role);
                // Null entries are skipped because PopulateSenderAndReceiver stores a single email
                // that is null when the party has no Email detail.
                foreach (var email in contact.Email.Where(email => email != null))
                {
                    sdmxContact.Email.Add(email);
                }

                contacts.Add(sdmxContact);
            }

            var names = new List<ITextTypeWrapper>();
            AddText(names, party.Name);
            // The party's id comes from PARTY.ID, and the names list stays empty when no localised
            // name was found.
            return new PartyCore(names, party.EntityId, contacts, null);
        }

        /// <summary>
        /// Null or empty text adds nothing, so the SDMX lists hold no blank entries.
        /// </summary>
        private static void AddText(IList<ITextTypeWrapper> texts, string text)
        {
            if (!string.IsNullOrEmpty(text))
            {
                texts.Add(new TextTypeWrapperImpl(null, text));
            }
        }


        /// <summary>
        ///     The get entities.
        /// </summary>
        /// <param name="query">
        ///     The query.
        /// </param>
        /// <param name="detail">
        ///     The detail.
        /// </param>
        /// <returns>
        ///     The <see cref="IEnumerable{HeaderTemplate}" />.
        /// </returns>
        public IEnumerable<HeaderTemplate> GetEntities(IEntityQuery query, Detail detail)
        {
            if (query == null)
            {
                throw new ArgumentNullException(nameof(query));
            }
            var db = _database;
            WhereClauseBuilder builder = new WhereClauseBuilder(db);
            // A builder result may be null when its input sets no condition; such entries are
            // dropped before the SQL is assembled.
            var whereClauseTemplates = new List<WhereClauseParameters>
            {
                builder.Build(query.EntityId.ValueConvert(), "HEADER_ID", HeaderAlias),
                builder.BuildFromUrn(query.ParentId, "ID", "AGENCY", new[] { "VERSION1", "VERSION2", "VERSION3" }, "A"),
            };
            var fieldsToReturn = string.Join(", ", _fieldsToReturn[detail]);
            var whereClauseParameterses = whereClauseTemplates.Where(parameters => parameters != null).ToArray();
            var whereClauses =  whereClauseParameterses.Select(parameters => parameters.WhereClause);
            // For example, with only a URN condition the SQL reads "select H.HEADER_ID as
            // EntityId, ... FROM HEADER H INNER JOIN ... WHERE <urn clause>"; with no condition
            // there is no WHERE and every header is returned.
            var whereClause = whereClauseParameterses.Length != 0 ? "WHERE" : string.Empty;
            var sql = string.Format(CultureInfo.InvariantCulture,"select {0} FROM {1} {2} {3}", fieldsToReturn, JoinString, whereClause, string.Join(" AND ", whereClauses));
            // Parameters from all clauses merge into one case-insensitive dictionary, so two
            // clauses using names that differ only by case make ToDictionary throw.
            var queryParameters = new DynamicParameters(whereClauseParameterses.SelectMany(
                                                        parameters => parameters.Parameters).ToDictionary(
                                                        pair => pair.Key,
                                                        pair => pair.Value,
                                                        StringComparer.OrdinalIgnoreCase));

            // Materialised before the loop, which issues two extra queries for every template
            // returned.
            var retVal = db.Query<HeaderTemplate>(sql, queryParameters).ToList();
            foreach (HeaderTemplate headerTemplate in retVal)
            {
                this.PopulateNameAndSource(headerTemplate, db);
                this.PopulateSenderAndReceiver(headerTemplate, db);
            }

            return retVal;
        }

        private string GetDetailsValue(List<dynamic> partyRows, string type)
        {
            // Takes the first localised string that belongs to the row's own contact and has the
            // given TYPE; rows without a contact never match.
            return GetValueOrNull(partyRows, item => item.CONTACTID != null && item.CONTACTID == item.DETAILCONTACTID && item.DETAILSTYPE == type, item => item.DETAILSVALUE);
        }

        private string GetValueOrNull(List<dynamic> partyRows, Func<dynamic, bool> criteria, Func<dynamic, string> property)
        {
            // Returns the first row in query order that satisfies the criteria, or null when none
            // does.
            dynamic item = partyRows.FirstOrDefault(criteria);
            if (item != null)
            {
                return property(item);
            }

            return null;
        }

        private void PopulateNameAndSource(HeaderTemplate headerTemplate, Database db)
        {
            // The provider-specific parameter name is used both in the SQL text and as the Dapper
            // parameter key, so the two always agree.
            var headerIdParamName = db.BuildParameterName("headerId");
            DynamicParameters nameParameters = new DynamicParameters();
            nameParameters.Add(headerIdParamName, headerTemplate.GetEntityId());
            var headerLocalisedStrings = db.Query("SELECT TEXT,TYPE FROM HEADER_LOCALISED_STRING WHERE HEADER_ID = " + headerIdParamName, nameParameters).ToList();
            // Only the first row of each TYPE is used; other types are ignored and a missing type
            // leaves the property null.
            dynamic sourceRow = headerLocalisedStrings.Find(item => item.TYPE == "Source");
            headerTemplate.Source = sourceRow != null ? sourceRow.TEXT : null;
            dynamic nameRow = headerLocalisedStrings.Find(item => item.TYPE == "Name");
            headerTemplate.TransmissionName = nameRow != null ? nameRow.TEXT : null;
        }

        private void PopulateSenderAndReceiver(HeaderTemplate headerTemplate, Database db)
        {
            var headerId = headerTemplate.GetEntityId();
            var sysIdParamName = db.BuildParameterName("sysId");
            DynamicParameters parameters = new DynamicParameters();
            parameters.Add(sysIdParamName, headerId);

            // Each party row is repeated for every contact, contact detail and localised string
            // joined to it, the last matched by contact or by party, so one party yields many rows
            // until they are grouped by PARTYID below.
            var parties = db.Query(
                                    "SELECT P.PARTY_ID AS PARTYID" +
                                    "\r\n\t,p.ID AS PARTYNAME" +
                                    "\r\n\t,p.TYPE AS PARTYTYPE" +
                                    "\r\n\t,C.CONTACT_ID AS CONTACTID" +
                                    "\r\n\t,CD.TYPE AS CONTACTTYPE" +
                                    "\r\n\t,Cd.VALUE AS CONTACTVALUE" +
                                    "\r\n\t,HLS.PARTY_ID AS DETAILPARTYID" +
                                    "\r\n\t,HLS.CONTACT_ID AS DETAILCONTACTID" +
                                    "\r\n\t,HLS.TYPE AS DETAILSTYPE" +
                                    "\r\n\t,HLS.TEXT AS DETAILSVALUE" +
                                    "\r\nFROM PARTY P" +
                                    "\r\nLEFT OUTER JOIN CONTACT C ON C.PARTY_ID = P.PARTY_ID" +
                                    "\r\nLEFT OUTER JOIN Contact_Detail CD ON CD.CONTACT_ID = C.CONTACT_ID" +
                                    "\r\nLEFT OUTER JOIN HEADER_LOCALISED_STRING HLS ON HLS.CONTACT_ID = C.CONTACT_ID" +
                                    "\r\n\tOR HLS.PARTY_ID = P.PARTY_ID" +
                                    "\r\nWHERE P.HEADER_ID = " + sysIdParamName,
                                    parameters);
            headerTemplate.Receiver = new List<Party>();
            foreach (var partyRows in parties.GroupBy(item => item.PARTYID))
            {
                var allRows = partyRows.ToList();
                // Each party gets exactly one contact built from the first matching rows, even
                // when several CONTACT rows exist, and only the first Email value is kept.
                var email = GetValueOrNull(allRows, item => item.CONTACTTYPE == "Email", item => item.CONTACTVALUE);
                Contact contact = new Contact
                {
                    Name = this.GetDetailsValue(allRows, "Name"),
                    Department = this.GetDetailsValue(allRows, "Department"),
                    Role = this.GetDetailsValue(allRows, "Role"),
                    Email = new List<string> { email }
                };

                var party = new Party
                {
                    EntityId = allRows.First().PARTYNAME,
                    Name = GetValueOrNull(allRows, item => item.DETAILPARTYID == item.PARTYID, item => item.DETAILSVALUE),
                    Contact = new List<Contact> { contact }
                };
                // A party with any Sender row becomes the sender, and a later sender replaces an
                // earlier one; every other party type is treated as a receiver.
                if (allRows.Exists(item => item.PARTYTYPE == "Sender"))
                {
                    headerTemplate.Sender = party;
                }
                else
                {
                    headerTemplate.Receiver.Add(party);
                }
            }
        }
    }
}
