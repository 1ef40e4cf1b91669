namespace Ralralor.Sri.Mapping.Api.Engine
{
    using Org.Sdmxsource.Sdmx.Util.Objects.Reference;
    using Ralralor.Sri.Mapping.Api.Model;

    /// <summary>
    /// Creates, reads and deletes data structures made on the fly from template mappings
    /// </summary>
    public interface IDataStructureOnTheFlyEngine
    {
        /// <summary>
        /// Creates the data structure, its dataflow and mapping set.
        /// </summary>
        /// <param name="sid">The store id.</param>
        /// <param name="dSDOnTheFlyEntity">The data structure on the fly.</param>
        void Add(string sid, DSDOnTheFlyEntity dSDOnTheFlyEntity);

        /// <summary>
        /// Deletes the data structure, its dataflow and mapping set.
        /// </summary>
        /// <param name="sid">The store id.</param>
        /// <param name="dsd">The data structure reference.</param>
        void Delete(string sid, StructureReferenceImpl dsd);

        /// <summary>
        /// Reads back a data structure made on the fly.
        /// </summary>
        /// <param name="sid">The store id.</param>
        /// <param name="dsd">The data structure reference.</param>
        /// <returns>The data structure on the fly, or null.</returns>
        DSDOnTheFlyEntity GetByAnnotation(string sid, StructureReferenceImpl dsd);
    }
}
