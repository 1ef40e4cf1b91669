using System.Linq;
using System.Xml.Linq;

namespace Ralralor.Sri.Mapping.MappingStore.Extension
{
    /// <summary>
    /// Extensions of <see cref="XElement"/>
    /// </summary>
    public static class XElementExtension
    {
        /// <summary>
        /// Gets the first descendant element with the local name <paramref name="localName"/>, in any namespace.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <param name="localName">The local name.</param>
        /// <returns>The element, or null.</returns>
        public static XElement Descendant(this XElement element, string localName)
        {
            return element.Descendants().FirstOrDefault(descendant => descendant.Name.LocalName == localName);
        }
    }
}
