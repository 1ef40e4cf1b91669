namespace Ralralor.Sri.Plugin.Editor.QueryEditor.Interfaces
{
  /// <summary>
  /// A column placed on a table instance.
  /// </summary>
  public interface IColumnInstance
  {
    /// <summary>
    /// Gets or sets the fixed value.
    /// </summary>
    string FixedValue { get; set; }

    /// <summary>
    /// Gets or sets the ID.
    /// </summary>
    string ID { get; set; }

    /// <summary>
    /// Gets or sets the sort index within the table.
    /// </summary>
    int Index { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether the column returns <see cref="FixedValue"/>.
    /// </summary>
    bool IsFixedValue { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether the column is a primary key.
    /// </summary>
    bool IsPrimaryKey { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether the column is returned.
    /// </summary>
    bool IsReturned { get; set; }

    /// <summary>
    /// Gets or sets the name.
    /// </summary>
    string Name { get; set; }

    /// <summary>
    /// Gets the table this column belongs to.
    /// </summary>
    ITableInstance TableInstance { get; }

    /// <summary>
    /// Gets or sets the type.
    /// </summary>
    string Type { get; set; }
  }
}
