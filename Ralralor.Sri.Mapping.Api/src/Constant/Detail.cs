namespace Ralralor.Sri.Mapping.Api.Constant
{
    /// <summary>
    /// The amount of detail of the retrieved entities
    /// </summary>
    public enum Detail
    {
        /// <summary>All the information</summary>
        Full,

        /// <summary>The identifiers only</summary>
        IdOnly,

        /// <summary>The identifiers and the names</summary>
        IdAndName,

        /// <summary>The identifiers, names and descriptions</summary>
        NameableOnly,

        /// <summary>The basic information</summary>
        Base,

        /// <summary>Stubs only</summary>
        AllStubs
    }
}
