// Stand-in for the outside SDMX object model (Org.Sdmxsource): a data structure under construction.
namespace Org.Sdmxsource.Sdmx.SdmxObjects.Model.Mutable.DataStructure
{
    using System.Collections.Generic;
    using Org.Sdmxsource.Sdmx.Api.Constants;
    using Org.Sdmxsource.Sdmx.Api.Model.Mutable.DataStructure;
    using Org.Sdmxsource.Sdmx.Api.Model.Objects.DataStructure;
    using Org.Sdmxsource.Sdmx.Api.Model.Objects.Reference;
    using Org.Sdmxsource.Sdmx.SdmxObjects.Model.Mutable.Base;
    using Org.Sdmxsource.Sdmx.SdmxObjects.Model.Objects.DataStructure;

    public class DataStructureMutableCore : MaintainableMutableCore, IDataStructureMutableObject
    {
        public DataStructureMutableCore()
            : base(SdmxStructureEnumType.Dsd)
        {
        }

        public IList<DimensionMutableCore> Dimensions { get; } = new List<DimensionMutableCore>();

        public IList<AttributeMutableCore> Attributes { get; } = new List<AttributeMutableCore>();

        public PrimaryMeasureMutableCore PrimaryMeasure { get; set; }

        public override IDataStructureObject ImmutableInstance
        {
            get
            {
                return new DataStructureCore(this);
            }
        }

        public DimensionMutableCore AddDimension(IStructureReference conceptRef, IStructureReference codelistRef)
        {
            return this.AddDimension(new DimensionMutableCore { ConceptRef = conceptRef, Representation = Coded(codelistRef) });
        }

        public DimensionMutableCore AddDimension(DimensionMutableCore dimension)
        {
            this.Dimensions.Add(dimension);
            return dimension;
        }

        public AttributeMutableCore AddAttribute(IStructureReference conceptRef, IStructureReference codelistRef)
        {
            var attribute = new AttributeMutableCore { ConceptRef = conceptRef, Representation = Coded(codelistRef) };
            this.Attributes.Add(attribute);
            return attribute;
        }

        public PrimaryMeasureMutableCore AddPrimaryMeasure(IStructureReference conceptRef)
        {
            this.PrimaryMeasure = new PrimaryMeasureMutableCore { ConceptRef = conceptRef };
            return this.PrimaryMeasure;
        }

        private static RepresentationMutableCore Coded(IStructureReference codelistRef)
        {
            return codelistRef == null ? null : new RepresentationMutableCore { Representation = codelistRef };
        }
    }
}
