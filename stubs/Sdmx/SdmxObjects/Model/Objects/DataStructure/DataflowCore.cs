// Stand-in for the outside SDMX object model (Org.Sdmxsource): a dataflow.
namespace Org.Sdmxsource.Sdmx.SdmxObjects.Model.Objects.DataStructure
{
    using System.Collections.Generic;
    using Org.Sdmxsource.Sdmx.Api.Constants;
    using Org.Sdmxsource.Sdmx.Api.Exception;
    using Org.Sdmxsource.Sdmx.Api.Model.Objects.DataStructure;
    using Org.Sdmxsource.Sdmx.Api.Model.Objects.Reference;
    using Org.Sdmxsource.Sdmx.SdmxObjects.Model.Mutable.MetadataStructure;
    using Org.Sdmxsource.Sdmx.SdmxObjects.Model.Objects.Base;
    using Org.Sdmxsource.Sdmx.SdmxObjects.Model.Objects.Reference;

    public class DataflowCore : MaintainableCore, IDataflowObject
    {
        public DataflowCore(DataflowMutableCore mutable)
            : base(mutable)
        {
            if (mutable.DataStructureRef != null)
            {
                if (mutable.DataStructureRef.TargetReference.EnumType != SdmxStructureEnumType.Dsd)
                {
                    throw new SdmxSemmanticException("Dataflow " + this.Urn + " must reference a data structure");
                }

                this.DataStructureRef = new CrossReferenceImpl(mutable.DataStructureRef);
            }
            else if (!mutable.Stub)
            {
                throw new SdmxSemmanticException("Dataflow " + this.Urn + " without a data structure");
            }
        }

        public ICrossReference DataStructureRef { get; }

        public override IList<ICrossReference> CrossReferences
        {
            get
            {
                var references = new List<ICrossReference>();
                if (this.DataStructureRef != null)
                {
                    references.Add(this.DataStructureRef);
                }

                return references;
            }
        }
    }
}
