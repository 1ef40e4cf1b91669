namespace Ralralor.Sri.Plugin.Editor.QueryEditor.Interfaces
{
  /// <summary>
  /// A cross join between two tables.
  /// </summary>
  public interface ICrossJoinRelation : IRelationBase
  {
  }
}
