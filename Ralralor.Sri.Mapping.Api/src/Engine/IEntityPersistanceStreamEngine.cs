namespace Ralralor.Sri.Mapping.Api.Engine
{
    using System.Collections.Generic;
    using Ralralor.Sri.Mapping.Api.Constant;
    using Ralralor.Sri.Mapping.Api.Model;

    /// <summary>
    /// Adds and imports entities read from a stream
    /// </summary>
    public interface IEntityPersistanceStreamEngine
    {
        /// <summary>
        /// Adds the entities read from <paramref name="input"/> and writes each added entity or its status.
        /// </summary>
        /// <param name="input">The input.</param>
        /// <param name="responseWriter">The response writer, or null.</param>
        /// <returns>The status of each entity.</returns>
        List<StatusType> Add(IEntityStreamingReader input, IEntityStreamingWriter responseWriter);

        /// <summary>
        /// Imports the entities read from <paramref name="input"/>, giving them new ids, and writes the results.
        /// </summary>
        /// <param name="input">The input.</param>
        /// <param name="responseWriter">The response writer.</param>
        /// <param name="mapping">The ids given to the imported entities and their parents.</param>
        void Import(IEntityStreamingReader input, IEntityStreamingWriter responseWriter, EntityIdMapping mapping);
    }
}
