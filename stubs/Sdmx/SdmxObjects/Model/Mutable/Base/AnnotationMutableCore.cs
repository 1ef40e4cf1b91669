// Stand-in for the outside SDMX object model (Org.Sdmxsource): an annotation under construction.
namespace Org.Sdmxsource.Sdmx.SdmxObjects.Model.Mutable.Base
{
    using System;
    using System.Collections.Generic;
    using Org.Sdmxsource.Sdmx.Api.Model.Objects.Base;

    /// <summary>An annotation whose members can be set.</summary>
    public class AnnotationMutableCore
    {
        /// <summary>Gets or sets the id.</summary>
        public string Id { get; set; }

        /// <summary>Gets or sets the title.</summary>
        public string Title { get; set; }

        /// <summary>Gets or sets the type.</summary>
        public string Type { get; set; }

        /// <summary>Gets or sets the URI.</summary>
        public Uri Uri { get; set; }

        /// <summary>Gets the texts.</summary>
        public IList<ITextTypeWrapper> Text { get; } = new List<ITextTypeWrapper>();
    }
}
