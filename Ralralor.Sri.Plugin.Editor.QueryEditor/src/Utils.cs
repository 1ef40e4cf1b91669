namespace Ralralor.Sri.Plugin.Editor.QueryEditor
{
  /// <summary>
  /// Helpers for building query text.
  /// </summary>
  public static class Utils
  {
    /// <summary>
    /// Escapes <paramref name="value"/> for use inside a single-quoted SQL literal.
    /// </summary>
    /// <param name="value">The text to escape.</param>
    /// <returns>The text with each single quote doubled.</returns>
    public static string GetEscapedString(string value)
    {
      return value.Replace("'", "''");
    }
  }
}
