namespace Ralralor.Sri.Mapping.Api.Builder
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Ralralor.Sri.Mapping.Api.Constant;

    /// <summary>
    /// Gives the <see cref="EntityType"/> of a section of an entity message from its JSON path
    /// </summary>
    public class EntityTypeBuilder
    {
        /// <summary>
        /// The section names to the entity types
        /// </summary>
        private static readonly IDictionary<string, EntityType> _sections = new Dictionary<string, EntityType>(StringComparer.OrdinalIgnoreCase)
        {
            { "status", EntityType.None },
            { "headerTemplate", EntityType.HeaderTemplate },
            { "nsiws", EntityType.Nsiws },
            { "registry", EntityType.Registry },
            { "ddbConnection", EntityType.MsDbDataProvider },
            { "dataset", EntityType.DatasetEntity },
            { "datasetColumn", EntityType.ColumnDescriptorEntity },
            { "localCode", EntityType.LocalCode },
            { "mappingSet", EntityType.MappingSetEntity },
            { "componentMapping", EntityType.ComponentMapping },
            { "transcoding", EntityType.Transcoding },
            { "transcodingRule", EntityType.TranscodingRule },
            { "templateMapping", EntityType.TemplateMapping }
        };

        /// <summary>
        /// Gets the name of the section of the entity type.
        /// </summary>
        /// <param name="entityType">The entity type.</param>
        /// <returns>The section name.</returns>
        /// <exception cref="NotSupportedException">The type has no section.</exception>
        public static string GetSectionName(EntityType entityType)
        {
            var section = _sections.FirstOrDefault(pair => pair.Value == entityType).Key;
            if (section == null)
            {
                throw new NotSupportedException("No section for entities of type " + entityType);
            }

            return section;
        }

        /// <summary>
        /// Gives the entity type of the section at the JSON path, e.g. data.mappingSet.
        /// </summary>
        /// <param name="path">The JSON path of the section.</param>
        /// <returns>The entity type, or <see cref="EntityType.Unknown"/>.</returns>
        public EntityType Build(string path)
        {
            var section = path?.Substring(path.LastIndexOf('.') + 1);
            return section != null && _sections.TryGetValue(section, out var entityType) ? entityType : EntityType.Unknown;
        }
    }
}
