// Stand-in for the outside SDMX object model (Org.Sdmxsource): an annotation.
namespace Org.Sdmxsource.Sdmx.Api.Model.Objects
{
    using System;
    using System.Collections.Generic;
    using Org.Sdmxsource.Sdmx.Api.Model.Objects.Base;

    public interface IAnnotation
    {
        string Id { get; }

        string Title { get; }

        string Type { get; }

        Uri Uri { get; }

        IList<ITextTypeWrapper> Text { get; }
    }
}
