// Stand-in for the outside SDMX object model (Org.Sdmxsource): an annotation.
namespace Org.Sdmxsource.Sdmx.Api.Model.Objects
{
    using System;
    using System.Collections.Generic;
    using Org.Sdmxsource.Sdmx.Api.Model.Objects.Base;

    /// <summary>An annotation of a structure.</summary>
    public interface IAnnotation
    {
        /// <summary>Gets the id, or null.</summary>
        string Id { get; }

        /// <summary>Gets the title, or null.</summary>
        string Title { get; }

        /// <summary>Gets the type, or null.</summary>
        string Type { get; }

        /// <summary>Gets the URI, or null.</summary>
        Uri Uri { get; }

        /// <summary>Gets the texts.</summary>
        IList<ITextTypeWrapper> Text { get; }
    }
}
