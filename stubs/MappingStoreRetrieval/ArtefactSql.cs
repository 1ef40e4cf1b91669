// Stand-in for the outside mapping store retrieval library (Ralralor.Sri.MappingStoreRetrieval): the SQL that finds artefacts and items in the structure tables.
namespace Ralralor.Sri.MappingStoreRetrieval.Helper
{
    using System.Globalization;
    using System.Linq;
    using Dapper;
    using Org.Sdmxsource.Sdmx.Api.Constants;
    using Org.Sdmxsource.Sdmx.Api.Exception;
    using Org.Sdmxsource.Sdmx.Api.Model.Objects.Reference;
    using Ralralor.Sri.MappingStoreRetrieval.Manager;

    internal static class ArtefactSql
    {
        public const string Select = "SELECT ART_ID AS ArtId, AGENCY AS Agency, ID AS Id, CONCAT_WS('.', VERSION1, VERSION2, VERSION3) AS Version, IS_FINAL AS IsFinal FROM ARTEFACT ";

        public const string Where = "WHERE ARTEFACT_TYPE = @type AND (@agency IS NULL OR AGENCY = @agency) AND (@id IS NULL OR ID = @id) "
            + "AND (@v1 IS NULL OR (VERSION1 = @v1 AND VERSION2 <=> @v2 AND VERSION3 <=> @v3)) ORDER BY AGENCY, ID, VERSION1 DESC, VERSION2 DESC, VERSION3 DESC";

        public static DynamicParameters Parameters(IMaintainableRefObject reference, SdmxStructureEnumType type)
        {
            var version = SplitVersion(reference.Version);
            var parameters = new DynamicParameters();
            parameters.Add("type", type.ToString());
            parameters.Add("agency", string.IsNullOrEmpty(reference.AgencyId) ? null : reference.AgencyId);
            parameters.Add("id", string.IsNullOrEmpty(reference.MaintainableId) ? null : reference.MaintainableId);
            parameters.Add("v1", version?[0]);
            parameters.Add("v2", version?[1]);
            parameters.Add("v3", version?[2]);
            return parameters;
        }

        public static long FindId(Database database, IMaintainableRefObject reference, SdmxStructureEnumType type)
        {
            return database.Query<long>("SELECT ART_ID FROM ARTEFACT " + Where, Parameters(reference, type)).DefaultIfEmpty(-1).First();
        }

        public static int?[] SplitVersion(string version)
        {
            if (string.IsNullOrEmpty(version))
            {
                return null;
            }

            var parts = version.Split('.');
            var numbers = new int?[3];
            for (int i = 0; i < parts.Length; i++)
            {
                int number;
                if (i > 2 || !int.TryParse(parts[i], NumberStyles.None, CultureInfo.InvariantCulture, out number))
                {
                    throw new SdmxSemmanticException("Unsupported version " + version);
                }

                numbers[i] = number;
            }

            return numbers;
        }

        public static string[] ItemTable(SdmxStructureEnumType schemeType)
        {
            switch (schemeType)
            {
                case SdmxStructureEnumType.CodeList:
                    return new[] { "DSD_CODE", "LCD_ID", "CL_ID" };
                case SdmxStructureEnumType.ConceptScheme:
                    return new[] { "CONCEPT", "CON_ID", "CON_SCH_ID" };
                case SdmxStructureEnumType.CategoryScheme:
                    return new[] { "CATEGORY", "CAT_ID", "CAT_SCH_ID" };
                default:
                    return null;
            }
        }
    }

    internal class ArtefactRow
    {
        public long ArtId { get; set; }

        public string Agency { get; set; }

        public string Id { get; set; }

        public string Version { get; set; }

        public bool IsFinal { get; set; }
    }
}
