// Stand-in for the outside SDMX object model (Org.Sdmxsource): a dataflow under construction.
namespace Org.Sdmxsource.Sdmx.SdmxObjects.Model.Mutable.MetadataStructure
{
    using Org.Sdmxsource.Sdmx.Api.Constants;
    using Org.Sdmxsource.Sdmx.Api.Model.Objects.DataStructure;
    using Org.Sdmxsource.Sdmx.Api.Model.Objects.Reference;
    using Org.Sdmxsource.Sdmx.SdmxObjects.Model.Mutable.Base;
    using Org.Sdmxsource.Sdmx.SdmxObjects.Model.Objects.DataStructure;

    public class DataflowMutableCore : MaintainableMutableCore
    {
        public DataflowMutableCore()
            : base(SdmxStructureEnumType.Dataflow)
        {
        }

        public DataflowMutableCore(IDataStructureObject dataStructure)
            : this()
        {
            this.AgencyId = dataStructure.AgencyId;
            this.Id = dataStructure.Id;
            this.Version = dataStructure.Version;
            foreach (var name in dataStructure.Names)
            {
                this.Names.Add(name);
            }

            this.DataStructureRef = dataStructure.AsReference;
        }

        public IStructureReference DataStructureRef { get; set; }

        public override IDataflowObject ImmutableInstance
        {
            get
            {
                return new DataflowCore(this);
            }
        }
    }
}
