// Stand-in for the outside SDMX object model (Org.Sdmxsource): a readable source of bytes.
namespace Org.Sdmxsource.Sdmx.Api.Util
{
    using System;
    using System.IO;

    /// <summary>A source that can be read, e.g. a file or an embedded resource.</summary>
    public interface IReadableDataLocation : IDisposable
    {
        /// <summary>Gets a new stream over the content; the caller disposes it.</summary>
        Stream InputStream { get; }
    }
}
