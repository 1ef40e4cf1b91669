namespace Ralralor.Sri.Mapping.Api.Constant
{
    /// <summary>
    /// The kind of access to an entity
    /// </summary>
    public enum AccessType
    {
        /// <summary>Create an entity</summary>
        Create,

        /// <summary>Update an entity</summary>
        Update,

        /// <summary>Delete an entity</summary>
        Delete
    }
}
