// Stand-in for the outside SDMX object model (Org.Sdmxsource): the base of the structures under construction.
namespace Org.Sdmxsource.Sdmx.SdmxObjects.Model.Mutable.Base
{
    using System.Collections.Generic;
    using Org.Sdmxsource.Sdmx.Api.Model.Objects.Base;
    using Org.Sdmxsource.Sdmx.SdmxObjects.Model.Objects.Base;

    public abstract class AnnotableMutableCore
    {
        public IList<AnnotationMutableCore> Annotations { get; } = new List<AnnotationMutableCore>();

        public void AddAnnotation(AnnotationMutableCore annotation)
        {
            this.Annotations.Add(annotation);
        }
    }

    public abstract class IdentifiableMutableCore : AnnotableMutableCore
    {
        public string Id { get; set; }
    }

    public abstract class NameableMutableCore : IdentifiableMutableCore
    {
        public IList<ITextTypeWrapper> Names { get; } = new List<ITextTypeWrapper>();

        public void AddName(string locale, string name)
        {
            if (!string.IsNullOrWhiteSpace(name))
            {
                this.Names.Add(new TextTypeWrapperImpl(locale, name));
            }
        }
    }
}
