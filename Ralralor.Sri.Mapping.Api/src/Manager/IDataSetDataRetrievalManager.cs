namespace Ralralor.Sri.Mapping.Api.Manager
{
    using System.Collections.Generic;
    using Ralralor.Sri.Mapping.Api.Model;

    /// <summary>
    /// Reads the data of datasets from the DDB; the caller implements it
    /// </summary>
    public interface IDataSetDataRetrievalManager
    {
        /// <summary>
        /// Gets the distinct values of a column with their descriptions.
        /// </summary>
        /// <param name="column">The dataset column.</param>
        /// <param name="start">The start index.</param>
        /// <param name="end">The end index.</param>
        /// <returns>The local codes.</returns>
        IEnumerable<LocalCodeEntity> GetLocalCodesWithDescription(DataSetColumnEntity column, int start, int end);
    }
}
