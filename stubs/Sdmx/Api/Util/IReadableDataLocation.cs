// Stand-in for the outside SDMX object model (Org.Sdmxsource): a readable source of bytes.
namespace Org.Sdmxsource.Sdmx.Api.Util
{
    using System;
    using System.IO;

    public interface IReadableDataLocation : IDisposable
    {
        Stream InputStream { get; }
    }
}
