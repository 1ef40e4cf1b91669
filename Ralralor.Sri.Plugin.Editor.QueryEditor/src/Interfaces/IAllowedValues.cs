using System.ComponentModel;

namespace Ralralor.Sri.Plugin.Editor.QueryEditor.Interfaces
{
  /// <summary>
  /// A set of allowed values for a column.
  /// </summary>
  public interface IAllowedValues
  {
    /// <summary>
    /// Gets or sets the constrained column.
    /// </summary>
    IColumnInstance ColumnInstance { get; set; }

    /// <summary>
    /// Gets or sets the operator combining the values.
    /// </summary>
    LogicalOperators LogicalOperator { get; set; }

    /// <summary>
    /// Gets the values.
    /// </summary>
    BindingList<Value> Values { get; }
  }
}
