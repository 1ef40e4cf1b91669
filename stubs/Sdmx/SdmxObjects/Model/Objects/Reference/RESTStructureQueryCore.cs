// Stand-in for the outside SDMX object model (Org.Sdmxsource): a structure query.
namespace Org.Sdmxsource.Sdmx.SdmxObjects.Model.Objects.Reference
{
    using System;
    using Org.Sdmxsource.Sdmx.Api.Constants;
    using Org.Sdmxsource.Sdmx.Api.Model.Objects.Reference;
    using Org.Sdmxsource.Sdmx.Api.Model.Query;

    /// <summary>A query for structures and those they reference.</summary>
    public class RESTStructureQueryCore : IRestStructureQuery
    {
        /// <summary>Initializes a new instance of the <see cref="RESTStructureQueryCore"/> class.</summary>
        /// <param name="queryDetail">How much of each structure to return.</param>
        /// <param name="referenceDetail">Which referenced structures to return.</param>
        /// <param name="specificStructureReference">The kind for a specific reference detail, or null.</param>
        /// <param name="structureReference">The queried structures.</param>
        /// <param name="returnLatest">True for the latest versions only.</param>
        public RESTStructureQueryCore(StructureQueryDetail queryDetail, StructureReferenceDetail referenceDetail, SdmxStructureType specificStructureReference, IStructureReference structureReference, bool returnLatest)
        {
            if (structureReference == null)
            {
                throw new ArgumentNullException(nameof(structureReference));
            }

            this.StructureQueryDetail = queryDetail ?? StructureQueryDetail.GetFromEnum(StructureQueryDetailEnumType.Full);
            this.StructureReferenceDetail = referenceDetail ?? StructureReferenceDetail.GetFromEnum(StructureReferenceDetailEnumType.None);
            this.SpecificStructureReference = specificStructureReference;
            this.StructureReference = structureReference;
            this.ReturnLatest = returnLatest;
        }

        /// <inheritdoc />
        public StructureQueryDetail StructureQueryDetail { get; }

        /// <inheritdoc />
        public StructureReferenceDetail StructureReferenceDetail { get; }

        /// <inheritdoc />
        public SdmxStructureType SpecificStructureReference { get; }

        /// <inheritdoc />
        public IStructureReference StructureReference { get; }

        /// <inheritdoc />
        public bool ReturnLatest { get; }
    }
}
