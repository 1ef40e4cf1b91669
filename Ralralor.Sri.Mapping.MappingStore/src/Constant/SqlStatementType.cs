namespace Ralralor.Sri.Mapping.MappingStore.Constant
{
    /// <summary>
    /// The kind of SQL statement that an <see cref="Model.UpdateInfoAction"/> asks for
    /// </summary>
    public enum SqlStatementType
    {
        /// <summary>Inserts a row</summary>
        Insert,

        /// <summary>Updates the row of an entity id</summary>
        Update,

        /// <summary>Deletes the row of an entity id, or the rows with the given values</summary>
        Delete
    }
}
