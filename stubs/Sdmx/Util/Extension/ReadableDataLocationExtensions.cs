// Stand-in for the outside SDMX object model (Org.Sdmxsource): reading structures from a location or a file.
namespace Org.Sdmxsource.Sdmx.Util.Extension
{
    using System;
    using System.IO;
    using Org.Sdmxsource.Sdmx.Api.Manager.Parse;
    using Org.Sdmxsource.Sdmx.Api.Model.Objects;
    using Org.Sdmxsource.Sdmx.Api.Util;

    public static class ReadableDataLocationExtensions
    {
        public static ISdmxObjects GetSdmxObjects(this IReadableDataLocation dataLocation, IStructureParsingManager parsingManager)
        {
            if (dataLocation == null)
            {
                throw new ArgumentNullException(nameof(dataLocation));
            }

            return parsingManager.ParseStructures(dataLocation);
        }

        public static ISdmxObjects GetSdmxObjects(this FileInfo file, IStructureParsingManager parsingManager)
        {
            using (var location = new FileLocation(file))
            {
                return parsingManager.ParseStructures(location);
            }
        }

        private sealed class FileLocation : IReadableDataLocation
        {
            private readonly FileInfo _file;

            public FileLocation(FileInfo file)
            {
                this._file = file ?? throw new ArgumentNullException(nameof(file));
            }

            public Stream InputStream
            {
                get
                {
                    return this._file.OpenRead();
                }
            }

            /// <summary>
            /// Dispose is empty in this stub, so it never closes the streams that InputStream
            /// opened, unlike SdmxSource's file data locations, which close them when disposed.
            /// </summary>
            public void Dispose()
            {
            }
        }
    }
}
