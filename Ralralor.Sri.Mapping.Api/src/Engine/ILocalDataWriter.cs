namespace Ralralor.Sri.Mapping.Api.Engine
{
    using System;
    using System.Collections.Generic;
    using Ralralor.Sri.Mapping.Api.Constant;
    using Ralralor.Sri.Mapping.Api.Model;

    /// <summary>
    /// Writes the rows of a dataset: the columns, properties, rows and errors
    /// </summary>
    public interface ILocalDataWriter : IDisposable
    {
        /// <summary>
        /// Sets the descriptions of the values of a column.
        /// </summary>
        /// <param name="columnName">The column name.</param>
        /// <param name="valueDescriptions">The value to its description.</param>
        void SetDescriptions(string columnName, Dictionary<string, string> valueDescriptions);

        /// <summary>
        /// Starts the message with the column names.
        /// </summary>
        /// <param name="columns">The column names.</param>
        /// <param name="start">The start index, -1 for the first row.</param>
        /// <param name="end">The end index, -1 for the last row.</param>
        void StartMessage(IList<string> columns, int start, int end);

        /// <summary>
        /// Starts the message with the dataset columns.
        /// </summary>
        /// <param name="columns">The dataset columns.</param>
        /// <param name="start">The start index, -1 for the first row.</param>
        /// <param name="end">The end index, -1 for the last row.</param>
        void StartMessage(IList<DataSetColumnEntity> columns, int start, int end);

        /// <summary>
        /// Writes the errors.
        /// </summary>
        /// <param name="errorMessages">The error messages.</param>
        void WriteErrors(IList<string> errorMessages);

        /// <summary>
        /// Writes a property.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="value">The value.</param>
        void WriteProperty(string name, object value);

        /// <summary>
        /// Writes a row of values.
        /// </summary>
        /// <param name="values">The values.</param>
        void WriteRow(params string[] values);

        /// <summary>
        /// Writes a row of local codes.
        /// </summary>
        /// <param name="values">The local codes.</param>
        void WriteRow(params LocalCodeEntity[] values);

        /// <summary>
        /// Writes a status.
        /// </summary>
        /// <param name="status">The status.</param>
        /// <param name="message">The message.</param>
        void WriteStatus(StatusType status, string message);
    }
}
