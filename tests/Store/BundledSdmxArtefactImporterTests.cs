/*
 * Checks that saving the bundled SDMX structures into a fresh store imports them once and is
 * repeatable. A second Save on the same settings still succeeds but reports no messages.
 * Afterwards the CL_UPDATE_STATUS codelist exists as a single artefact row and holds its four
 * codes.
 */
using System.Linq;
using Org.Sdmxsource.Sdmx.Structureparser.Manager.Parsing;
using Ralralor.Sri.Mapping.Api.Constant;
using Ralralor.Sri.Mapping.MappingStore.Engine;
using Xunit;

namespace Tests.Store
{
    public class BundledSdmxArtefactImporterTests : IClassFixture<StoreFixture>
    {
        // The query with which TranscodingRuleEntityPersistenceEngine finds the codes of CL_UPDATE_STATUS.
        private const string UpdateStatusQuery = @"select I.ID, I.ITEM_ID
from ITEM I
inner join DSD_CODE DC on I.ITEM_ID = DC.LCD_ID
inner join ARTEFACT A on DC.CL_ID = A.ART_ID
where A.ID = 'CL_UPDATE_STATUS' and A.AGENCY = 'MA' and A.VERSION1 =1 and A.VERSION2=0";

        private readonly StoreFixture _store;

        public BundledSdmxArtefactImporterTests(StoreFixture store)
        {
            this._store = store;
        }

        [Fact]
        public void SaveImportsTheBundledStructuresOnce()
        {
            var importer = new BundledSdmxArtefactImporter(new BundledSdmxArtefactsParser(new StructureParsingManager()));

            var first = importer.Save(this._store.Settings);
            // The second Save runs against what the first one wrote, so its empty message list
            // shows that nothing was imported again.
            var second = importer.Save(this._store.Settings);

            Assert.Equal(StatusType.Success, first.Status);
            Assert.Contains(first.Messages, m => m.Contains("MA:CL_UPDATE_STATUS(1.0)"));
            Assert.Equal(StatusType.Success, second.Status);
            Assert.Empty(second.Messages);
            Assert.Equal(1, this._store.Database.Query<int>("SELECT COUNT(*) FROM ARTEFACT WHERE ID = 'CL_UPDATE_STATUS'").Single());
            // Sorted so the comparison with the expected codes does not depend on the row order
            // the query returns.
            var codes = this._store.Database.Query<string>(UpdateStatusQuery).OrderBy(c => c);
            Assert.Equal(new[] { "Append", "Delete", "Information", "Replace" }, codes);
        }
    }
}
