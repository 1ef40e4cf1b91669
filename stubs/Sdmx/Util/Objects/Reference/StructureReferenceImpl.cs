// Stand-in for the outside SDMX object model (Org.Sdmxsource): a structure reference built from or into an SDMX 2.1 URN.
namespace Org.Sdmxsource.Sdmx.Util.Objects.Reference
{
    using System;
    using System.Linq;
    using System.Text.RegularExpressions;
    using Org.Sdmxsource.Sdmx.Api.Constants;
    using Org.Sdmxsource.Sdmx.Api.Exception;
    using Org.Sdmxsource.Sdmx.Api.Model.Objects;
    using Org.Sdmxsource.Sdmx.Api.Model.Objects.Reference;

    public class StructureReferenceImpl : IStructureReference
    {
        private static readonly Regex UrnPattern = new Regex(@"^urn:sdmx:org\.sdmx\.infomodel\.([a-z]+\.[A-Za-z]+)=([^:]+):([^(]+)\(([^)]*)\)(?:\.(.+))?$", RegexOptions.CultureInvariant);

        private readonly string[] _identifiableIds;

        public StructureReferenceImpl(string urn)
            : this(new Uri(urn))
        {
        }

        public StructureReferenceImpl(Uri urn)
        {
            if (urn == null)
            {
                throw new ArgumentNullException(nameof(urn));
            }

            var match = UrnPattern.Match(urn.OriginalString);
            var structureType = match.Success ? SdmxStructureType.ParseUrnClass(match.Groups[1].Value) : null;
            if (structureType == null)
            {
                throw new SdmxSemmanticException("Not a supported SDMX structure URN: " + urn);
            }

            this.TargetReference = structureType;
            this.AgencyId = match.Groups[2].Value;
            this.MaintainableId = match.Groups[3].Value;
            this.Version = match.Groups[4].Length > 0 ? match.Groups[4].Value : null;
            this._identifiableIds = match.Groups[5].Success ? match.Groups[5].Value.Split('.') : new string[0];
        }

        public StructureReferenceImpl(IMaintainableRefObject maintainableReference, SdmxStructureEnumType structureType)
            : this(maintainableReference.AgencyId, maintainableReference.MaintainableId, maintainableReference.Version, structureType)
        {
        }

        public StructureReferenceImpl(IIdentifiableObject identifiable)
            : this(identifiable.Urn)
        {
        }

        public StructureReferenceImpl(string agencyId, string maintainableId, string version, SdmxStructureEnumType targetStructureType, params string[] identifiableIds)
        {
            this.AgencyId = agencyId;
            this.MaintainableId = maintainableId;
            this.Version = version;
            this.TargetReference = SdmxStructureType.GetFromEnum(targetStructureType);
            this._identifiableIds = identifiableIds?.Where(id => !string.IsNullOrEmpty(id)).ToArray() ?? new string[0];
            if (this.TargetReference.IsMaintainable && this._identifiableIds.Length > 0)
            {
                throw new ArgumentException("A reference to a maintainable takes no identifiable ids", nameof(identifiableIds));
            }
        }

        public string AgencyId { get; }

        public string MaintainableId { get; }

        public string Version { get; }

        public SdmxStructureType TargetReference { get; }

        public SdmxStructureType MaintainableStructureType
        {
            get
            {
                return this.TargetReference.MaintainableStructureType;
            }
        }

        public IIdentifiableRefObject ChildReference
        {
            get
            {
                IdentifiableRef child = null;
                for (int i = this._identifiableIds.Length - 1; i >= 0; i--)
                {
                    child = new IdentifiableRef(this._identifiableIds[i], child);
                }

                return child;
            }
        }

        public Uri MaintainableUrn
        {
            get
            {
                return this.MaintainableStructureType.GenerateUrn(this.AgencyId, this.MaintainableId, this.Version);
            }
        }

        public Uri TargetUrn
        {
            get
            {
                return this.TargetReference.GenerateUrn(this.AgencyId, this.MaintainableId, this.Version, this._identifiableIds);
            }
        }

        public override string ToString()
        {
            return this.AgencyId != null && this.MaintainableId != null ? this.TargetUrn.ToString() : this.TargetReference + "=" + this.AgencyId + ":" + this.MaintainableId + "(" + this.Version + ")";
        }

        private sealed class IdentifiableRef : IIdentifiableRefObject
        {
            public IdentifiableRef(string id, IIdentifiableRefObject child)
            {
                this.Id = id;
                this.ChildReference = child;
            }

            public string Id { get; }

            public IIdentifiableRefObject ChildReference { get; }
        }
    }
}
