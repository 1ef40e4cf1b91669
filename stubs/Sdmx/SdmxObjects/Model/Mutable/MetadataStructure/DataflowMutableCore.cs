// Stand-in for the outside SDMX object model (Org.Sdmxsource): a dataflow under construction.
namespace Org.Sdmxsource.Sdmx.SdmxObjects.Model.Mutable.MetadataStructure
{
    using Org.Sdmxsource.Sdmx.Api.Constants;
    using Org.Sdmxsource.Sdmx.Api.Model.Objects.DataStructure;
    using Org.Sdmxsource.Sdmx.Api.Model.Objects.Reference;
    using Org.Sdmxsource.Sdmx.SdmxObjects.Model.Mutable.Base;
    using Org.Sdmxsource.Sdmx.SdmxObjects.Model.Objects.DataStructure;

    /// <summary>A dataflow under construction.</summary>
    public class DataflowMutableCore : MaintainableMutableCore
    {
        /// <summary>Initializes a new instance of the <see cref="DataflowMutableCore"/> class.</summary>
        public DataflowMutableCore()
            : base(SdmxStructureEnumType.Dataflow)
        {
        }

        /// <summary>Initializes a new instance of the <see cref="DataflowMutableCore"/> class with the agency, id, version and names of <paramref name="dataStructure"/>, referencing it.</summary>
        /// <param name="dataStructure">The data structure.</param>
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

        /// <summary>Gets or sets the data structure reference.</summary>
        public IStructureReference DataStructureRef { get; set; }

        /// <inheritdoc />
        public override IDataflowObject ImmutableInstance
        {
            get
            {
                return new DataflowCore(this);
            }
        }
    }
}
