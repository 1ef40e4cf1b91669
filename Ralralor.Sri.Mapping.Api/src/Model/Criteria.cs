namespace Ralralor.Sri.Mapping.Api.Model
{
    using Ralralor.Sri.Mapping.Api.Constant;

    /// <summary>
    /// A criteria of a query: an operator and a value
    /// </summary>
    /// <typeparam name="T">The type of the value</typeparam>
    public class Criteria<T> : ICriteria<T>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Criteria{T}"/> class.
        /// </summary>
        /// <param name="operatorType">The operator.</param>
        /// <param name="value">The value.</param>
        public Criteria(OperatorType operatorType, T value)
        {
            this.Operator = operatorType;
            this.Value = value;
        }

        /// <inheritdoc />
        public OperatorType Operator { get; }

        /// <inheritdoc />
        public T Value { get; }
    }
}
