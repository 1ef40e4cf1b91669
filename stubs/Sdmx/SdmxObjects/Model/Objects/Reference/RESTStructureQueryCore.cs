// Stand-in for the outside SDMX object model (Org.Sdmxsource): a structure query.
namespace Org.Sdmxsource.Sdmx.SdmxObjects.Model.Objects.Reference
{
    using System;
    using Org.Sdmxsource.Sdmx.Api.Constants;
    using Org.Sdmxsource.Sdmx.Api.Model.Objects.Reference;
    using Org.Sdmxsource.Sdmx.Api.Model.Query;

    public class RESTStructureQueryCore : IRestStructureQuery
    {
        /// <summary>
        /// specificStructureReference is ignored here, while the library's class keeps it as
        /// SpecificStructureReference.
        /// </summary>
        public RESTStructureQueryCore(StructureQueryDetail queryDetail, StructureReferenceDetail referenceDetail, SdmxStructureType specificStructureReference, IStructureReference structureReference, bool returnLatest)
        {
            if (structureReference == null)
            {
                throw new ArgumentNullException(nameof(structureReference));
            }

            this.StructureQueryDetail = queryDetail ?? StructureQueryDetail.GetFromEnum(StructureQueryDetailEnumType.Full);
            this.StructureReferenceDetail = referenceDetail ?? StructureReferenceDetail.GetFromEnum(StructureReferenceDetailEnumType.None);
            this.StructureReference = structureReference;
            this.ReturnLatest = returnLatest;
        }

        public StructureQueryDetail StructureQueryDetail { get; }

        public StructureReferenceDetail StructureReferenceDetail { get; }

        public IStructureReference StructureReference { get; }

        public bool ReturnLatest { get; }
    }
}
