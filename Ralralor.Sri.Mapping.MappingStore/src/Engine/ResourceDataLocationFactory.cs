using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Org.Sdmxsource.Sdmx.Api.Util;

namespace Ralralor.Sri.Mapping.MappingStore.Engine
{
    /// <summary>
    /// Hands out the embedded resources of the loaded assemblies by their dotted names, e.g. <c>version.sql</c>.
    /// A folder is the first part of the names under it, e.g. <c>mysql</c> holds <c>mysql.01_structures.sql</c>.
    /// Names are compared ignoring case.
    /// </summary>
    public class ResourceDataLocationFactory
    {
        /// <summary>
        /// Gets the names of the resources under <paramref name="prefix"/>, in name order.
        /// </summary>
        /// <param name="prefix">The folder, e.g. <c>upgrades</c>.</param>
        /// <returns>The resource names.</returns>
        public IEnumerable<string> GetAvailableResources(string prefix)
        {
            return GetResources().Where(resource => IsUnder(resource.Key, prefix)).Select(resource => resource.Key);
        }

        /// <summary>
        /// Gets the resource named <paramref name="name"/>.
        /// </summary>
        /// <param name="name">The resource name.</param>
        /// <returns>The resource's location.</returns>
        /// <exception cref="FileNotFoundException">No resource has that name.</exception>
        public IReadableDataLocation GetDataLocation(string name)
        {
            foreach (var resource in GetResources())
            {
                if (string.Equals(resource.Key, name, StringComparison.OrdinalIgnoreCase))
                {
                    return new ResourceLocation(resource.Value, resource.Key);
                }
            }

            throw new FileNotFoundException("No embedded resource is named " + name, name);
        }

        /// <summary>
        /// Gets the resources under <paramref name="folder"/>, in name order.
        /// </summary>
        /// <param name="folder">The folder, e.g. <c>mysql</c>.</param>
        /// <returns>The resources' locations.</returns>
        public IEnumerable<IReadableDataLocation> GetDataLocations(string folder)
        {
            return GetResources().Where(resource => IsUnder(resource.Key, folder)).Select(resource => new ResourceLocation(resource.Value, resource.Key)).ToList();
        }

        /// <summary>
        /// Tells whether a resource or a folder named <paramref name="name"/> exists.
        /// </summary>
        /// <param name="name">The resource or folder name.</param>
        /// <returns><c>true</c> if it exists.</returns>
        public bool Exists(string name)
        {
            return GetResources().Any(resource => string.Equals(resource.Key, name, StringComparison.OrdinalIgnoreCase) || IsUnder(resource.Key, name));
        }

        /// <summary>
        /// Gets the resource names of the loaded assemblies with their assembly, in name order.
        /// </summary>
        /// <returns>The resources.</returns>
        private static IEnumerable<KeyValuePair<string, Assembly>> GetResources()
        {
            return AppDomain.CurrentDomain.GetAssemblies()
                .Where(assembly => !assembly.IsDynamic)
                .SelectMany(assembly => assembly.GetManifestResourceNames().Select(name => new KeyValuePair<string, Assembly>(name, assembly)))
                .OrderBy(resource => resource.Key, StringComparer.OrdinalIgnoreCase);
        }

        private static bool IsUnder(string resourceName, string folder)
        {
            return resourceName.StartsWith(folder + ".", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// An embedded resource as a <see cref="IReadableDataLocation"/>.
        /// </summary>
        private sealed class ResourceLocation : IReadableDataLocation
        {
            private readonly Assembly _assembly;

            private readonly string _name;

            public ResourceLocation(Assembly assembly, string name)
            {
                this._assembly = assembly;
                this._name = name;
            }

            public Stream InputStream
            {
                get
                {
                    return this._assembly.GetManifestResourceStream(this._name);
                }
            }

            public void Dispose()
            {
            }
        }
    }
}
