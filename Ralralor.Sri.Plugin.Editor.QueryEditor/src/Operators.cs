namespace Ralralor.Sri.Plugin.Editor.QueryEditor
{
  /// <summary>
  /// The comparison operators of a constraint value.
  /// </summary>
  public static class Operators
  {
    /// <summary>
    /// The operator texts, in <see cref="OperatorIndex"/> order.
    /// </summary>
    private static readonly string[] _operators = { "=" };

    /// <summary>
    /// The known operators.
    /// </summary>
    public enum OperatorIndex
    {
      /// <summary>
      /// Equal to.
      /// </summary>
      Equals
    }

    /// <summary>
    /// Gets the text of an operator.
    /// </summary>
    /// <param name="index">The operator.</param>
    /// <returns>The operator text.</returns>
    public static string Get(OperatorIndex index)
    {
      return _operators[(int)index];
    }
  }
}
