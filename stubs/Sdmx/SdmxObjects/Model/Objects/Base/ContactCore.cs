// Stand-in for the outside SDMX object model (Org.Sdmxsource): a contact of a party.
namespace Org.Sdmxsource.Sdmx.SdmxObjects.Model.Objects.Base
{
    using System.Collections.Generic;
    using Org.Sdmxsource.Sdmx.Api.Model.Objects.Base;

    /// <summary>
    /// Lists start empty and no constructor fills them, unlike the library's contact.
    /// </summary>
    public class ContactCore : IContact
    {
        public IList<ITextTypeWrapper> Name { get; } = new List<ITextTypeWrapper>();

        public IList<ITextTypeWrapper> Role { get; } = new List<ITextTypeWrapper>();

        public IList<ITextTypeWrapper> Departments { get; } = new List<ITextTypeWrapper>();

        public IList<string> Email { get; } = new List<string>();

        public IList<string> Telephone { get; } = new List<string>();

        public IList<string> Fax { get; } = new List<string>();

        public IList<string> Uri { get; } = new List<string>();

        public IList<string> X400 { get; } = new List<string>();
    }
}
