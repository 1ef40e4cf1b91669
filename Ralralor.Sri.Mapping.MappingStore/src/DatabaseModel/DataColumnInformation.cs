namespace Ralralor.Sri.Mapping.MappingStore.DatabaseModel
{
    /// <summary>
    /// A column of a mapping store table and the name of the value it holds in the model
    /// </summary>
    public class DataColumnInformation
    {
        /// <summary>The model name of a parent id.</summary>
        public const string ParentId = "ParentId";

        /// <summary>The model name of the dataflow or category id of a permission.</summary>
        public const string PermissionId = "PermissionId";

        /// <summary>
        /// Initializes a new instance of the <see cref="DataColumnInformation"/> class.
        /// </summary>
        /// <param name="columnName">The column name.</param>
        /// <param name="modelName">The model name: the entity property, or the key of an <see cref="Model.UpdateInfoAction"/> value.</param>
        public DataColumnInformation(string columnName, string modelName)
        {
            this.ColumnName = columnName;
            this.ModelName = modelName;
        }

        /// <summary>Gets the column name.</summary>
        public string ColumnName { get; }

        /// <summary>Gets the model name.</summary>
        public string ModelName { get; }
    }
}
