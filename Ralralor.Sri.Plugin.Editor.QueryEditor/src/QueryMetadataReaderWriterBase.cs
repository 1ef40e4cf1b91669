using Ralralor.Sri.Plugin.Editor.QueryEditor.Interfaces;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Linq;

namespace Ralralor.Sri.Plugin.Editor.QueryEditor
{
  /// <summary>
  /// Writes a query as the JSON session that <see cref="JsonFormatExtractor"/> reads, and reads it back.
  /// </summary>
  public abstract class QueryMetadataReaderWriterBase
  {
    /// <summary>
    /// Reads a JSON session into a new query.
    /// </summary>
    /// <param name="text">The JSON session.</param>
    /// <returns>The new query.</returns>
    public IQueryMetadata Read(string text)
    {
      var extractor = new JsonFormatExtractor(
        new QueryMetadata(),
        new Dictionary<string, ITableInstance>(),
        new Dictionary<string, ITableInstance>(),
        new Dictionary<string, int>(),
        new Dictionary<string, IColumnInstance>());
      return extractor.Read(text);
    }

    /// <summary>
    /// Writes a query as a JSON session.
    /// </summary>
    /// <param name="queryMetadata">The query.</param>
    /// <returns>The JSON session.</returns>
    public string Write(IQueryMetadata queryMetadata)
    {
      var dataset = new JObject(
        new JProperty("TableInstances", Children("TableInstance", queryMetadata.TableInstances.Select(t => new JObject(
          new JProperty("ID", t.ID),
          new JProperty("Name", t.Name),
          new JProperty("XCoordinate", t.XCoordinate),
          new JProperty("YCoordinate", t.YCoordinate),
          new JProperty("ColumnInstanceRefs", Children("ColumnInstanceRef", t.ColumnInstances.Select(c => new JObject(
            new JProperty("ID", c.ID),
            new JProperty("Index", c.Index))))))))),
        new JProperty("ColumnInstances", Children("ColumnInstance", queryMetadata.ColumnInstances.Select(c => new JObject(
          new JProperty("ID", c.ID),
          new JProperty("Name", c.Name),
          new JProperty("Type", c.Type),
          new JProperty("IsPrimaryKey", c.IsPrimaryKey),
          new JProperty("IsReturned", c.IsReturned),
          new JProperty("IsFixedValue", c.IsFixedValue),
          new JProperty("FixedValue", c.FixedValue))))),
        new JProperty("Relations", Children("Relation", queryMetadata.Relations.Select(r => new JObject(
          new JProperty("TableInstanceRefFrom", r.TableInstanceFrom.ID),
          new JProperty("TableInstanceRefTo", r.TableInstanceTo.ID),
          new JProperty("ColumnMapping", new JArray(r.ColumnMappings.Select(m => new JObject(
            new JProperty("ColumnInstanceRefFrom", m.ColumnInstanceFrom.ID),
            new JProperty("ColumnInstanceRefTo", m.ColumnInstanceTo.ID))))))))),
        new JProperty("ColumnTableReferences", Children("ColumnTableReference", queryMetadata.ColumnTableReferences.Select(r => new JObject(
          new JProperty("ColumnInstanceRef", r.ColumnInstance.ID),
          new JProperty("TableInstanceRef", r.TableInstance.ID))))),
        new JProperty("Constraints", Children("AllowedValues", queryMetadata.Constraints.Select(WriteAllowedValues))),
        new JProperty("TableConstraints", Children("TableConstraint", queryMetadata.TableInstances.Where(t => t.Constraints.Count > 0).Select(t => new JObject(
          new JProperty("TableInstanceRef", t.ID),
          new JProperty("AllowedValues", new JArray(t.Constraints.Select(WriteAllowedValues))))))),
        new JProperty("Unions", Children("UnionRelation", queryMetadata.UnionRelations.Select(WriteTablePair))),
        new JProperty("CrossJoins", Children("CrossRelation", queryMetadata.CrossJoinRelations.Select(WriteTablePair))));

      // Merged columns are read back only when both generated columns are set.
      ColumnsMergingCollection merging = queryMetadata.ColumnsMerging;
      if (merging.GeneratedDimensionColumnInstance != null && merging.GeneratedMeasureColumnInstance != null)
      {
        dataset.Add("ColumnsMerging", new JObject(
          new JProperty("GeneratedDimensionColumnInstanceRef", merging.GeneratedDimensionColumnInstance.ID),
          new JProperty("GeneratedMeasureColumnInstanceRef", merging.GeneratedMeasureColumnInstance.ID),
          new JProperty("ColumnInstanceRef", new JArray(merging.Select(c => new JObject(new JProperty("ID", c.ID)))))));
      }

      return new JObject(new JProperty("Dataset", dataset)).ToString(Formatting.None);
    }

    /// <summary>
    /// Gets an object holding <paramref name="elements"/> as an array named <paramref name="name"/>.
    /// </summary>
    /// <param name="name">The element name.</param>
    /// <param name="elements">The elements.</param>
    /// <returns>The object.</returns>
    private static JObject Children(string name, IEnumerable<JObject> elements)
    {
      return new JObject(new JProperty(name, new JArray(elements)));
    }

    /// <summary>
    /// Writes a constraint with its values.
    /// </summary>
    /// <param name="allowedValues">The constraint.</param>
    /// <returns>The constraint element.</returns>
    private static JObject WriteAllowedValues(IAllowedValues allowedValues)
    {
      return new JObject(
        new JProperty("ColumnInstanceRef", allowedValues.ColumnInstance.ID),
        new JProperty("logicalOperator", allowedValues.LogicalOperator.ToString()),
        new JProperty("Value", new JArray(allowedValues.Values.Select(v => new JObject(
          new JProperty("operator", v.Operator),
          new JProperty("text", v.Text))))));
    }

    /// <summary>
    /// Writes the two tables of a union or a cross join.
    /// </summary>
    /// <param name="relation">The relation.</param>
    /// <returns>The relation element.</returns>
    private static JObject WriteTablePair(IRelationBase relation)
    {
      return new JObject(
        new JProperty("TableInstanceRefFrom", relation.TableInstanceFrom.ID),
        new JProperty("TableInstanceRefTo", relation.TableInstanceTo.ID));
    }
  }
}
