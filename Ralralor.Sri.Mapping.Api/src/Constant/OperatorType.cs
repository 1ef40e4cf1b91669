namespace Ralralor.Sri.Mapping.Api.Constant
{
    /// <summary>
    /// The operator of a criteria
    /// </summary>
    public enum OperatorType
    {
        /// <summary>The value must be equal</summary>
        Exact
    }
}
