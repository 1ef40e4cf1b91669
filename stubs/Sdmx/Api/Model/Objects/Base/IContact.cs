// Stand-in for the outside SDMX object model (Org.Sdmxsource): a contact of a party.
namespace Org.Sdmxsource.Sdmx.Api.Model.Objects.Base
{
    using System.Collections.Generic;

    /// <summary>A contact person or service.</summary>
    public interface IContact
    {
        /// <summary>Gets the names.</summary>
        IList<ITextTypeWrapper> Name { get; }

        /// <summary>Gets the roles.</summary>
        IList<ITextTypeWrapper> Role { get; }

        /// <summary>Gets the departments.</summary>
        IList<ITextTypeWrapper> Departments { get; }

        /// <summary>Gets the e-mail addresses.</summary>
        IList<string> Email { get; }

        /// <summary>Gets the telephone numbers.</summary>
        IList<string> Telephone { get; }

        /// <summary>Gets the fax numbers.</summary>
        IList<string> Fax { get; }

        /// <summary>Gets the URIs.</summary>
        IList<string> Uri { get; }

        /// <summary>Gets the X.400 addresses.</summary>
        IList<string> X400 { get; }
    }
}
