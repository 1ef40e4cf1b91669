// Stand-in for the outside SDMX object model (Org.Sdmxsource): reading immutable structures through a mutable retrieval manager.
namespace Org.Sdmxsource.Sdmx.StructureRetrieval.Manager
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Org.Sdmxsource.Sdmx.Api.Constants;
    using Org.Sdmxsource.Sdmx.Api.Exception;
    using Org.Sdmxsource.Sdmx.Api.Manager.Retrieval;
    using Org.Sdmxsource.Sdmx.Api.Manager.Retrieval.Mutable;
    using Org.Sdmxsource.Sdmx.Api.Model.Objects;
    using Org.Sdmxsource.Sdmx.Api.Model.Objects.Base;
    using Org.Sdmxsource.Sdmx.Api.Model.Objects.CategoryScheme;
    using Org.Sdmxsource.Sdmx.Api.Model.Objects.Codelist;
    using Org.Sdmxsource.Sdmx.Api.Model.Objects.ConceptScheme;
    using Org.Sdmxsource.Sdmx.Api.Model.Objects.DataStructure;
    using Org.Sdmxsource.Sdmx.Api.Model.Objects.Mapping;
    using Org.Sdmxsource.Sdmx.Api.Model.Objects.MetadataStructure;
    using Org.Sdmxsource.Sdmx.Api.Model.Objects.Reference;
    using Org.Sdmxsource.Sdmx.Api.Model.Objects.Registry;
    using Org.Sdmxsource.Sdmx.Api.Model.Query;
    using Org.Sdmxsource.Sdmx.Util.Objects.Container;
    using Org.Sdmxsource.Sdmx.Util.Objects.Reference;

    public class MutableWrapperSdmxObjectRetrievalManager : ISdmxObjectRetrievalManager
    {
        /// <summary>
        /// Only these types can be requested; any other maintainable type, such as a provision
        /// agreement, throws NotSupportedException, while the library's manager looks up the
        /// structure kind of any maintainable type.
        /// </summary>
        private static readonly Dictionary<Type, SdmxStructureEnumType> StructureTypes = new Dictionary<Type, SdmxStructureEnumType>
        {
            { typeof(IAgencyScheme), SdmxStructureEnumType.AgencyScheme },
            { typeof(IDataProviderScheme), SdmxStructureEnumType.DataProviderScheme },
            { typeof(IDataConsumerScheme), SdmxStructureEnumType.DataConsumerScheme },
            { typeof(IOrganisationUnitSchemeObject), SdmxStructureEnumType.OrganisationUnitScheme },
            { typeof(ICodelistObject), SdmxStructureEnumType.CodeList },
            { typeof(IHierarchicalCodelistObject), SdmxStructureEnumType.HierarchicalCodelist },
            { typeof(IConceptSchemeObject), SdmxStructureEnumType.ConceptScheme },
            { typeof(ICategorySchemeObject), SdmxStructureEnumType.CategoryScheme },
            { typeof(IDataStructureObject), SdmxStructureEnumType.Dsd },
            { typeof(IDataflowObject), SdmxStructureEnumType.Dataflow },
            { typeof(IMetadataStructureDefinitionObject), SdmxStructureEnumType.Msd },
            { typeof(IMetadataFlow), SdmxStructureEnumType.MetadataFlow },
            { typeof(ICategorisationObject), SdmxStructureEnumType.Categorisation },
            { typeof(IContentConstraintObject), SdmxStructureEnumType.ContentConstraint },
            { typeof(IStructureSetObject), SdmxStructureEnumType.StructureSet }
        };

        private readonly ISdmxMutableObjectRetrievalManager _mutableRetrievalManager;

        private readonly ISdmxObjectRetrievalManager _fallbackRetrievalManager;

        public MutableWrapperSdmxObjectRetrievalManager(ISdmxMutableObjectRetrievalManager mutableRetrievalManager, ISdmxObjectRetrievalManager fallbackRetrievalManager = null)
        {
            if (mutableRetrievalManager == null)
            {
                throw new ArgumentNullException(nameof(mutableRetrievalManager));
            }

            this._mutableRetrievalManager = mutableRetrievalManager;
            this._fallbackRetrievalManager = fallbackRetrievalManager;
        }

        public T GetMaintainableObject<T>(IMaintainableRefObject maintainableReference)
            where T : class, IMaintainableObject
        {
            return this.GetMaintainableObject<T>(maintainableReference, false, string.IsNullOrEmpty(maintainableReference?.Version));
        }

        public T GetMaintainableObject<T>(IMaintainableRefObject maintainableReference, bool returnStub, bool returnLatest)
            where T : class, IMaintainableObject
        {
            if (maintainableReference == null)
            {
                throw new ArgumentNullException(nameof(maintainableReference));
            }

            var query = new StructureReferenceImpl(maintainableReference.AgencyId, maintainableReference.MaintainableId, maintainableReference.Version, GetStructureType<T>());
            var found = this._mutableRetrievalManager.GetMutableMaintainable(query, returnLatest, returnStub)?.ImmutableInstance as T;
            return found ?? this._fallbackRetrievalManager?.GetMaintainableObject<T>(maintainableReference, returnStub, returnLatest);
        }

        public ISet<T> GetMaintainableObjects<T>()
            where T : class, IMaintainableObject
        {
            var query = new StructureReferenceImpl(null, null, null, GetStructureType<T>());
            return new HashSet<T>(this._mutableRetrievalManager.GetMutableMaintainables(query, false, false).Select(m => m.ImmutableInstance).OfType<T>());
        }

        public ISdmxObjects GetMaintainables(IRestStructureQuery query)
        {
            if (query == null)
            {
                throw new ArgumentNullException(nameof(query));
            }

            int maxDepth;
            switch (query.StructureReferenceDetail.EnumType)
            {
                case StructureReferenceDetailEnumType.Null:
                case StructureReferenceDetailEnumType.None:
                    maxDepth = 0;
                    break;
                case StructureReferenceDetailEnumType.Children:
                    maxDepth = 1;
                    break;
                case StructureReferenceDetailEnumType.Descendants:
                    maxDepth = int.MaxValue;
                    break;
                default:
                    throw new NotSupportedException("Reference detail " + query.StructureReferenceDetail.EnumType + " is not supported");
            }

            // references are followed on the full structures; stubs are read again at the end
            var found = new Dictionary<Uri, IMaintainableObject>();
            var depths = new Dictionary<Uri, int>();
            var pending = new Queue<IMaintainableObject>();
            foreach (var mutable in this._mutableRetrievalManager.GetMutableMaintainables(query.StructureReference, query.ReturnLatest, false))
            {
                var maintainable = mutable.ImmutableInstance;
                found[maintainable.Urn] = maintainable;
                depths[maintainable.Urn] = 0;
                pending.Enqueue(maintainable);
            }

            while (pending.Count > 0)
            {
                var current = pending.Dequeue();
                var depth = depths[current.Urn];
                if (depth >= maxDepth)
                {
                    continue;
                }

                foreach (var reference in current.CrossReferences)
                {
                    var maintainableRef = new StructureReferenceImpl(reference.AgencyId, reference.MaintainableId, reference.Version, reference.MaintainableStructureType.EnumType);
                    if (depths.ContainsKey(maintainableRef.TargetUrn))
                    {
                        continue;
                    }

                    var referenced = this._mutableRetrievalManager.GetMutableMaintainable(maintainableRef, false, false)?.ImmutableInstance;
                    if (referenced == null)
                    {
                        throw new SdmxNoResultsException("Referenced structure not found: " + maintainableRef.TargetUrn);
                    }

                    found[referenced.Urn] = referenced;
                    depths[referenced.Urn] = depth + 1;
                    pending.Enqueue(referenced);
                }
            }

            var result = new SdmxObjectsImpl();
            var detail = query.StructureQueryDetail.EnumType;
            foreach (var entry in found)
            {
                bool stub = detail == StructureQueryDetailEnumType.AllStubs || (detail == StructureQueryDetailEnumType.ReferencedStubs && depths[entry.Key] > 0);
                var maintainable = stub ? this._mutableRetrievalManager.GetMutableMaintainable(entry.Value.AsReference, false, true)?.ImmutableInstance : entry.Value;
                result.AddIdentifiable(maintainable ?? entry.Value);
            }

            return result;
        }

        private static SdmxStructureEnumType GetStructureType<T>()
        {
            SdmxStructureEnumType structureType;
            if (!StructureTypes.TryGetValue(typeof(T), out structureType))
            {
                throw new NotSupportedException("Unsupported maintainable type " + typeof(T).Name);
            }

            return structureType;
        }
    }
}
