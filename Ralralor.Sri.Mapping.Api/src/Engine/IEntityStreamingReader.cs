namespace Ralralor.Sri.Mapping.Api.Engine
{
    using Ralralor.Sri.Mapping.Api.Constant;
    using Ralralor.Sri.Mapping.Api.Model;

    /// <summary>
    /// Reads entities from a message, section by section
    /// </summary>
    public interface IEntityStreamingReader
    {
        /// <summary>Gets the type of the current section.</summary>
        EntityType CurrentEntityType { get; }

        /// <summary>Gets the current entity with the outcome of reading it.</summary>
        EntityWithResult CurrentEntity { get; }

        /// <summary>
        /// Moves to the next message.
        /// </summary>
        /// <returns><c>true</c> if there is one.</returns>
        bool MoveToNextMessage();

        /// <summary>
        /// Moves to the next section of entities.
        /// </summary>
        /// <returns><c>true</c> if there is one.</returns>
        bool MoveToNextEntityTypeSection();

        /// <summary>
        /// Moves to the next entity of the section.
        /// </summary>
        /// <returns><c>true</c> if there is one.</returns>
        bool MoveToNextEntity();
    }
}
