using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Linq;

namespace Ralralor.Sri.Plugin.Editor.QueryEditor
{
  /// <summary>
  /// Extensions reading the repeated elements of a JSON session.
  /// </summary>
  public static class JTokenExtensions
  {
    /// <summary>
    /// Gets the elements found at <paramref name="path"/>, which holds one object or an array of them.
    /// </summary>
    /// <param name="token">The token to search from.</param>
    /// <param name="path">A dotted path, such as "ColumnInstanceRefs.ColumnInstanceRef".</param>
    /// <returns>The elements; none when the path is absent.</returns>
    public static IEnumerable<JToken> GetChildren(this JToken token, string path)
    {
      JToken found = token.SelectToken(path);
      if (found == null)
      {
        return Enumerable.Empty<JToken>();
      }

      if (found.Type == JTokenType.Array)
      {
        return found.Children();
      }

      return new[] { found };
    }
  }
}
