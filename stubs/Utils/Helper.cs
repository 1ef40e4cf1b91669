// Stand-in for the outside utility library (Ralralor.Sri.Utils): its helper namespace, which EntityCloneHelper
// and AdvanceTimeTranscodingRetriever import and call nothing from. A namespace reaches other assemblies only
// through a type in it, hence the empty type below.
namespace Ralralor.Sri.Utils.Helper
{
    internal static class HelperNamespace
    {
    }
}
