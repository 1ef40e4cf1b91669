namespace Ralralor.Sri.Mapping.Api.Engine
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using Ralralor.Sri.Mapping.Api.Model;

    /// <summary>
    /// Upgrades the mapping set of a dataflow to another dataflow
    /// </summary>
    public interface IDataflowUpgrade
    {
        /// <summary>
        /// Copies the mapping set of the source dataflow to the target dataflow.
        /// </summary>
        /// <param name="sourceDataflowUrn">The source dataflow URN.</param>
        /// <param name="targetDataflowUrn">The target dataflow URN.</param>
        /// <param name="structureSets">The structure set files, or null to build a structure set on the fly.</param>
        /// <returns>The new mapping set.</returns>
        MappingSetEntity Upgrade(Uri sourceDataflowUrn, Uri targetDataflowUrn, IEnumerable<FileInfo> structureSets);
    }
}
