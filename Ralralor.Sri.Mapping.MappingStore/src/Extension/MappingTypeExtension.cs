using Ralralor.Sri.Mapping.Api.Constant;

namespace Ralralor.Sri.Mapping.MappingStore.Extension
{
    /// <summary>Converts between <see cref="ComponentMappingType"/> and the TYPE code of COMPONENT_MAPPING</summary>
    public static class MappingTypeExtension
    {
        private const string StandardCode = "A";

        /// <summary>Gets the type of a stored TYPE code; null for the codes of mappings without a component.</summary>
        public static ComponentMappingType? AsApiMappingType(this string type)
        {
            return type == null || type == StandardCode ? ComponentMappingType.Standard : (ComponentMappingType?)null;
        }

        /// <summary>Gets the TYPE code stored for <paramref name="type"/>.</summary>
        public static string AsMappingStoreType(this ComponentMappingType type)
        {
            return StandardCode;
        }
    }
}
