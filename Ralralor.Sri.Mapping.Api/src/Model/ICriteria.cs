namespace Ralralor.Sri.Mapping.Api.Model
{
    using Ralralor.Sri.Mapping.Api.Constant;

    /// <summary>
    /// A criteria of a query: an operator and a value
    /// </summary>
    /// <typeparam name="T">The type of the value</typeparam>
    public interface ICriteria<out T>
    {
        /// <summary>Gets the operator.</summary>
        OperatorType Operator { get; }

        /// <summary>Gets the value.</summary>
        T Value { get; }
    }
}
