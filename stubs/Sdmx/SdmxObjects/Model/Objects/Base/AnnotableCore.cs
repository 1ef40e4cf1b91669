// Stand-in for the outside SDMX object model (Org.Sdmxsource): the base of the immutable structures.
namespace Org.Sdmxsource.Sdmx.SdmxObjects.Model.Objects.Base
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Org.Sdmxsource.Sdmx.Api.Model.Objects;
    using Org.Sdmxsource.Sdmx.Api.Model.Objects.Base;
    using Org.Sdmxsource.Sdmx.SdmxObjects.Model.Mutable.Base;

    /// <summary>An annotation.</summary>
    public class AnnotationCore : IAnnotation
    {
        /// <summary>Initializes a new instance of the <see cref="AnnotationCore"/> class.</summary>
        /// <param name="mutable">The values.</param>
        public AnnotationCore(AnnotationMutableCore mutable)
        {
            this.Id = mutable.Id;
            this.Title = mutable.Title;
            this.Type = mutable.Type;
            this.Uri = mutable.Uri;
            this.Text = mutable.Text.ToList();
        }

        /// <inheritdoc />
        public string Id { get; }

        /// <inheritdoc />
        public string Title { get; }

        /// <inheritdoc />
        public string Type { get; }

        /// <inheritdoc />
        public Uri Uri { get; }

        /// <inheritdoc />
        public IList<ITextTypeWrapper> Text { get; }
    }

    /// <summary>An immutable structure with annotations.</summary>
    public abstract class AnnotableCore : IAnnotableObject
    {
        /// <summary>Initializes a new instance of the <see cref="AnnotableCore"/> class.</summary>
        /// <param name="mutable">The values.</param>
        protected AnnotableCore(AnnotableMutableCore mutable)
        {
            this.Annotations = mutable.Annotations.Select(a => (IAnnotation)new AnnotationCore(a)).ToList();
        }

        /// <inheritdoc />
        public IList<IAnnotation> Annotations { get; }
    }
}
