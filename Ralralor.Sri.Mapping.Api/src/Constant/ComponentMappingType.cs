namespace Ralralor.Sri.Mapping.Api.Constant
{
    /// <summary>
    /// The type of a component mapping
    /// </summary>
    public enum ComponentMappingType
    {
        /// <summary>A component mapped to dataset columns or a constant</summary>
        Standard
    }
}
