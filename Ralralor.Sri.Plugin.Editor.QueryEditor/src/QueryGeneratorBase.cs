using Ralralor.Sri.Plugin.Editor.QueryEditor.Interfaces;

namespace Ralralor.Sri.Plugin.Editor.QueryEditor
{
  /// <summary>
  /// Base of the query generators.
  /// </summary>
  public abstract class QueryGeneratorBase
  {
    /// <summary>
    /// The table that receives the columns of merged tables.
    /// </summary>
    public class CompositeTableInstance : TableInstance
    {
      /// <summary>
      /// Initializes a new instance of the <see cref="CompositeTableInstance"/> class.
      /// </summary>
      /// <param name="queryMetadata">The query metadata.</param>
      public CompositeTableInstance(IQueryMetadata queryMetadata) : base(queryMetadata)
      {
      }
    }
  }
}
