/*
 * Tests how SDMX headers are stored under a dataflow and read back. The first test saves a header
 * with one sender and two receivers, one of them without contacts. It reads the header as a
 * flattened HeaderTemplate and as a HeaderEntity, then patches the sender through template paths
 * and deletes it. The second test writes a header, an NSI web service and a registry into an
 * entity message stream. It imports each type back through a shared id mapping and checks every
 * field survives. Party builds parties whose contacts carry fixed department and role texts, which
 * both tests assert.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Org.Sdmxsource.Sdmx.Api.Model.Objects.Base;
using Org.Sdmxsource.Sdmx.SdmxObjects.Model.Header;
using Org.Sdmxsource.Sdmx.SdmxObjects.Model.Objects.Base;
using Ralralor.Sri.Mapping.Api.Constant;
using Ralralor.Sri.Mapping.Api.Engine.Streaming;
using Ralralor.Sri.Mapping.Api.Extension;
using Ralralor.Sri.Mapping.Api.Model;
using Ralralor.Sri.Mapping.MappingStore.Manager;
using Tests.Store;
using Xunit;

namespace Tests.Mapping
{
    public class HeaderTests : IClassFixture<StoreFixture>
    {
        private const string DataflowUrn = "urn:sdmx:org.sdmx.infomodel.datastructure.Dataflow=TEST:DF_SAMPLE(1.0)";

        private readonly StoreFixture _store;

        private readonly EntityRetrieverManager _retriever;

        private readonly EntityPersistenceManager _persistence;

        public HeaderTests(StoreFixture store)
        {
            this._store = store;
            MappingTestHelper.SaveStructures(store);
            var databaseManager = new DatabaseManager(new ConfigurationStore(store.Settings));
            this._retriever = new EntityRetrieverManager(databaseManager);
            this._persistence = new EntityPersistenceManager(databaseManager);
        }

        [Fact]
        public void HeaderIsAddedReadAsTemplateAndSdmxHeaderPatchedAndDeleted()
        {
            var sid = this._store.StoreId;
            // Header id IREF with the test flag set; the sender and contact come from Party.
            var header = new HeaderImpl("IREF", Party("SENDER", "Sender org", "Ann", "ann@sender.org")) { Test = true };
            header.Name.Add(new TextTypeWrapperImpl("en", "transmission"));
            header.Source.Add(new TextTypeWrapperImpl("en", "source"));
            header.Receiver.Add(Party("RECEIVER", "Receiver org", "Bob", "bob@receiver.org"));
            // The EMPTY receiver has no contacts, which shows how an empty contact list reads
            // back.
            header.Receiver.Add(new PartyCore(new List<ITextTypeWrapper> { new TextTypeWrapperImpl("en", "Empty org") }, "EMPTY", new List<IContact>(), null));
            var id = this._persistence.Add(new HeaderEntity { StoreId = sid, ParentId = DataflowUrn, SdmxHeader = header }).EntityId;

            // Reloads the template on each call so that reads after the patch see stored state,
            // and Single requires exactly one header for the dataflow.
            HeaderTemplate Template() => this._retriever.GetEntities<HeaderTemplate>(sid, DataflowUrn.QueryForThisParentId(), Detail.Full).Single();
            var template = Template();
            Assert.Equal((id, "transmission", "source", true), (template.EntityId, template.TransmissionName, template.Source, template.Test));
            Assert.Equal(("SENDER", "Sender org", "ann@sender.org"), (template.Sender.EntityId, template.Sender.Name, template.Sender.Contact.Single().Email.Single()));
            var receiverContact = template.Receiver[0].Contact.Single();
            // "dept" and "role" are the fixed values that Party gives to every contact.
            Assert.Equal(("RECEIVER", "Bob", "dept", "role"), (template.Receiver[0].EntityId, receiverContact.Name, receiverContact.Department, receiverContact.Role));
            // A party saved without contacts reads back with a single contact whose name is null.
            Assert.Equal(("EMPTY", "Empty org", null), (template.Receiver[1].EntityId, template.Receiver[1].Name, template.Receiver[1].Contact.Single().Name));

            // The same stored header read as a HeaderEntity rebuilds the SDMX header object.
            var byDataflow = this._retriever.GetEntities<HeaderEntity>(sid, DataflowUrn.QueryForThisParentId(), Detail.Full).Single();
            Assert.Equal((id, "SENDER", "bob@receiver.org"), (byDataflow.EntityId, byDataflow.SdmxHeader.Sender.Id, byDataflow.SdmxHeader.Receiver[0].Contacts.Single().Email.Single()));
            Assert.Equal(DataflowUrn, this._retriever.GetEntities<HeaderEntity>(sid, id.QueryForThisEntityId(), Detail.Full).Single().ParentId);
            // The store-wide query expects exactly this header, so no other header may remain in
            // the shared store.
            Assert.Equal(new[] { id }, this._retriever.GetEntities<HeaderEntity>(sid, EntityQuery.Empty, Detail.Full).Select(h => h.EntityId));

            var engine = this._persistence.GetEngine<HeaderEntity>(sid);
            // The operations address template paths for the sender's id, name and contact email,
            // and the update targets the stored header by id as a HeaderTemplate.
            engine.Update(
                new PatchRequest
                {
                    new PatchDocument { Op = "replace", Path = "/sender/id", Value = "NEW_SENDER" },
                    new PatchDocument { Op = "replace", Path = "/sender/name", Value = "New org" },
                    new PatchDocument { Op = "replace", Path = "/sender/contact/email", Value = "new@sender.org" }
                },
                EntityType.HeaderTemplate,
                id);
            template = Template();
            // Only the email was replaced; the contact name Ann survives, and the receivers keep
            // their order.
            Assert.Equal(("NEW_SENDER", "New org", "new@sender.org", "Ann"), (template.Sender.EntityId, template.Sender.Name, template.Sender.Contact[0].Email[0], template.Sender.Contact[0].Name));
            Assert.Equal(new[] { "RECEIVER", "EMPTY" }, template.Receiver.Select(r => r.EntityId));

            // After the delete, no header remains under the dataflow.
            engine.Delete(id, EntityType.HeaderTemplate);
            Assert.Empty(this._retriever.GetEntities<HeaderEntity>(sid, DataflowUrn.QueryForThisParentId(), Detail.Full));
        }

        [Fact]
        public void RegistryWebServiceAndHeaderTemplateAreImportedFromAnEntityMessage()
        {
            var sid = this._store.StoreId;
            // This header has no id and carries an additional attribute, DataSetAgency=AG, whose
            // round trip is checked below.
            var header = new HeaderImpl(null, Party("SENDER", "Sender org", "Ann", "ann@sender.org")) { Test = true };
            header.Name.Add(new TextTypeWrapperImpl("en", "transmission"));
            header.Receiver.Add(Party("RECEIVER", "Receiver org", "Bob", "bob@receiver.org"));
            header.AddAdditionalAttribtue("DataSetAgency", "AG");
            var stream = new MemoryStream();
            // The using block disposes the writer before the stream's bytes are copied for
            // reading.
            using (var writer = new EntityStreamingWriter(stream))
            {
                writer.Write(new IEntity[]
                {
                    new HeaderEntity { EntityId = "1", ParentId = DataflowUrn, SdmxHeader = header },
                    new NsiwsEntity { EntityId = "2", Name = "ws", Url = "http://ws", Technology = "REST", UserName = "wsuser", Proxy = true },
                    new RegistryEntity { EntityId = "3", Name = "registry", Url = "http://registry", Technology = "SOAP", UserName = "reguser", IsPublic = true, Proxy = true, Upgrades = true }
                });
            }

            // Collects, across all three imports, the mapping from each message entity id to the
            // id assigned in the store; mapping.Get then resolves "1", "2" or "3".
            var mapping = new EntityIdMapping();
            // Each call reads a fresh copy of the bytes with a reader set to one entity type, and
            // moves to the message and then to the type's section before Import consumes it.
            T Import<T>(EntityType type, string id) where T : IEntity
            {
                var reader = new EntityStreamingReader(sid, new MemoryStream(stream.ToArray()), type);
                reader.MoveToNextMessage();
                reader.MoveToNextEntityTypeSection();
                this._persistence.GetEngine<T>(sid).Import(reader, null, mapping);
                return this._retriever.GetEntities<T>(sid, mapping.Get(type, id).QueryForThisEntityId(), Detail.Full).Single();
            }

            var registry = Import<RegistryEntity>(EntityType.Registry, "3");
            Assert.Equal(("registry", "http://registry", "SOAP", "reguser", true, true, true), (registry.Name, registry.Url, registry.Technology, registry.UserName, registry.IsPublic, registry.Proxy, registry.Upgrades));
            var nsiws = Import<NsiwsEntity>(EntityType.Nsiws, "2");
            Assert.Equal(("ws", "http://ws", "REST", "wsuser", true), (nsiws.Name, nsiws.Url, nsiws.Technology, nsiws.UserName, nsiws.Proxy));
            var read = Import<HeaderEntity>(EntityType.HeaderTemplate, "1");
            var sender = read.SdmxHeader.Sender;
            var contact = sender.Contacts.Single();
            Assert.Equal(
                (DataflowUrn, "transmission", true, "AG", "SENDER", "Sender org", "Ann", "dept", "role", "ann@sender.org", "RECEIVER"),
                (read.ParentId, read.SdmxHeader.Name.Single().Value, read.SdmxHeader.Test, read.SdmxHeader.GetAdditionalAttribtue("DataSetAgency"), sender.Id, sender.Name.Single().Value,
                    contact.Name.Single().Value, contact.Departments.Single().Value, contact.Role.Single().Value, contact.Email.Single(), read.SdmxHeader.Receiver.Single().Id));
            // Removes the imported header; because both tests share one fixture, this keeps the
            // other test's single-header check valid in either run order.
            this._persistence.GetEngine<HeaderEntity>(sid).Delete(read.EntityId, EntityType.HeaderTemplate);
        }

        /// <summary>
        /// Builds a party with one English-named contact that holds fixed department, role and
        /// telephone values and the given email.
        /// </summary>
        private static PartyCore Party(string id, string name, string contactName, string email)
        {
            var contact = new ContactCore();
            contact.Name.Add(new TextTypeWrapperImpl("en", contactName));
            contact.Departments.Add(new TextTypeWrapperImpl("en", "dept"));
            contact.Role.Add(new TextTypeWrapperImpl("en", "role"));
            contact.Email.Add(email);
            contact.Telephone.Add("+1 555");
            return new PartyCore(new List<ITextTypeWrapper> { new TextTypeWrapperImpl("en", name) }, id, new List<IContact> { contact }, null);
        }
    }
}
