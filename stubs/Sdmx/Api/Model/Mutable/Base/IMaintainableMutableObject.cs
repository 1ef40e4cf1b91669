// Stand-in for the outside SDMX object model (Org.Sdmxsource): a maintainable under construction.
namespace Org.Sdmxsource.Sdmx.Api.Model.Mutable.Base
{
    using System;
    using System.Collections.Generic;
    using Org.Sdmxsource.Sdmx.Api.Constants;
    using Org.Sdmxsource.Sdmx.Api.Model.Objects;
    using Org.Sdmxsource.Sdmx.Api.Model.Objects.Base;
    using Org.Sdmxsource.Sdmx.SdmxObjects.Model.Mutable.Base;

    public interface IMaintainableMutableObject
    {
        SdmxStructureType StructureType { get; }

        string Id { get; set; }

        string AgencyId { get; set; }

        string Version { get; set; }

        TertiaryBool FinalStructure { get; set; }

        bool Stub { get; set; }

        Uri StructureURL { get; set; }

        IList<ITextTypeWrapper> Names { get; }

        IList<AnnotationMutableCore> Annotations { get; }

        void AddName(string locale, string name);

        void AddAnnotation(AnnotationMutableCore annotation);

        IMaintainableObject ImmutableInstance { get; }
    }
}
