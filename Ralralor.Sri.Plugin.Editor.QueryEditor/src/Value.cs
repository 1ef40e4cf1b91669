namespace Ralralor.Sri.Plugin.Editor.QueryEditor
{
  /// <summary>
  /// One allowed value of a constraint, with the operator that compares the column to it.
  /// </summary>
  public class Value
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="Value"/> class.
    /// </summary>
    /// <param name="text">The value text.</param>
    /// <param name="op">The operator, as returned by <see cref="Operators.Get"/>.</param>
    public Value(string text, string op)
    {
      this.Text = text;
      this.Operator = op;
    }

    /// <summary>
    /// Gets the operator.
    /// </summary>
    public string Operator { get; private set; }

    /// <summary>
    /// Gets the value text.
    /// </summary>
    public string Text { get; private set; }
  }
}
