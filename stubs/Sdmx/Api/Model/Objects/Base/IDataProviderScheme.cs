// Stand-in for the outside SDMX object model (Org.Sdmxsource): a data provider scheme.
namespace Org.Sdmxsource.Sdmx.Api.Model.Objects.Base
{
    /// <summary>A data provider scheme.</summary>
    public interface IDataProviderScheme : IMaintainableObject
    {
    }
}
