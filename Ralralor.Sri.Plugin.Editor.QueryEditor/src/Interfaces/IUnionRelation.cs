namespace Ralralor.Sri.Plugin.Editor.QueryEditor.Interfaces
{
  /// <summary>
  /// A union of one table into another.
  /// </summary>
  public interface IUnionRelation : IRelationBase
  {
  }
}
