// Stand-in for the outside SDMX object model (Org.Sdmxsource): a data provider scheme.
namespace Org.Sdmxsource.Sdmx.Api.Model.Objects.Base
{
    public interface IDataProviderScheme : IMaintainableObject
    {
    }
}
