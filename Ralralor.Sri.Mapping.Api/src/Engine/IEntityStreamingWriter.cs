namespace Ralralor.Sri.Mapping.Api.Engine
{
    using System.Collections.Generic;
    using Ralralor.Sri.Mapping.Api.Constant;
    using Ralralor.Sri.Mapping.Api.Model;

    /// <summary>
    /// Writes entities, each type in its own section
    /// </summary>
    public interface IEntityStreamingWriter
    {
        /// <summary>
        /// Writes the entity.
        /// </summary>
        /// <param name="entity">The entity.</param>
        void Write(IEntity entity);

        /// <summary>
        /// Writes the entities.
        /// </summary>
        /// <param name="entities">The entities.</param>
        void Write(IEnumerable<IEntity> entities);

        /// <summary>
        /// Writes a status.
        /// </summary>
        /// <param name="status">The status.</param>
        /// <param name="message">The message.</param>
        void WriteStatus(StatusType status, string message);
    }
}
