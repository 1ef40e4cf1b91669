// Stand-in for the outside mapping store retrieval library (Ralralor.Sri.MappingStoreRetrieval): reading the structures saved in the mapping store tables.
namespace Ralralor.Sri.MappingStoreRetrieval.Manager
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Org.Sdmxsource.Sdmx.Api.Constants;
    using Org.Sdmxsource.Sdmx.Api.Manager.Retrieval.Mutable;
    using Org.Sdmxsource.Sdmx.Api.Model.Mutable.Base;
    using Org.Sdmxsource.Sdmx.Api.Model.Objects.Reference;
    using Org.Sdmxsource.Sdmx.SdmxObjects.Model.Mutable.Base;
    using Org.Sdmxsource.Sdmx.SdmxObjects.Model.Mutable.CategoryScheme;
    using Org.Sdmxsource.Sdmx.SdmxObjects.Model.Mutable.Codelist;
    using Org.Sdmxsource.Sdmx.SdmxObjects.Model.Mutable.ConceptScheme;
    using Org.Sdmxsource.Sdmx.SdmxObjects.Model.Mutable.DataStructure;
    using Org.Sdmxsource.Sdmx.SdmxObjects.Model.Mutable.Mapping;
    using Org.Sdmxsource.Sdmx.SdmxObjects.Model.Mutable.MetadataStructure;
    using Org.Sdmxsource.Sdmx.SdmxObjects.Model.Objects.Base;
    using Org.Sdmxsource.Sdmx.SdmxObjects.Model.Objects.Mapping;
    using Org.Sdmxsource.Sdmx.Util.Objects.Reference;
    using Ralralor.Sri.MappingStoreRetrieval.Helper;

    public class MappingStoreRetrievalManager : ISdmxMutableObjectRetrievalManager
    {
        private const string NamesSql = "SELECT {0} AS OwnerId, LANGUAGE AS Language, TEXT AS Text FROM LOCALISED_STRING WHERE {0} = @artId AND TYPE = 'Name' ORDER BY LS_ID";

        private const string ItemNamesSql = "SELECT L.ITEM_ID AS OwnerId, L.LANGUAGE AS Language, L.TEXT AS Text FROM LOCALISED_STRING L INNER JOIN {0} T ON T.{1} = L.ITEM_ID WHERE T.{2} = @artId AND L.TYPE = 'Name' ORDER BY L.LS_ID";

        private const string ComponentsSql = "SELECT C.ID AS Id, C.TYPE AS Type, CI.ID AS ItemId, CS.AGENCY AS Agency, CS.ID AS SchemeId, CS.VERSION AS Version, "
            + "CL.AGENCY AS TargetAgency, CL.ID AS TargetId, CL.VERSION AS TargetVersion, CL.ARTEFACT_TYPE AS TargetType FROM COMPONENT C "
            + "LEFT OUTER JOIN ITEM CI ON CI.ITEM_ID = C.CON_ID LEFT OUTER JOIN CONCEPT K ON K.CON_ID = C.CON_ID "
            + "LEFT OUTER JOIN ARTEFACT_VIEW CS ON CS.ART_ID = K.CON_SCH_ID LEFT OUTER JOIN ARTEFACT_VIEW CL ON CL.ART_ID = C.CL_ID "
            + "WHERE C.DSD_ID = @artId ORDER BY C.COMP_ID";

        private const string MapsSql = "SELECT I.ITEM_ID AS OwnerId, I.ID AS Id, S.AGENCY AS Agency, S.ID AS SchemeId, S.VERSION AS Version, S.ARTEFACT_TYPE AS Type, "
            + "T.AGENCY AS TargetAgency, T.ID AS TargetId, T.VERSION AS TargetVersion, T.ARTEFACT_TYPE AS TargetType FROM {0} M "
            + "INNER JOIN ITEM I ON I.ITEM_ID = M.{1} INNER JOIN ARTEFACT_VIEW S ON S.ART_ID = M.{2} INNER JOIN ARTEFACT_VIEW T ON T.ART_ID = M.{3} "
            + "WHERE M.SS_ID = @artId ORDER BY I.ITEM_ID";

        private readonly Database _database;

        public MappingStoreRetrievalManager(RetrievalEngineContainer container)
        {
            this._database = container.Database;
        }

        public MappingStoreRetrievalManager(Database database)
            : this(new RetrievalEngineContainer(database))
        {
        }

        public IMaintainableMutableObject GetMutableMaintainable(IStructureReference query, bool returnLatest, bool returnStub)
        {
            return this.GetMutableMaintainables(query, true, returnStub).FirstOrDefault();
        }

        public ISet<IMaintainableMutableObject> GetMutableMaintainables(IStructureReference query, bool returnLatest, bool returnStub)
        {
            if (query == null)
            {
                throw new ArgumentNullException(nameof(query));
            }

            var type = query.MaintainableStructureType.EnumType;
            var result = new HashSet<IMaintainableMutableObject>();
            if (Create(type) == null)
            {
                return result;
            }

            IEnumerable<ArtefactRow> rows = this._database.Query<ArtefactRow>(ArtefactSql.Select + ArtefactSql.Where, ArtefactSql.Parameters(query, type));
            if (returnLatest)
            {
                rows = rows.GroupBy(r => r.Agency + ":" + r.Id).Select(g => g.First());
            }

            foreach (var row in rows)
            {
                result.Add(this.Read(row, type, returnStub));
            }

            return result;
        }

        private static MaintainableMutableCore Create(SdmxStructureEnumType type)
        {
            switch (type)
            {
                case SdmxStructureEnumType.CodeList:
                    return new CodelistMutableCore();
                case SdmxStructureEnumType.ConceptScheme:
                    return new ConceptSchemeMutableCore();
                case SdmxStructureEnumType.CategoryScheme:
                    return new CategorySchemeMutableCore();
                case SdmxStructureEnumType.Dsd:
                    return new DataStructureMutableCore();
                case SdmxStructureEnumType.Dataflow:
                    return new DataflowMutableCore();
                case SdmxStructureEnumType.StructureSet:
                    return new StructureSetMutableCore();
                default:
                    return null;
            }
        }

        private static IStructureReference Reference(string agency, string id, string version, string type, params string[] itemIds)
        {
            return new StructureReferenceImpl(agency, id, version, (SdmxStructureEnumType)Enum.Parse(typeof(SdmxStructureEnumType), type), itemIds);
        }

        private MaintainableMutableCore Read(ArtefactRow row, SdmxStructureEnumType type, bool stub)
        {
            var maintainable = Create(type);
            maintainable.Id = row.Id;
            maintainable.AgencyId = row.Agency;
            maintainable.Version = row.Version;
            maintainable.FinalStructure = TertiaryBool.ParseBoolean(row.IsFinal);
            maintainable.Stub = stub;
            var param = new { artId = row.ArtId };
            foreach (var name in this._database.Query<TextRow>(string.Format(NamesSql, "ART_ID"), param))
            {
                maintainable.AddName(name.Language, name.Text);
            }

            this.ReadAnnotations(maintainable, row.ArtId);
            var dataflow = maintainable as DataflowMutableCore;
            if (dataflow != null)
            {
                var dsd = this._database.Query<ArtefactRow>("SELECT A.AGENCY AS Agency, A.ID AS Id, A.VERSION AS Version FROM DATAFLOW D INNER JOIN ARTEFACT_VIEW A ON A.ART_ID = D.DSD_ID WHERE D.DF_ID = @artId", param).Single();
                dataflow.DataStructureRef = new StructureReferenceImpl(dsd.Agency, dsd.Id, dsd.Version, SdmxStructureEnumType.Dsd);
            }

            if (stub)
            {
                return maintainable;
            }

            var codelist = maintainable as CodelistMutableCore;
            if (codelist != null)
            {
                this.ReadItems(row.ArtId, type, codelist.Items, id => new CodeMutableCore { Id = id });
            }

            var conceptScheme = maintainable as ConceptSchemeMutableCore;
            if (conceptScheme != null)
            {
                this.ReadItems(row.ArtId, type, conceptScheme.Items, id => new ConceptMutableCore { Id = id });
            }

            var categoryScheme = maintainable as CategorySchemeMutableCore;
            if (categoryScheme != null)
            {
                this.ReadCategories(categoryScheme, row.ArtId);
            }

            var dataStructure = maintainable as DataStructureMutableCore;
            if (dataStructure != null)
            {
                this.ReadComponents(dataStructure, row.ArtId);
            }

            var structureSet = maintainable as StructureSetMutableCore;
            if (structureSet != null)
            {
                this.ReadMaps(structureSet, row.ArtId);
            }

            return maintainable;
        }

        private void ReadAnnotations(MaintainableMutableCore maintainable, long artId)
        {
            var texts = this._database.Query<TextRow>("SELECT T.ANN_ID AS OwnerId, T.LANGUAGE AS Language, T.TEXT AS Text FROM ANNOTATION_TEXT T INNER JOIN ANNOTATION A ON A.ANN_ID = T.ANN_ID WHERE A.ART_ID = @artId", new { artId }).ToLookup(t => t.OwnerId);
            foreach (var row in this._database.Query<AnnotationRow>("SELECT ANN_ID AS OwnerId, ID AS Id, TITLE AS Title, TYPE AS Type, URL AS Url FROM ANNOTATION WHERE ART_ID = @artId ORDER BY ANN_ID", new { artId }))
            {
                var annotation = new AnnotationMutableCore { Id = row.Id, Title = row.Title, Type = row.Type, Uri = row.Url != null ? new Uri(row.Url, UriKind.RelativeOrAbsolute) : null };
                foreach (var text in texts[row.OwnerId])
                {
                    annotation.Text.Add(new TextTypeWrapperImpl(text.Language, text.Text));
                }

                maintainable.AddAnnotation(annotation);
            }
        }

        private void ReadItems<T>(long artId, SdmxStructureEnumType type, IList<T> items, Func<string, T> create)
            where T : NameableMutableCore
        {
            var table = ArtefactSql.ItemTable(type);
            var names = this.ItemNames(artId, table[0], table[1], table[2]);
            foreach (var row in this._database.Query<TextRow>(string.Format("SELECT I.ITEM_ID AS OwnerId, I.ID AS Text FROM ITEM I INNER JOIN {0} T ON T.{1} = I.ITEM_ID WHERE T.{2} = @artId ORDER BY I.ITEM_ID", table[0], table[1], table[2]), new { artId }))
            {
                items.Add(Named(create(row.Text), names[row.OwnerId]));
            }
        }

        private ILookup<long, TextRow> ItemNames(long artId, string table, string key, string scheme)
        {
            return this._database.Query<TextRow>(string.Format(ItemNamesSql, table, key, scheme), new { artId }).ToLookup(n => n.OwnerId);
        }

        private static T Named<T>(T nameable, IEnumerable<TextRow> names)
            where T : NameableMutableCore
        {
            foreach (var name in names)
            {
                nameable.AddName(name.Language, name.Text);
            }

            return nameable;
        }

        private void ReadCategories(CategorySchemeMutableCore categoryScheme, long artId)
        {
            var names = this.ItemNames(artId, "CATEGORY", "CAT_ID", "CAT_SCH_ID");
            var rows = this._database.Query<MapRow>("SELECT C.CAT_ID AS OwnerId, I.ID AS Id, C.PARENT_CAT_ID AS ParentId FROM CATEGORY C INNER JOIN ITEM I ON I.ITEM_ID = C.CAT_ID WHERE C.CAT_SCH_ID = @artId ORDER BY C.CAT_ID", new { artId }).ToList();
            var categories = rows.ToDictionary(r => r.OwnerId, r => Named(new CategoryMutableCore { Id = r.Id }, names[r.OwnerId]));
            foreach (var row in rows)
            {
                (row.ParentId.HasValue ? categories[row.ParentId.Value].Items : categoryScheme.Items).Add(categories[row.OwnerId]);
            }
        }

        private void ReadComponents(DataStructureMutableCore dataStructure, long artId)
        {
            foreach (var row in this._database.Query<MapRow>(ComponentsSql, new { artId }))
            {
                ComponentMutableCore component;
                switch (row.Type)
                {
                    case "DataAttribute":
                        component = new AttributeMutableCore();
                        dataStructure.Attributes.Add((AttributeMutableCore)component);
                        break;
                    case "PrimaryMeasure":
                        component = dataStructure.PrimaryMeasure = new PrimaryMeasureMutableCore();
                        break;
                    default:
                        component = dataStructure.AddDimension(new DimensionMutableCore { TimeDimension = row.Type == "TimeDimension", MeasureDimension = row.Type == "MeasureDimension" });
                        break;
                }

                component.Id = row.Id;
                component.ConceptRef = new StructureReferenceImpl(row.Agency, row.SchemeId, row.Version, SdmxStructureEnumType.Concept, row.ItemId);
                if (row.TargetId != null)
                {
                    component.Representation = new RepresentationMutableCore { Representation = Reference(row.TargetAgency, row.TargetId, row.TargetVersion, row.TargetType) };
                }
            }
        }

        private void ReadMaps(StructureSetMutableCore structureSet, long artId)
        {
            var param = new { artId };
            var names = this.ItemNames(artId, "CODELIST_MAP", "CLM_ID", "SS_ID");
            var codeMaps = this._database.Query<MapRow>("SELECT C.CLM_ID AS OwnerId, C.SOURCE_CODE AS Id, C.TARGET_CODE AS TargetId FROM CODE_MAP C INNER JOIN CODELIST_MAP M ON M.CLM_ID = C.CLM_ID WHERE M.SS_ID = @artId ORDER BY C.CDM_ID", param).ToLookup(c => c.OwnerId);
            foreach (var row in this._database.Query<MapRow>(string.Format(MapsSql, "CODELIST_MAP", "CLM_ID", "SOURCE_CL_ID", "TARGET_CL_ID"), param))
            {
                var map = Named(new CodelistMapMutableCore { Id = row.Id }, names[row.OwnerId]);
                map.SourceRef = Reference(row.Agency, row.SchemeId, row.Version, row.Type);
                map.TargetRef = Reference(row.TargetAgency, row.TargetId, row.TargetVersion, row.TargetType);
                foreach (var codeMap in codeMaps[row.OwnerId])
                {
                    map.Items.Add(new ItemMapCore(codeMap.Id, codeMap.TargetId));
                }

                structureSet.CodelistMapList.Add(map);
            }

            names = this.ItemNames(artId, "STRUCTURE_MAP", "SM_ID", "SS_ID");
            var componentMaps = this._database.Query<MapRow>("SELECT C.SM_ID AS OwnerId, C.SOURCE_COMP AS Id, C.TARGET_COMP AS TargetId, C.REP_MAP_ID AS Type FROM COMPONENT_MAP C INNER JOIN STRUCTURE_MAP M ON M.SM_ID = C.SM_ID WHERE M.SS_ID = @artId ORDER BY C.CM_ID", param).ToLookup(c => c.OwnerId);
            foreach (var row in this._database.Query<MapRow>(string.Format(MapsSql, "STRUCTURE_MAP", "SM_ID", "SOURCE_ID", "TARGET_ID"), param))
            {
                var map = Named(new StructureMapMutableCore { Id = row.Id }, names[row.OwnerId]);
                map.SourceRef = Reference(row.Agency, row.SchemeId, row.Version, row.Type);
                map.TargetRef = Reference(row.TargetAgency, row.TargetId, row.TargetVersion, row.TargetType);
                foreach (var componentMap in componentMaps[row.OwnerId])
                {
                    map.Components.Add(new ComponentMapMutableCore { MapConceptRef = componentMap.Id, MapTargetConceptRef = componentMap.TargetId, RepMapRef = componentMap.Type });
                }

                structureSet.StructureMapList.Add(map);
            }
        }

        private class TextRow
        {
            public long OwnerId { get; set; }

            public string Language { get; set; }

            public string Text { get; set; }
        }

        private class AnnotationRow
        {
            public long OwnerId { get; set; }

            public string Id { get; set; }

            public string Title { get; set; }

            public string Type { get; set; }

            public string Url { get; set; }
        }

        private class MapRow
        {
            public long OwnerId { get; set; }

            public long? ParentId { get; set; }

            public string Id { get; set; }

            public string Type { get; set; }

            public string ItemId { get; set; }

            public string Agency { get; set; }

            public string SchemeId { get; set; }

            public string Version { get; set; }

            public string TargetAgency { get; set; }

            public string TargetId { get; set; }

            public string TargetVersion { get; set; }

            public string TargetType { get; set; }
        }
    }
}
