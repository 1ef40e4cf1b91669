// Stand-in for the outside SDMX object model (Org.Sdmxsource): a contact of a party.
namespace Org.Sdmxsource.Sdmx.SdmxObjects.Model.Objects.Base
{
    using System.Collections.Generic;
    using Org.Sdmxsource.Sdmx.Api.Model.Objects.Base;

    /// <summary>A contact; fill its lists after creating it.</summary>
    public class ContactCore : IContact
    {
        /// <inheritdoc />
        public IList<ITextTypeWrapper> Name { get; } = new List<ITextTypeWrapper>();

        /// <inheritdoc />
        public IList<ITextTypeWrapper> Role { get; } = new List<ITextTypeWrapper>();

        /// <inheritdoc />
        public IList<ITextTypeWrapper> Departments { get; } = new List<ITextTypeWrapper>();

        /// <inheritdoc />
        public IList<string> Email { get; } = new List<string>();

        /// <inheritdoc />
        public IList<string> Telephone { get; } = new List<string>();

        /// <inheritdoc />
        public IList<string> Fax { get; } = new List<string>();

        /// <inheritdoc />
        public IList<string> Uri { get; } = new List<string>();

        /// <inheritdoc />
        public IList<string> X400 { get; } = new List<string>();
    }
}
