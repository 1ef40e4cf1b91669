namespace Ralralor.Sri.Mapping.Api.Model
{
    using System.Collections.Generic;
    using System.Xml;
    using Ralralor.Sri.Mapping.Api.Constant;

    /// <summary>
    /// Imports and exports the entities of one type as XML
    /// </summary>
    public interface IImportExportEntity
    {
        /// <summary>Gets the type of the entities.</summary>
        EntityType EntityType { get; }

        /// <summary>Gets the name of the element of one entity.</summary>
        string RootName { get; }

        /// <summary>
        /// Reads the entities from the element at the reader's position.
        /// </summary>
        /// <param name="xmlReader">The reader.</param>
        /// <param name="id">The id.</param>
        /// <returns>The entities read.</returns>
        List<IEntity> Read(XmlReader xmlReader, string id);

        /// <summary>
        /// Writes the entities of the type.
        /// </summary>
        /// <param name="xmlWriter">The writer.</param>
        /// <param name="entities">The entities by type.</param>
        void Write(XmlWriter xmlWriter, EntitiesByType entities);
    }
}
