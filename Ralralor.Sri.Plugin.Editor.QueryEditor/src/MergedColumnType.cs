namespace Ralralor.Sri.Plugin.Editor.QueryEditor
{
  /// <summary>
  /// The generated column a merged column stands for.
  /// </summary>
  public enum MergedColumnType
  {
    /// <summary>
    /// The generated dimension column.
    /// </summary>
    IsMergedDimension,

    /// <summary>
    /// The generated measure column.
    /// </summary>
    IsMergedMeasure
  }
}
