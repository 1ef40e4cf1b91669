namespace Ralralor.Sri.Plugin.Editor.QueryEditor
{
  /// <summary>
  /// The operators combining the values of a constraint.
  /// </summary>
  public enum LogicalOperators
  {
    /// <summary>
    /// All values must hold.
    /// </summary>
    AND,

    /// <summary>
    /// One value must hold.
    /// </summary>
    OR
  }
}
