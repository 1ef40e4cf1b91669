// Stand-in for the outside SDMX object model (Org.Sdmxsource): a structure set with its maps.
namespace Org.Sdmxsource.Sdmx.SdmxObjects.Model.Objects.Mapping
{
    using System.Collections.Generic;
    using System.Linq;
    using Org.Sdmxsource.Sdmx.Api.Constants;
    using Org.Sdmxsource.Sdmx.Api.Exception;
    using Org.Sdmxsource.Sdmx.Api.Model.Objects;
    using Org.Sdmxsource.Sdmx.Api.Model.Objects.Mapping;
    using Org.Sdmxsource.Sdmx.Api.Model.Objects.Reference;
    using Org.Sdmxsource.Sdmx.SdmxObjects.Model.Mutable.Mapping;
    using Org.Sdmxsource.Sdmx.SdmxObjects.Model.Objects.Base;
    using Org.Sdmxsource.Sdmx.SdmxObjects.Model.Objects.Reference;

    public class ItemMapCore : IItemMap
    {
        public ItemMapCore(string sourceId, string targetId)
        {
            if (string.IsNullOrWhiteSpace(sourceId) || string.IsNullOrWhiteSpace(targetId))
            {
                throw new SdmxSemmanticException("A code map needs a source and a target");
            }

            this.SourceId = sourceId;
            this.TargetId = targetId;
        }

        public string SourceId { get; }

        public string TargetId { get; }
    }

    public class ComponentMapCore : AnnotableCore, IComponentMapObject
    {
        public ComponentMapCore(ComponentMapMutableCore mutable, IStructureMapObject structureMap)
            : base(mutable)
        {
            if (string.IsNullOrWhiteSpace(mutable.MapConceptRef) || string.IsNullOrWhiteSpace(mutable.MapTargetConceptRef))
            {
                throw new SdmxSemmanticException("A component map needs a source and a target in " + structureMap.Urn);
            }

            this.MapConceptRef = mutable.MapConceptRef;
            this.MapTargetConceptRef = mutable.MapTargetConceptRef;
            this.RepMapRef = mutable.RepMapRef;
            this.StructureMap = structureMap;
        }

        public string MapConceptRef { get; }

        public string MapTargetConceptRef { get; }

        public string RepMapRef { get; }

        public IStructureMapObject StructureMap { get; }
    }

    public class StructureMapCore : NameableCore, IStructureMapObject
    {
        public StructureMapCore(StructureMapMutableCore mutable, IStructureSetObject parent)
            : base(mutable, SdmxStructureEnumType.StructureMap, parent)
        {
            this.SourceRef = Reference(this, mutable.SourceRef);
            this.TargetRef = Reference(this, mutable.TargetRef);
            this.Components = mutable.Components.Select(c => (IComponentMapObject)new ComponentMapCore(c, this)).ToList();
        }

        public ICrossReference SourceRef { get; }

        public ICrossReference TargetRef { get; }

        public IList<IComponentMapObject> Components { get; }

        internal static ICrossReference Reference(IIdentifiableObject from, IStructureReference reference)
        {
            if (reference == null)
            {
                throw new SdmxSemmanticException(from.Urn + " needs a source and a target");
            }

            return new CrossReferenceImpl(reference);
        }
    }

    public class CodelistMapCore : NameableCore, ICodelistMapObject
    {
        public CodelistMapCore(CodelistMapMutableCore mutable, IStructureSetObject parent)
            : base(mutable, SdmxStructureEnumType.CodeListMap, parent)
        {
            this.SourceRef = StructureMapCore.Reference(this, mutable.SourceRef);
            this.TargetRef = StructureMapCore.Reference(this, mutable.TargetRef);
            this.Items = mutable.Items.ToList();
        }

        public ICrossReference SourceRef { get; }

        public ICrossReference TargetRef { get; }

        public IList<IItemMap> Items { get; }
    }

    public class StructureSetCore : MaintainableCore, IStructureSetObject
    {
        public StructureSetCore(StructureSetMutableCore mutable)
            : base(mutable)
        {
            this.StructureMapList = mutable.StructureMapList.Select(m => (IStructureMapObject)new StructureMapCore(m, this)).ToList();
            this.CodelistMapList = mutable.CodelistMapList.Select(m => (ICodelistMapObject)new CodelistMapCore(m, this)).ToList();
            var missing = this.StructureMapList.SelectMany(m => m.Components).Select(c => c.RepMapRef)
                .FirstOrDefault(id => id != null && this.CodelistMapList.All(m => m.Id != id));
            if (missing != null)
            {
                throw new SdmxSemmanticException("Codelist map " + missing + " not found in " + this.Urn);
            }
        }

        public IList<IStructureMapObject> StructureMapList { get; }

        public IList<ICodelistMapObject> CodelistMapList { get; }

        public override IList<ICrossReference> CrossReferences
        {
            get
            {
                return this.StructureMapList.SelectMany(m => new[] { m.SourceRef, m.TargetRef })
                    .Concat(this.CodelistMapList.SelectMany(m => new[] { m.SourceRef, m.TargetRef }))
                    .ToList();
            }
        }
    }
}
