// Stand-in for the outside SDMX object model (Org.Sdmxsource): reading structures as mutable objects.
namespace Org.Sdmxsource.Sdmx.Api.Manager.Retrieval.Mutable
{
    using System.Collections.Generic;
    using Org.Sdmxsource.Sdmx.Api.Model.Mutable.Base;
    using Org.Sdmxsource.Sdmx.Api.Model.Objects.Reference;

    /// <summary>Reads maintainables from a store as mutable objects.</summary>
    public interface ISdmxMutableObjectRetrievalManager
    {
        /// <summary>Gets one maintainable of the kind <see cref="IStructureReference.MaintainableStructureType"/>.</summary>
        /// <param name="query">The reference; a null version matches any version.</param>
        /// <param name="returnLatest">True to return the latest version when more match.</param>
        /// <param name="returnStub">True to return a stub without the content.</param>
        /// <returns>The maintainable, or null.</returns>
        IMaintainableMutableObject GetMutableMaintainable(IStructureReference query, bool returnLatest, bool returnStub);

        /// <summary>Gets the maintainables of the kind <see cref="IStructureReference.MaintainableStructureType"/> that match <paramref name="query"/>.</summary>
        /// <param name="query">The reference; a null agency, id or version matches any.</param>
        /// <param name="returnLatest">True to return only the latest version of each.</param>
        /// <param name="returnStub">True to return stubs without the content.</param>
        /// <returns>The maintainables.</returns>
        ISet<IMaintainableMutableObject> GetMutableMaintainables(IStructureReference query, bool returnLatest, bool returnStub);
    }
}
