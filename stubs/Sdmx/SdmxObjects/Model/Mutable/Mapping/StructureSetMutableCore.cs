// Stand-in for the outside SDMX object model (Org.Sdmxsource): a structure set under construction.
namespace Org.Sdmxsource.Sdmx.SdmxObjects.Model.Mutable.Mapping
{
    using System.Collections.Generic;
    using Org.Sdmxsource.Sdmx.Api.Constants;
    using Org.Sdmxsource.Sdmx.Api.Model.Objects.Mapping;
    using Org.Sdmxsource.Sdmx.Api.Model.Objects.Reference;
    using Org.Sdmxsource.Sdmx.SdmxObjects.Model.Mutable.Base;
    using Org.Sdmxsource.Sdmx.SdmxObjects.Model.Objects.Mapping;

    public class ComponentMapMutableCore : AnnotableMutableCore
    {
        public string MapConceptRef { get; set; }

        public string MapTargetConceptRef { get; set; }

        public string RepMapRef { get; set; }
    }

    public class StructureMapMutableCore : NameableMutableCore
    {
        public IStructureReference SourceRef { get; set; }

        public IStructureReference TargetRef { get; set; }

        public IList<ComponentMapMutableCore> Components { get; } = new List<ComponentMapMutableCore>();
    }

    public class CodelistMapMutableCore : NameableMutableCore
    {
        public IStructureReference SourceRef { get; set; }

        public IStructureReference TargetRef { get; set; }

        public IList<IItemMap> Items { get; } = new List<IItemMap>();
    }

    public class StructureSetMutableCore : MaintainableMutableCore
    {
        public StructureSetMutableCore()
            : base(SdmxStructureEnumType.StructureSet)
        {
        }

        public IList<StructureMapMutableCore> StructureMapList { get; } = new List<StructureMapMutableCore>();

        public IList<CodelistMapMutableCore> CodelistMapList { get; } = new List<CodelistMapMutableCore>();

        public override IStructureSetObject ImmutableInstance
        {
            get
            {
                return new StructureSetCore(this);
            }
        }
    }
}
