// Stand-in for the outside SDMX object model (Org.Sdmxsource): the base of the structures under construction.
namespace Org.Sdmxsource.Sdmx.SdmxObjects.Model.Mutable.Base
{
    using System.Collections.Generic;
    using Org.Sdmxsource.Sdmx.Api.Model.Objects.Base;
    using Org.Sdmxsource.Sdmx.SdmxObjects.Model.Objects.Base;

    /// <summary>A structure under construction with annotations.</summary>
    public abstract class AnnotableMutableCore
    {
        /// <summary>Gets the annotations.</summary>
        public IList<AnnotationMutableCore> Annotations { get; } = new List<AnnotationMutableCore>();

        /// <summary>Adds an annotation.</summary>
        /// <param name="annotation">The annotation.</param>
        public void AddAnnotation(AnnotationMutableCore annotation)
        {
            this.Annotations.Add(annotation);
        }
    }

    /// <summary>A structure under construction with an id.</summary>
    public abstract class IdentifiableMutableCore : AnnotableMutableCore
    {
        /// <summary>Gets or sets the id.</summary>
        public string Id { get; set; }
    }

    /// <summary>A structure under construction with an id and names.</summary>
    public abstract class NameableMutableCore : IdentifiableMutableCore
    {
        /// <summary>Gets the names.</summary>
        public IList<ITextTypeWrapper> Names { get; } = new List<ITextTypeWrapper>();

        /// <summary>Adds a name; a blank value is ignored.</summary>
        /// <param name="locale">The language.</param>
        /// <param name="name">The name.</param>
        public void AddName(string locale, string name)
        {
            if (!string.IsNullOrWhiteSpace(name))
            {
                this.Names.Add(new TextTypeWrapperImpl(locale, name));
            }
        }
    }
}
