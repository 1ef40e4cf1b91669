namespace Ralralor.Sri.Mapping.Api.Model
{
    using System;
    using System.Collections.Generic;
    using Ralralor.Sri.Mapping.Api.Constant;

    /// <summary>
    /// The outcome of an action
    /// </summary>
    public interface IActionResult
    {
        /// <summary>Gets the code, e.g. an HTTP status.</summary>
        string Code { get; }

        /// <summary>Gets the status.</summary>
        StatusType Status { get; }

        /// <summary>Gets the errors.</summary>
        IList<Exception> Exceptions { get; }

        /// <summary>Gets the messages.</summary>
        IList<string> Messages { get; }
    }
}
