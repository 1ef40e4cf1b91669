namespace Ralralor.Sri.Mapping.Api.Engine
{
    using System;
    using Ralralor.Sri.Mapping.Api.Constant;
    using Ralralor.Sri.Mapping.Api.Model;

    /// <summary>
    /// Copies entities and structures from a store
    /// </summary>
    public interface ICopyEngine
    {
        /// <summary>
        /// Copies the whole store to the target store.
        /// </summary>
        /// <param name="targetStoreId">The target store id.</param>
        /// <returns>The result.</returns>
        IActionResult Copy(string targetStoreId);

        /// <summary>
        /// Copies the entities of a type to the target store.
        /// </summary>
        /// <param name="targetStoreId">The target store id.</param>
        /// <param name="entityType">The entity type.</param>
        /// <param name="entityQuery">The query of the entities.</param>
        /// <returns>The result.</returns>
        IActionResult Copy(string targetStoreId, EntityType entityType, IEntityQuery entityQuery);

        /// <summary>
        /// Clones the entities of a type in the same store.
        /// </summary>
        /// <param name="entityType">The entity type.</param>
        /// <param name="entityQuery">The query of the entities.</param>
        /// <param name="copyParents">Whether to clone their parents too.</param>
        /// <returns>The result.</returns>
        IActionResult Copy(EntityType entityType, IEntityQuery entityQuery, bool copyParents);

        /// <summary>
        /// Copies the header template of a dataflow to another dataflow.
        /// </summary>
        /// <param name="sourceDataflowUrn">The source dataflow URN.</param>
        /// <param name="targetDataflowUrn">The target dataflow URN.</param>
        /// <returns>The result.</returns>
        IActionResult CopyHeader(Uri sourceDataflowUrn, Uri targetDataflowUrn);
    }
}
