// Stand-in for the outside SDMX object model (Org.Sdmxsource): SDMX structure kinds with their URN classes.
namespace Org.Sdmxsource.Sdmx.Api.Constants
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;

    public sealed class SdmxStructureType
    {
        private const string UrnPrefix = "urn:sdmx:org.sdmx.infomodel.";

        /// <summary>
        /// This table holds fewer kinds than SdmxSource, which also has types for items such as
        /// Agency and DataProvider, so GetFromEnum throws for kinds that are left out here.
        /// </summary>
        private static readonly Dictionary<SdmxStructureEnumType, SdmxStructureType> Instances = new[]
        {
            new SdmxStructureType(SdmxStructureEnumType.AgencyScheme, "base", "AgencyScheme", SdmxStructureEnumType.Null),
            new SdmxStructureType(SdmxStructureEnumType.DataProviderScheme, "base", "DataProviderScheme", SdmxStructureEnumType.Null),
            new SdmxStructureType(SdmxStructureEnumType.DataConsumerScheme, "base", "DataConsumerScheme", SdmxStructureEnumType.Null),
            new SdmxStructureType(SdmxStructureEnumType.OrganisationUnitScheme, "base", "OrganisationUnitScheme", SdmxStructureEnumType.Null),
            new SdmxStructureType(SdmxStructureEnumType.CodeList, "codelist", "Codelist", SdmxStructureEnumType.Null),
            new SdmxStructureType(SdmxStructureEnumType.HierarchicalCodelist, "codelist", "HierarchicalCodelist", SdmxStructureEnumType.Null),
            new SdmxStructureType(SdmxStructureEnumType.ConceptScheme, "conceptscheme", "ConceptScheme", SdmxStructureEnumType.Null),
            new SdmxStructureType(SdmxStructureEnumType.CategoryScheme, "categoryscheme", "CategoryScheme", SdmxStructureEnumType.Null),
            new SdmxStructureType(SdmxStructureEnumType.Dsd, "datastructure", "DataStructure", SdmxStructureEnumType.Null),
            new SdmxStructureType(SdmxStructureEnumType.Dataflow, "datastructure", "Dataflow", SdmxStructureEnumType.Null),
            new SdmxStructureType(SdmxStructureEnumType.Msd, "metadatastructure", "MetadataStructure", SdmxStructureEnumType.Null),
            new SdmxStructureType(SdmxStructureEnumType.MetadataFlow, "metadatastructure", "Metadataflow", SdmxStructureEnumType.Null),
            new SdmxStructureType(SdmxStructureEnumType.Categorisation, "categoryscheme", "Categorisation", SdmxStructureEnumType.Null),
            new SdmxStructureType(SdmxStructureEnumType.ContentConstraint, "registry", "ContentConstraint", SdmxStructureEnumType.Null),
            new SdmxStructureType(SdmxStructureEnumType.StructureSet, "mapping", "StructureSet", SdmxStructureEnumType.Null),
            new SdmxStructureType(SdmxStructureEnumType.Code, "codelist", "Code", SdmxStructureEnumType.CodeList),
            new SdmxStructureType(SdmxStructureEnumType.Concept, "conceptscheme", "Concept", SdmxStructureEnumType.ConceptScheme),
            new SdmxStructureType(SdmxStructureEnumType.Category, "categoryscheme", "Category", SdmxStructureEnumType.CategoryScheme),
            new SdmxStructureType(SdmxStructureEnumType.Dimension, "datastructure", "Dimension", SdmxStructureEnumType.Dsd),
            new SdmxStructureType(SdmxStructureEnumType.TimeDimension, "datastructure", "TimeDimension", SdmxStructureEnumType.Dsd),
            new SdmxStructureType(SdmxStructureEnumType.MeasureDimension, "datastructure", "MeasureDimension", SdmxStructureEnumType.Dsd),
            new SdmxStructureType(SdmxStructureEnumType.DataAttribute, "datastructure", "DataAttribute", SdmxStructureEnumType.Dsd),
            new SdmxStructureType(SdmxStructureEnumType.PrimaryMeasure, "datastructure", "PrimaryMeasure", SdmxStructureEnumType.Dsd),
            new SdmxStructureType(SdmxStructureEnumType.StructureMap, "mapping", "StructureMap", SdmxStructureEnumType.StructureSet),
            new SdmxStructureType(SdmxStructureEnumType.CodeListMap, "mapping", "CodelistMap", SdmxStructureEnumType.StructureSet)
        }.ToDictionary(t => t.EnumType);

        private readonly string _package;

        private readonly SdmxStructureEnumType _maintainableEnumType;

        private SdmxStructureType(SdmxStructureEnumType enumType, string package, string structureType, SdmxStructureEnumType maintainableEnumType)
        {
            this.EnumType = enumType;
            this._package = package;
            this.StructureType = structureType;
            this._maintainableEnumType = maintainableEnumType;
        }

        public SdmxStructureEnumType EnumType { get; }

        public string StructureType { get; }

        public bool IsMaintainable
        {
            get
            {
                return this._maintainableEnumType == SdmxStructureEnumType.Null;
            }
        }

        public SdmxStructureType MaintainableStructureType
        {
            get
            {
                return this.IsMaintainable ? this : GetFromEnum(this._maintainableEnumType);
            }
        }

        public static SdmxStructureType GetFromEnum(SdmxStructureEnumType enumType)
        {
            SdmxStructureType structureType;
            if (!Instances.TryGetValue(enumType, out structureType))
            {
                throw new ArgumentException("Unsupported structure type " + enumType, nameof(enumType));
            }

            return structureType;
        }

        internal static SdmxStructureType ParseUrnClass(string urnPackageAndClass)
        {
            return Instances.Values.FirstOrDefault(t => string.Equals(t._package + "." + t.StructureType, urnPackageAndClass, StringComparison.Ordinal));
        }

        public Uri GenerateUrn(string agencyId, string maintainableId, string version, params string[] identifiableIds)
        {
            if (string.IsNullOrWhiteSpace(agencyId) || string.IsNullOrWhiteSpace(maintainableId))
            {
                throw new ArgumentException("A URN needs an agency and an id");
            }

            var urn = string.Format(CultureInfo.InvariantCulture, "{0}{1}.{2}={3}:{4}({5})", UrnPrefix, this._package, this.StructureType, agencyId, maintainableId, version);
            var ids = identifiableIds?.Where(id => id != null).ToArray() ?? new string[0];
            if (ids.Length > 0)
            {
                urn += "." + string.Join(".", ids);
            }

            return new Uri(urn);
        }

        public override string ToString()
        {
            return this.StructureType;
        }
    }
}
