// Stand-in for the outside mapping store retrieval library (Ralralor.Sri.MappingStoreRetrieval): finding data structures by a complex structure query.
namespace Ralralor.Sri.MappingStoreRetrieval.Engine
{
    using System.Collections.Generic;
    using System.Linq;
    using Org.Sdmxsource.Sdmx.Api.Constants;
    using Org.Sdmxsource.Sdmx.Api.Model.Mutable.DataStructure;
    using Org.Sdmxsource.Sdmx.Api.Model.Objects.Reference.Complex;
    using Org.Sdmxsource.Sdmx.Util.Objects.Reference;
    using Ralralor.Sri.MappingStoreRetrieval.Manager;

    public class AuthAdvancedStructureRetriever
    {
        private readonly MappingStoreRetrievalManager _retrievalManager;

        public AuthAdvancedStructureRetriever(Database database)
        {
            this._retrievalManager = new MappingStoreRetrievalManager(database);
        }

        public ISet<IDataStructureMutableObject> GetMutableDataStructureObjects(IComplexStructureReferenceObject query, ComplexStructureQueryDetail detail)
        {
            var version = query.VersionReference;
            var reference = new StructureReferenceImpl(Exact(query.AgencyId), Exact(query.Id), version?.Version, SdmxStructureEnumType.Dsd);
            bool stub = detail.EnumType == ComplexStructureQueryDetailEnumType.Stub || detail.EnumType == ComplexStructureQueryDetailEnumType.CompleteStub;
            var annotation = query.AnnotationReference;
            var found = this._retrievalManager.GetMutableMaintainables(reference, version != null && version.ReturnLatest.IsTrue, false)
                .OfType<IDataStructureMutableObject>()
                .Where(d => IsMatch(query.AgencyId, d.AgencyId) && IsMatch(query.Id, d.Id))
                .Where(d => query.NameReference == null || d.Names.Any(n => IsMatch(query.NameReference, n.Value) && (query.NameReference.Language == null || query.NameReference.Language == n.Locale)))
                .Where(d => annotation == null || d.Annotations.Any(a => IsMatch(annotation.TypeReference, a.Type) && IsMatch(annotation.TitleReference, a.Title)
                    && (annotation.TextReference == null || a.Text.Any(t => annotation.TextReference.IsMatch(t.Value)))));
            return new HashSet<IDataStructureMutableObject>(stub ? found.Select(d => (IDataStructureMutableObject)this._retrievalManager.GetMutableMaintainable(new StructureReferenceImpl(d.AgencyId, d.Id, d.Version, SdmxStructureEnumType.Dsd), false, true)) : found);
        }

        private static string Exact(IComplexTextReference text)
        {
            return text != null && text.Operator.EnumType == TextSearchEnumType.Equal ? text.SearchParameter : null;
        }

        private static bool IsMatch(IComplexTextReference text, string value)
        {
            return text == null || text.IsMatch(value);
        }
    }
}
