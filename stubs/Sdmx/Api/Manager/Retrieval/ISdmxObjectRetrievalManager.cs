// Stand-in for the outside SDMX object model (Org.Sdmxsource): reading structures.
namespace Org.Sdmxsource.Sdmx.Api.Manager.Retrieval
{
    using System.Collections.Generic;
    using Org.Sdmxsource.Sdmx.Api.Model.Objects;
    using Org.Sdmxsource.Sdmx.Api.Model.Objects.Reference;
    using Org.Sdmxsource.Sdmx.Api.Model.Query;

    public interface ISdmxObjectRetrievalManager
    {
        T GetMaintainableObject<T>(IMaintainableRefObject maintainableReference)
            where T : class, IMaintainableObject;

        T GetMaintainableObject<T>(IMaintainableRefObject maintainableReference, bool returnStub, bool returnLatest)
            where T : class, IMaintainableObject;

        ISet<T> GetMaintainableObjects<T>()
            where T : class, IMaintainableObject;

        ISdmxObjects GetMaintainables(IRestStructureQuery query);
    }
}
