// Stand-in for the outside SDMX object model (Org.Sdmxsource): reading structures.
namespace Org.Sdmxsource.Sdmx.Api.Manager.Retrieval
{
    using System.Collections.Generic;
    using Org.Sdmxsource.Sdmx.Api.Model.Objects;
    using Org.Sdmxsource.Sdmx.Api.Model.Objects.Reference;
    using Org.Sdmxsource.Sdmx.Api.Model.Query;

    /// <summary>Reads maintainables from a store.</summary>
    public interface ISdmxObjectRetrievalManager
    {
        /// <summary>Gets the maintainable of type <typeparamref name="T"/> with the agency, id and version of <paramref name="maintainableReference"/>.</summary>
        /// <typeparam name="T">The maintainable interface, e.g. IDataflowObject.</typeparam>
        /// <param name="maintainableReference">The agency, id and version.</param>
        /// <returns>The maintainable, or null.</returns>
        T GetMaintainableObject<T>(IMaintainableRefObject maintainableReference)
            where T : class, IMaintainableObject;

        /// <summary>Gets the maintainable of type <typeparamref name="T"/>.</summary>
        /// <typeparam name="T">The maintainable interface.</typeparam>
        /// <param name="maintainableReference">The agency, id and version.</param>
        /// <param name="returnStub">True for a stub.</param>
        /// <param name="returnLatest">True for the latest version.</param>
        /// <returns>The maintainable, or null.</returns>
        T GetMaintainableObject<T>(IMaintainableRefObject maintainableReference, bool returnStub, bool returnLatest)
            where T : class, IMaintainableObject;

        /// <summary>Gets all maintainables of type <typeparamref name="T"/>.</summary>
        /// <typeparam name="T">The maintainable interface.</typeparam>
        /// <returns>The maintainables.</returns>
        ISet<T> GetMaintainableObjects<T>()
            where T : class, IMaintainableObject;

        /// <summary>Gets the maintainables that a query asks for, with those it references as its detail says.</summary>
        /// <param name="query">The query.</param>
        /// <returns>The structures.</returns>
        ISdmxObjects GetMaintainables(IRestStructureQuery query);
    }
}
