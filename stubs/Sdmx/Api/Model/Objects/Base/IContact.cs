// Stand-in for the outside SDMX object model (Org.Sdmxsource): a contact of a party.
namespace Org.Sdmxsource.Sdmx.Api.Model.Objects.Base
{
    using System.Collections.Generic;

    public interface IContact
    {
        IList<ITextTypeWrapper> Name { get; }

        IList<ITextTypeWrapper> Role { get; }

        IList<ITextTypeWrapper> Departments { get; }

        IList<string> Email { get; }

        IList<string> Telephone { get; }

        IList<string> Fax { get; }

        IList<string> Uri { get; }

        IList<string> X400 { get; }
    }
}
