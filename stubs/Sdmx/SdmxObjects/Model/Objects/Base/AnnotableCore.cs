// Stand-in for the outside SDMX object model (Org.Sdmxsource): the base of the immutable structures.
namespace Org.Sdmxsource.Sdmx.SdmxObjects.Model.Objects.Base
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Org.Sdmxsource.Sdmx.Api.Model.Objects;
    using Org.Sdmxsource.Sdmx.Api.Model.Objects.Base;
    using Org.Sdmxsource.Sdmx.SdmxObjects.Model.Mutable.Base;

    public class AnnotationCore : IAnnotation
    {
        public AnnotationCore(AnnotationMutableCore mutable)
        {
            this.Id = mutable.Id;
            this.Title = mutable.Title;
            this.Type = mutable.Type;
            this.Uri = mutable.Uri;
            this.Text = mutable.Text.ToList();
        }

        public string Id { get; }

        public string Title { get; }

        public string Type { get; }

        public Uri Uri { get; }

        public IList<ITextTypeWrapper> Text { get; }
    }

    public abstract class AnnotableCore : IAnnotableObject
    {
        protected AnnotableCore(AnnotableMutableCore mutable)
        {
            this.Annotations = mutable.Annotations.Select(a => (IAnnotation)new AnnotationCore(a)).ToList();
        }

        public IList<IAnnotation> Annotations { get; }
    }
}
