// Stand-in for the outside SDMX object model (Org.Sdmxsource): a data consumer scheme.
namespace Org.Sdmxsource.Sdmx.Api.Model.Objects.Base
{
    public interface IDataConsumerScheme : IMaintainableObject
    {
    }
}
