using System;
using System.Collections.Generic;
using Ralralor.Sri.Mapping.Api.Constant;

namespace Ralralor.Sri.Mapping.Api.Engine.Streaming
{
    public class LocalCodeWriter : ILocalDataWriter
    {
        private readonly ILocalDataWriter _decoratedWriter;
        private readonly Model.DataSetColumnEntity[] _datasetColumns;
        private readonly Dictionary<string, string>[] _descriptions;

        /// <summary>
        /// Initializes a new instance of the <see cref="LocalCodeWriter"/> class.
        /// </summary>
        /// <param name="writer">The writer.</param>
        /// <param name="datasetColumns">The dataset columns.</param>
        /// <param name="descriptions">The descriptions.</param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="writer"/> is <c>null</c>
        /// or
        /// <paramref name="datasetColumns"/> is <c>null</c>
        /// </exception>
        public LocalCodeWriter(ILocalDataWriter writer, Model.DataSetColumnEntity[] datasetColumns, Dictionary<string, Dictionary<string, string>> descriptions)
        {
            if (writer == null)
            {
                throw new ArgumentNullException(nameof(writer));
            }

            if (datasetColumns == null)
            {
                throw new ArgumentNullException(nameof(datasetColumns));
            }

            this._decoratedWriter = writer;
            this._datasetColumns = datasetColumns;
            this._descriptions = new Dictionary<string, string>[datasetColumns.Length];
            for (int i = 0; i < datasetColumns.Length; i++)
            {
                string columnName = datasetColumns[i].Name;
                this._descriptions[i] = null;
                if (descriptions.TryGetValue(columnName, out Dictionary<string, string> descriptionsPerColumn))
                {
                    _descriptions[i] = descriptionsPerColumn;
                }
            }
        }

        /// <summary>
        /// Dispose for this use
        /// </summary>
        public void Dispose()
        {
        }

        /// <summary>
        /// Writes the <b>properties</b> of the column name provided.
        /// </summary>
        /// <param name="columnName">Name of the column.</param>
        /// <param name="valueDescriptions">The value descriptions that maps the values to code values.</param>
        public void SetDescriptions(string columnName, Dictionary<string, string> valueDescriptions)
        {
            this._decoratedWriter.SetDescriptions(columnName, valueDescriptions);
        }

        /// <summary>
        /// Checks the columns against the dataset columns and starts the message with the dataset columns.
        /// </summary>
        /// <param name="columns">The columns.</param>
        /// <param name="start">The start index.</param>
        /// <param name="end">The end index.</param>
        /// <exception cref="System.ArgumentException">Expected number of columns to be equal to dataset columns provided to the constructor which is  + this._datasetColumns.Length</exception>
        public void StartMessage(IList<string> columns, int start, int end)
        {
            if (columns.Count != this._datasetColumns.Length)
            {
                throw new ArgumentException("Expected number of columns to be equal to dataset columns provided to the constructor which is " + this._datasetColumns.Length, nameof(columns));
            }

            for (int i = 0; i < columns.Count; i++)
            {
                if (!columns[i].Equals(this._datasetColumns[i].Name))
                {
                	throw new ArgumentException($"Expected order of columns to be equal to dataset columns but at position {i} at method provided '{columns[i]}' vs constuctor provided '{this._datasetColumns[i].Name}'  " + this._datasetColumns.Length, nameof(columns)); 
                }
            }

            this._decoratedWriter.StartMessage(this._datasetColumns, start, end);
        }

        public void StartMessage(IList<Model.DataSetColumnEntity> columns, int start, int end)
        {
            this._decoratedWriter.StartMessage(columns, start, end);
        }

        /// <summary>
        /// Writes the errors.
        /// </summary>
        /// <param name="errorMessages">The error messages.</param>
        public void WriteErrors(IList<string> errorMessages)
        {
            this._decoratedWriter.WriteErrors(errorMessages);
        }

        /// <summary>
        /// Writes the property.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="value">The value.</param>
        public void WriteProperty(string name, object value)
        {
            this._decoratedWriter.WriteProperty(name, value);
        }

        public void WriteRow(params string[] values)
        {
            if (values == null)
            {
                throw new ArgumentNullException(nameof(values));
            }

            if (values.Length != this._datasetColumns.Length)
            {
                throw new ArgumentException($"Expected number of values {values.Length} to be equal to dataset columns provided to the constructor which is " + this._datasetColumns.Length, nameof(values));
            }

            Model.LocalCodeEntity[] result = new Model.LocalCodeEntity[values.Length];
            for (var index = 0; index < values.Length; index++)
            {
                string value = values[index];

                var localCodeEntity = new Model.LocalCodeEntity
                {
                    ObjectId = value,
                    ParentId = this._datasetColumns[index].EntityId
                };

                if (this._descriptions[index] != null && this._descriptions[index].TryGetValue(value, out string description))
                {
                    localCodeEntity.Name = description;
                }

                result[index] = localCodeEntity;
            }

            this._decoratedWriter.WriteRow(result);
        }

        public void WriteRow(params Model.LocalCodeEntity[] values)
        {
            this._decoratedWriter.WriteRow(values);
        }

        public void WriteStatus(StatusType status, string message)
        {
            this._decoratedWriter.WriteStatus(status, message);
        }
    }
}
