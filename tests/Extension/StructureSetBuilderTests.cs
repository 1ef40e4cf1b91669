/*
 * Tests how a chain of structure maps is found across structure sets and merged into a single map.
 * Two sets are built in memory: the first maps the sample dataflow to DF_MID, and the second maps
 * DF_MID to a new dataflow's data structure. The path builder must order the sets and skip a
 * dead-end map that each set also holds. The merge builder then composes components and codes,
 * resolving structures through a small in-memory retrieval manager. The test also covers a null
 * component map and a direction for which no path exists.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Org.Sdmxsource.Sdmx.Api.Constants;
using Org.Sdmxsource.Sdmx.Api.Exception;
using Org.Sdmxsource.Sdmx.Api.Manager.Retrieval;
using Org.Sdmxsource.Sdmx.Api.Model.Objects;
using Org.Sdmxsource.Sdmx.Api.Model.Objects.DataStructure;
using Org.Sdmxsource.Sdmx.Api.Model.Objects.Mapping;
using Org.Sdmxsource.Sdmx.Api.Model.Objects.Reference;
using Org.Sdmxsource.Sdmx.Api.Model.Query;
using Org.Sdmxsource.Sdmx.SdmxObjects.Model.Mutable.Mapping;
using Org.Sdmxsource.Sdmx.SdmxObjects.Model.Mutable.MetadataStructure;
using Org.Sdmxsource.Sdmx.SdmxObjects.Model.Objects.Mapping;
using Org.Sdmxsource.Sdmx.Structureparser.Manager.Parsing;
using Org.Sdmxsource.Sdmx.Util.Extension;
using Org.Sdmxsource.Sdmx.Util.Objects.Reference;
using Ralralor.Sdmxsource.Extension.Builder;
using Ralralor.Sdmxsource.Extension.Extension;
using Xunit;

namespace Tests.Extension
{
    public class StructureSetBuilderTests
    {
        /// <summary>
        /// Parsed once for the class. The test needs this file to hold exactly one dataflow, which
        /// serves as the source, and Retrieval looks up structures from it.
        /// </summary>
        private static readonly ISdmxObjects Sample = new FileInfo(Path.Combine(AppContext.BaseDirectory, "Data", "Sdmx", "sample-structures.xml"))
            .GetSdmxObjects(new StructureParsingManager());

        [Fact]
        public void PathAcrossTwoStructureSetsMergesIntoOneMapWithComposedCodes()
        {
            var source = Sample.GetAllMaintainables().OfType<IDataflowObject>().Single();
            var target = new DataflowMutableCore { AgencyId = "TEST", Id = "DF_NEW", Version = "2.0", DataStructureRef = Ref(SdmxStructureEnumType.Dsd, "DSD_NEW") }.ImmutableInstance;
            var middle = Ref(SdmxStructureEnumType.Dataflow, "DF_MID");

            // the first set also holds a dead end, the second reaches the target through its data structure
            var first = Set("SS_1", source.AsReference, middle, "FREQ", "FREQ_MID", "CL_FREQ", "CL_FREQ2", "A", "Y", "M", "M");
            var second = Set("SS_2", middle, target.DataStructureRef, "FREQ_MID", "FREQ_NEW", "CL_FREQ2", "CL_FREQ3", "Y", "YY");
            // The sets are passed in reverse order; the path assertion shows that the builder
            // orders them by following the map references.
            var sets = new[] { second, first };

            var path = new StructureMapPathBuilder().BuildStructureMapPathCrossSet(sets, source, target);
            Assert.Equal(new[] { "SS_1", "SS_2" }, path.Select(map => map.MaintainableParent.Id));

            // The merge composes both maps: FREQ→FREQ_MID→FREQ_NEW for the component and A→Y→YY
            // for the code. M has no item in SS_2, yet the assertions expect it to stay M.
            var merged = new StructureSetMergeBuilder().Build(path, new Retrieval(Sample)).StructureMapList.Single();
            Assert.True(source.IsStructureOrUsageMatch(merged.SourceRef));
            Assert.True(target.IsStructureOrUsageMatch(merged.TargetRef));
            var freq = merged.Components.Single();
            Assert.Equal("FREQ", freq.MapConceptRef);
            Assert.Equal("FREQ_NEW", freq.MapTargetConceptRef);
            var codes = freq.GetCodelistMap();
            // The merged codelist map targets the codelist of the last set in the path.
            Assert.Equal("CL_FREQ3", codes.TargetRef.MaintainableId);
            Assert.Equal("YY", codes.Items.Single(i => i.SourceId == "A").TargetId);
            Assert.Equal("M", codes.Items.Single(i => i.SourceId == "M").TargetId);

            // a component without a component map has no codelist map
            Assert.Null(((IComponentMapObject)null).GetCodelistMap());
            // No map leads from the new dataflow back to the sample one, so the reversed search
            // raises SdmxNoResultsException.
            Assert.Throws<SdmxNoResultsException>(() => new StructureMapPathBuilder().BuildStructureMapPathCrossSet(sets, target, source));
        }

        private static IStructureReference Ref(SdmxStructureEnumType type, string id)
        {
            return new StructureReferenceImpl("TEST", id, "1.0", type);
        }

        /// <summary>
        /// Codes must come in source/target pairs, because the loop reads codes[i + 1]. The
        /// component map refers to the codelist map by its id "CLM". Every set also gets
        /// SM_DEAD_END to DF_OTHER, which the path search has to pass over.
        /// </summary>
        private static IStructureSetObject Set(string id, IStructureReference from, IStructureReference to, string component, string targetComponent, string codelist, string targetCodelist, params string[] codes)
        {
            var set = new StructureSetMutableCore { AgencyId = "TEST", Id = id, Version = "1.0" };
            var codelistMap = new CodelistMapMutableCore { Id = "CLM", SourceRef = Ref(SdmxStructureEnumType.CodeList, codelist), TargetRef = Ref(SdmxStructureEnumType.CodeList, targetCodelist) };
            for (int i = 0; i < codes.Length; i += 2)
            {
                codelistMap.Items.Add(new ItemMapCore(codes[i], codes[i + 1]));
            }

            var structureMap = new StructureMapMutableCore { Id = "SM", SourceRef = from, TargetRef = to };
            structureMap.Components.Add(new ComponentMapMutableCore { MapConceptRef = component, MapTargetConceptRef = targetComponent, RepMapRef = "CLM" });
            set.CodelistMapList.Add(codelistMap);
            set.StructureMapList.Add(structureMap);
            set.StructureMapList.Add(new StructureMapMutableCore { Id = "SM_DEAD_END", SourceRef = from, TargetRef = Ref(SdmxStructureEnumType.Dataflow, "DF_OTHER") });
            return set.ImmutableInstance;
        }

        /// <summary>
        /// A minimal retrieval manager over fixed objects. A lookup matches agency, id and version
        /// exactly and ignores the stub and latest flags; the set and query lookups throw
        /// NotSupportedException.
        /// </summary>
        private sealed class Retrieval : ISdmxObjectRetrievalManager
        {
            private readonly ISdmxObjects _objects;

            public Retrieval(ISdmxObjects objects)
            {
                this._objects = objects;
            }

            public T GetMaintainableObject<T>(IMaintainableRefObject reference)
                where T : class, IMaintainableObject
            {
                return this._objects.GetAllMaintainables().OfType<T>().FirstOrDefault(m => m.AgencyId == reference.AgencyId && m.Id == reference.MaintainableId && m.Version == reference.Version);
            }

            public T GetMaintainableObject<T>(IMaintainableRefObject reference, bool returnStub, bool returnLatest)
                where T : class, IMaintainableObject
            {
                return this.GetMaintainableObject<T>(reference);
            }

            public ISet<T> GetMaintainableObjects<T>()
                where T : class, IMaintainableObject
            {
                throw new NotSupportedException();
            }

            public ISdmxObjects GetMaintainables(IRestStructureQuery query)
            {
                throw new NotSupportedException();
            }
        }
    }
}
