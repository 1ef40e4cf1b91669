namespace Ralralor.Sri.Mapping.MappingStore.Engine
{
    /// <summary>
    /// The tables of an entity type and of its dataflow and category permissions
    /// </summary>
    public class PermissionsDatabaseDetails
    {
        /// <summary>Gets or sets the entity table with its alias PARENT.</summary>
        public string EntityTable { get; set; }

        /// <summary>Gets or sets the selected entity id column.</summary>
        public string EntityIdColumn { get; set; }

        /// <summary>Gets or sets the key of the entity in its permission tables.</summary>
        public string ForeignKey { get; set; }

        /// <summary>Gets or sets the table of the dataflow permissions.</summary>
        public string DataflowTable { get; set; }

        /// <summary>Gets or sets the table of the category permissions.</summary>
        public string CategoryTable { get; set; }
    }
}
