// Stand-in for the outside SDMX object model (Org.Sdmxsource): an annotation under construction.
namespace Org.Sdmxsource.Sdmx.SdmxObjects.Model.Mutable.Base
{
    using System;
    using System.Collections.Generic;
    using Org.Sdmxsource.Sdmx.Api.Model.Objects.Base;

    public class AnnotationMutableCore
    {
        public string Id { get; set; }

        public string Title { get; set; }

        public string Type { get; set; }

        public Uri Uri { get; set; }

        public IList<ITextTypeWrapper> Text { get; } = new List<ITextTypeWrapper>();
    }
}
