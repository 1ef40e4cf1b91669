namespace Ralralor.Sri.Mapping.Api.Model
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Ralralor.Sri.Mapping.Api.Constant;

    /// <summary>
    /// The outcome of an action
    /// </summary>
    public class ActionResult : IActionResult
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ActionResult"/> class.
        /// </summary>
        /// <param name="code">The code.</param>
        /// <param name="status">The status.</param>
        /// <param name="exceptions">The errors.</param>
        /// <param name="messages">The messages.</param>
        public ActionResult(string code, StatusType status, IEnumerable<Exception> exceptions, IEnumerable<string> messages)
        {
            this.Code = code;
            this.Status = status;
            this.Exceptions = exceptions?.ToList() ?? new List<Exception>();
            this.Messages = messages?.ToList() ?? new List<string>();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ActionResult"/> class without errors.
        /// </summary>
        /// <param name="code">The code.</param>
        /// <param name="status">The status.</param>
        /// <param name="messages">The messages.</param>
        public ActionResult(string code, StatusType status, IEnumerable<string> messages)
            : this(code, status, null, messages)
        {
        }

        /// <inheritdoc />
        public string Code { get; }

        /// <inheritdoc />
        public StatusType Status { get; }

        /// <inheritdoc />
        public IList<Exception> Exceptions { get; }

        /// <inheritdoc />
        public IList<string> Messages { get; }
    }
}
