using Ralralor.Sri.Utils.Serialization;
using Newtonsoft.Json;
using Formatting = Newtonsoft.Json.Formatting;

namespace Ralralor.Sri.Plugin.Editor.QueryEditor
{
  /// <summary>
  /// This class is used to Write and Read a query.
  /// </summary>
  public class QueryMetadataReaderWriter : QueryMetadataReaderWriterBase
  {
  }
}
