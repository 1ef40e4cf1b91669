// Stand-in for the outside SDMX object model (Org.Sdmxsource): a structure set under construction.
namespace Org.Sdmxsource.Sdmx.SdmxObjects.Model.Mutable.Mapping
{
    using System.Collections.Generic;
    using Org.Sdmxsource.Sdmx.Api.Constants;
    using Org.Sdmxsource.Sdmx.Api.Model.Objects.Mapping;
    using Org.Sdmxsource.Sdmx.Api.Model.Objects.Reference;
    using Org.Sdmxsource.Sdmx.SdmxObjects.Model.Mutable.Base;
    using Org.Sdmxsource.Sdmx.SdmxObjects.Model.Objects.Mapping;

    /// <summary>A component map under construction.</summary>
    public class ComponentMapMutableCore : AnnotableMutableCore
    {
        /// <summary>Gets or sets the source component id.</summary>
        public string MapConceptRef { get; set; }

        /// <summary>Gets or sets the target component id.</summary>
        public string MapTargetConceptRef { get; set; }

        /// <summary>Gets or sets the id of the codelist map in the same structure set.</summary>
        public string RepMapRef { get; set; }
    }

    /// <summary>A structure map under construction.</summary>
    public class StructureMapMutableCore : NameableMutableCore
    {
        /// <summary>Gets or sets the source structure or dataflow.</summary>
        public IStructureReference SourceRef { get; set; }

        /// <summary>Gets or sets the target structure or dataflow.</summary>
        public IStructureReference TargetRef { get; set; }

        /// <summary>Gets the component maps.</summary>
        public IList<ComponentMapMutableCore> Components { get; } = new List<ComponentMapMutableCore>();
    }

    /// <summary>A codelist map under construction.</summary>
    public class CodelistMapMutableCore : NameableMutableCore
    {
        /// <summary>Gets or sets the source codelist.</summary>
        public IStructureReference SourceRef { get; set; }

        /// <summary>Gets or sets the target codelist.</summary>
        public IStructureReference TargetRef { get; set; }

        /// <summary>Gets the code maps.</summary>
        public IList<IItemMap> Items { get; } = new List<IItemMap>();
    }

    /// <summary>A structure set under construction.</summary>
    public class StructureSetMutableCore : MaintainableMutableCore
    {
        /// <summary>Initializes a new instance of the <see cref="StructureSetMutableCore"/> class.</summary>
        public StructureSetMutableCore()
            : base(SdmxStructureEnumType.StructureSet)
        {
        }

        /// <summary>Gets the structure maps.</summary>
        public IList<StructureMapMutableCore> StructureMapList { get; } = new List<StructureMapMutableCore>();

        /// <summary>Gets the codelist maps.</summary>
        public IList<CodelistMapMutableCore> CodelistMapList { get; } = new List<CodelistMapMutableCore>();

        /// <inheritdoc />
        public override IStructureSetObject ImmutableInstance
        {
            get
            {
                return new StructureSetCore(this);
            }
        }
    }
}
