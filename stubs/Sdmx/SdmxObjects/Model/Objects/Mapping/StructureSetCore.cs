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

    /// <summary>A map from a source code id to a target code id.</summary>
    public class ItemMapCore : IItemMap
    {
        /// <summary>Initializes a new instance of the <see cref="ItemMapCore"/> class.</summary>
        /// <param name="sourceId">The source id.</param>
        /// <param name="targetId">The target id.</param>
        public ItemMapCore(string sourceId, string targetId)
        {
            if (string.IsNullOrWhiteSpace(sourceId) || string.IsNullOrWhiteSpace(targetId))
            {
                throw new SdmxSemmanticException("A code map needs a source and a target");
            }

            this.SourceId = sourceId;
            this.TargetId = targetId;
        }

        /// <inheritdoc />
        public string SourceId { get; }

        /// <inheritdoc />
        public string TargetId { get; }
    }

    /// <summary>A component map.</summary>
    public class ComponentMapCore : AnnotableCore, IComponentMapObject
    {
        /// <summary>Initializes a new instance of the <see cref="ComponentMapCore"/> class.</summary>
        /// <param name="mutable">The values.</param>
        /// <param name="structureMap">The structure map.</param>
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

        /// <inheritdoc />
        public string MapConceptRef { get; }

        /// <inheritdoc />
        public string MapTargetConceptRef { get; }

        /// <inheritdoc />
        public string RepMapRef { get; }

        /// <inheritdoc />
        public IStructureMapObject StructureMap { get; }
    }

    /// <summary>A structure map.</summary>
    public class StructureMapCore : NameableCore, IStructureMapObject
    {
        /// <summary>Initializes a new instance of the <see cref="StructureMapCore"/> class.</summary>
        /// <param name="mutable">The values.</param>
        /// <param name="parent">The structure set.</param>
        public StructureMapCore(StructureMapMutableCore mutable, IStructureSetObject parent)
            : base(mutable, SdmxStructureEnumType.StructureMap, parent)
        {
            this.SourceRef = Reference(this, mutable.SourceRef);
            this.TargetRef = Reference(this, mutable.TargetRef);
            this.Components = mutable.Components.Select(c => (IComponentMapObject)new ComponentMapCore(c, this)).ToList();
        }

        /// <inheritdoc />
        public ICrossReference SourceRef { get; }

        /// <inheritdoc />
        public ICrossReference TargetRef { get; }

        /// <inheritdoc />
        public IList<IComponentMapObject> Components { get; }

        /// <summary>Makes a cross reference, which must exist.</summary>
        /// <param name="from">The structure holding it.</param>
        /// <param name="reference">The reference.</param>
        /// <returns>The cross reference.</returns>
        internal static ICrossReference Reference(IIdentifiableObject from, IStructureReference reference)
        {
            if (reference == null)
            {
                throw new SdmxSemmanticException(from.Urn + " needs a source and a target");
            }

            return new CrossReferenceImpl(from, reference);
        }
    }

    /// <summary>A codelist map.</summary>
    public class CodelistMapCore : NameableCore, ICodelistMapObject
    {
        /// <summary>Initializes a new instance of the <see cref="CodelistMapCore"/> class.</summary>
        /// <param name="mutable">The values.</param>
        /// <param name="parent">The structure set.</param>
        public CodelistMapCore(CodelistMapMutableCore mutable, IStructureSetObject parent)
            : base(mutable, SdmxStructureEnumType.CodeListMap, parent)
        {
            this.SourceRef = StructureMapCore.Reference(this, mutable.SourceRef);
            this.TargetRef = StructureMapCore.Reference(this, mutable.TargetRef);
            this.Items = mutable.Items.ToList();
        }

        /// <inheritdoc />
        public ICrossReference SourceRef { get; }

        /// <inheritdoc />
        public ICrossReference TargetRef { get; }

        /// <inheritdoc />
        public IList<IItemMap> Items { get; }
    }

    /// <summary>A structure set.</summary>
    public class StructureSetCore : MaintainableCore, IStructureSetObject
    {
        /// <summary>Initializes a new instance of the <see cref="StructureSetCore"/> class.</summary>
        /// <param name="mutable">The values.</param>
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

        /// <inheritdoc />
        public IList<IStructureMapObject> StructureMapList { get; }

        /// <inheritdoc />
        public IList<ICodelistMapObject> CodelistMapList { get; }

        /// <inheritdoc />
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
