namespace Ralralor.Sri.Mapping.Api.Engine
{
    using Org.Sdmxsource.Sdmx.Api.Model.Mutable.Codelist;

    /// <summary>
    /// Creates a codelist from the values of a dataset column
    /// </summary>
    public interface ICodelistFromColumnValuesEngine
    {
        /// <summary>
        /// Adds the distinct values of the column to the codelist and stores it.
        /// </summary>
        /// <param name="sid">The store id.</param>
        /// <param name="datasetId">The dataset entity id.</param>
        /// <param name="column">The column name.</param>
        /// <param name="codelist">The codelist.</param>
        /// <returns>The primary key of the codelist.</returns>
        long Create(string sid, string datasetId, string column, ICodelistMutableObject codelist);
    }
}
