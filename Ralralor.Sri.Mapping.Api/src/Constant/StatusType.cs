namespace Ralralor.Sri.Mapping.Api.Constant
{
    /// <summary>
    /// The outcome of an action
    /// </summary>
    public enum StatusType
    {
        /// <summary>The action succeeded</summary>
        Success,

        /// <summary>The action failed</summary>
        Error
    }
}
