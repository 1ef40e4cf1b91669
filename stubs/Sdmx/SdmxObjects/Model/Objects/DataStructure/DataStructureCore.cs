// Stand-in for the outside SDMX object model (Org.Sdmxsource): a data structure definition.
namespace Org.Sdmxsource.Sdmx.SdmxObjects.Model.Objects.DataStructure
{
    using System.Collections.Generic;
    using System.Linq;
    using Org.Sdmxsource.Sdmx.Api.Exception;
    using Org.Sdmxsource.Sdmx.Api.Model.Objects.DataStructure;
    using Org.Sdmxsource.Sdmx.Api.Model.Objects.Reference;
    using Org.Sdmxsource.Sdmx.SdmxObjects.Model.Mutable.DataStructure;
    using Org.Sdmxsource.Sdmx.SdmxObjects.Model.Objects.Base;

    public class DataStructureCore : MaintainableCore, IDataStructureObject
    {
        public DataStructureCore(DataStructureMutableCore mutable)
            : base(mutable)
        {
            this.Dimensions = mutable.Dimensions.Select(d => (IDimension)new DimensionCore(d, this)).ToList();
            this.Attributes = mutable.Attributes.Select(a => (IAttributeObject)new AttributeCore(a, this)).ToList();
            this.PrimaryMeasure = mutable.PrimaryMeasure != null ? new PrimaryMeasureCore(mutable.PrimaryMeasure, this) : null;
            this.Components = this.Dimensions.Cast<IComponent>().Concat(this.Attributes).ToList();
            if (this.PrimaryMeasure != null)
            {
                this.Components.Add(this.PrimaryMeasure);
            }

            var duplicate = this.Components.GroupBy(c => c.Id).FirstOrDefault(g => g.Count() > 1);
            if (duplicate != null)
            {
                throw new SdmxSemmanticException("Duplicate component " + duplicate.Key + " in " + this.Urn);
            }

            if (this.Dimensions.Count(d => d.TimeDimension) > 1)
            {
                throw new SdmxSemmanticException("More than one time dimension in " + this.Urn);
            }
        }

        public IList<IDimension> Dimensions { get; }

        public IDimension TimeDimension
        {
            get
            {
                return this.Dimensions.FirstOrDefault(d => d.TimeDimension);
            }
        }

        public IList<IAttributeObject> Attributes { get; }

        public IPrimaryMeasure PrimaryMeasure { get; }

        public IList<IComponent> Components { get; }

        public override IList<ICrossReference> CrossReferences
        {
            get
            {
                return this.Components.Select(c => c.ConceptRef)
                    .Concat(this.Components.Where(c => c.HasCodedRepresentation()).Select(c => c.Representation.Representation))
                    .ToList();
            }
        }

        public IComponent GetComponent(string id)
        {
            return this.Components.FirstOrDefault(c => c.Id == id);
        }
    }
}
