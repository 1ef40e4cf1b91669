/*
 * Writes datasets, DDB connections and local codes as JSON objects through a CommonStreamWriter
 * that owns the JSON writer and handles brackets, ids and optional properties. Each override opens
 * one object, writes the ids, name and description, then the fields of its own type. A null entity
 * writes nothing. The static helpers take the common writer as an argument, so they can be called
 * without an instance. Entity types not overridden here fall back to
 * AbstractEntityStreamingWriter, which throws NotSupportedException.
 */
namespace Ralralor.Sri.Mapping.Api.Engine.Streaming
{
    using System;

    /// <summary>
    /// Writes DDB connections, datasets, dataset columns and local codes
    /// </summary>
    internal class DatasetStreamWriter : AbstractEntityStreamingWriter
    {
        /// <summary>
        /// The common writer
        /// </summary>
        private readonly CommonStreamWriter commonWriter;

        /// <summary>
        /// Initializes a new instance of the <see cref="DatasetStreamWriter"/> class.
        /// </summary>
        /// <param name="commonWriter">The common writer.</param>
        public DatasetStreamWriter(CommonStreamWriter commonWriter)
        {
            // EntityStreamingWriter gives the same common writer to all of its sibling writers, so
            // their objects land in one JSON stream.
            this.commonWriter = commonWriter ?? throw new ArgumentNullException(nameof(commonWriter));
        }

        /// <summary>
        /// Writes a dataset column as an object.
        /// </summary>
        /// <param name="commonWriter">The common writer.</param>
        /// <param name="column">The column.</param>
        public static void WriteDataSetColumn(CommonStreamWriter commonWriter, Model.DataSetColumnEntity column)
        {
            // The using block writes the closing brace when it exits.
            using (commonWriter.WriteStartObject())
            {
                commonWriter.WriteEntityId(column);
                commonWriter.WriteParentId(column);
                commonWriter.WriteSimpleNameable(column);
                // These three are written even when they hold default values, unlike the TryWrite
                // fields; WriteProperty writes an enum by its name.
                commonWriter.WriteProperty("lastRetrieval", column.LastRetrieval);
                commonWriter.WriteProperty("isMapped", column.IsMapped);
                commonWriter.WriteProperty("isTimePreFormatted", column.IsTimePreFormatted);
            }
        }

        /// <summary>
        /// Writes a local code as an object.
        /// </summary>
        /// <param name="commonWriter">The common writer.</param>
        /// <param name="localCode">The local code.</param>
        public static void WriteLocalCode(CommonStreamWriter commonWriter, Model.LocalCodeEntity localCode)
        {
            using (commonWriter.WriteStartObject())
            {
                commonWriter.WriteEntityId(localCode);
                commonWriter.WriteParentId(localCode);
                // TryWrite leaves out "id" when ObjectId is null or empty.
                commonWriter.TryWrite("id", localCode.ObjectId);
                commonWriter.WriteSimpleNameable(localCode);
            }
        }

        /// <inheritdoc />
        public override void Write(Model.DatasetEntity entity)
        {
            if (entity != null)
            {
                using (this.commonWriter.WriteStartObject())
                {
                    this.commonWriter.WriteEntityId(entity);
                    this.commonWriter.WriteParentId(entity);
                    this.commonWriter.WriteSimpleNameable(entity);
                    // Nothing is written while EntityId is empty. Otherwise href joins the
                    // non-empty parts with "/": StoreId "s1" and EntityId "7" give
                    // "s1/<section>/7", and a null StoreId gives "<section>/7".
                    this.commonWriter.WriteDetailsLinks(entity);
                    this.commonWriter.TryWrite("editorType", entity.EditorType);
                    this.commonWriter.TryWrite("query", entity.Query);
                    this.commonWriter.TryWrite("orderByClause", entity.OrderByClause);
                    this.commonWriter.TryWrite("jsonQuery", entity.JSONQuery);
                    // Permissions go through the JSON serializer, so a nested object is written
                    // whole and null becomes JSON null.
                    this.commonWriter.WritePropertyObject("permissions", entity.Permissions);
                }
            }
        }

        /// <inheritdoc />
        public override void Write(Model.DdbConnectionEntity entity)
        {
            if (entity != null)
            {
                using (this.commonWriter.WriteStartObject())
                {
                    this.commonWriter.WriteEntityId(entity);
                    this.commonWriter.WriteParentId(entity);
                    this.commonWriter.WriteSimpleNameable(entity);
                    this.commonWriter.WriteDetailsLinks(entity);
                    this.commonWriter.TryWrite("dbType", entity.DbType);
                    this.commonWriter.TryWrite("adoConnString", entity.AdoConnString);
                    this.commonWriter.WritePropertyObject("permissions", entity.Permissions);
                }
            }
        }

        /// <inheritdoc />
        public override void Write(Model.LocalCodeEntity entity)
        {
            if (entity != null)
            {
                // Uses the same static helper as other callers, so local codes look the same
                // wherever they are written.
                WriteLocalCode(this.commonWriter, entity);
            }
        }
    }
}
