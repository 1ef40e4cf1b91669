namespace Ralralor.Sri.Mapping.Api.Engine.Streaming
{
    using System;

    /// <summary>
    /// The base of the writers of the entities of some types; a type the writer does not override is not supported
    /// </summary>
    internal abstract class AbstractEntityStreamingWriter
    {
        /// <summary>Writes the entity.</summary>
        /// <param name="entity">The entity.</param>
        public virtual void Write(Model.HeaderEntity entity) => throw Unsupported(entity);

        /// <summary>Writes the entity.</summary>
        /// <param name="entity">The entity.</param>
        public virtual void Write(Model.NsiwsEntity entity) => throw Unsupported(entity);

        /// <summary>Writes the entity.</summary>
        /// <param name="entity">The entity.</param>
        public virtual void Write(Model.RegistryEntity entity) => throw Unsupported(entity);

        /// <summary>Writes the entity.</summary>
        /// <param name="entity">The entity.</param>
        public virtual void Write(Model.MappingSetEntity entity) => throw Unsupported(entity);

        /// <summary>Writes the entity.</summary>
        /// <param name="entity">The entity.</param>
        public virtual void Write(Model.TimePreFormattedEntity entity) => throw Unsupported(entity);

        /// <summary>Writes the entity.</summary>
        /// <param name="entity">The entity.</param>
        public virtual void Write(Model.TemplateMapping entity) => throw Unsupported(entity);

        /// <summary>Writes the entity.</summary>
        /// <param name="entity">The entity.</param>
        public virtual void Write(Model.ComponentMappingEntity entity) => throw Unsupported(entity);

        /// <summary>Writes the entity.</summary>
        /// <param name="entity">The entity.</param>
        public virtual void Write(Model.DataSetColumnEntity entity) => throw Unsupported(entity);

        /// <summary>Writes the entity.</summary>
        /// <param name="entity">The entity.</param>
        public virtual void Write(Model.TranscodingEntity entity) => throw Unsupported(entity);

        /// <summary>Writes the entity.</summary>
        /// <param name="entity">The entity.</param>
        public virtual void Write(Model.TranscodingRuleEntity entity) => throw Unsupported(entity);

        /// <summary>Writes the entity.</summary>
        /// <param name="entity">The entity.</param>
        public virtual void Write(Model.DatasetEntity entity) => throw Unsupported(entity);

        /// <summary>Writes the entity.</summary>
        /// <param name="entity">The entity.</param>
        public virtual void Write(Model.LocalCodeEntity entity) => throw Unsupported(entity);

        /// <summary>Writes the entity.</summary>
        /// <param name="entity">The entity.</param>
        public virtual void Write(Model.DdbConnectionEntity entity) => throw Unsupported(entity);

        /// <summary>
        /// Builds the exception for an entity this writer does not write.
        /// </summary>
        /// <param name="entity">The entity.</param>
        /// <returns>The exception.</returns>
        private Exception Unsupported(object entity)
        {
            return new NotSupportedException(this.GetType().Name + " does not write " + entity?.GetType().Name);
        }
    }
}
