// Stand-in for the outside utility library (Ralralor.Sri.Utils): its serialization namespace, which
// QueryMetadataReaderWriter imports and calls nothing from. A namespace reaches other assemblies only
// through a type in it, hence the empty type below.
namespace Ralralor.Sri.Utils.Serialization
{
    internal static class SerializationNamespace
    {
    }
}
