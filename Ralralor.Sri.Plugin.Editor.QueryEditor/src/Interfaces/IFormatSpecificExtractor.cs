namespace Ralralor.Sri.Plugin.Editor.QueryEditor.Interfaces
{
  /// <summary>
  /// Reads a query from a text in one format.
  /// </summary>
  public interface IFormatSpecificExtractor
  {
    /// <summary>
    /// Reads the query from <paramref name="value"/>.
    /// </summary>
    /// <param name="value">The text.</param>
    /// <returns>The query.</returns>
    IQueryMetadata Read(string value);
  }
}
