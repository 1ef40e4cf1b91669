namespace Ralralor.Sri.Mapping.MappingStore.Engine
{
    /// <summary>
    /// Finds the mapping store key of the structure of a URN
    /// </summary>
    public interface IEntityIdFromUrn
    {
        /// <summary>
        /// Gets the key of the structure of <paramref name="urn"/>: the ART_ID of a maintainable, the CAT_ID of a category.
        /// </summary>
        /// <param name="urn">The URN.</param>
        /// <returns>The key.</returns>
        long GetEntityId(string urn);
    }
}
