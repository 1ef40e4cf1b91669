namespace Ralralor.Sri.Mapping.Api.Utils
{
    using System;
    using System.Threading;

    /// <summary>
    /// The state of one request, current in its async flow until disposed; scopes nest
    /// </summary>
    public sealed class SingleRequestScope : IDisposable
    {
        /// <summary>
        /// The current scope of the async flow
        /// </summary>
        private static readonly AsyncLocal<SingleRequestScope> _current = new AsyncLocal<SingleRequestScope>();

        /// <summary>
        /// The scope that was current before this one
        /// </summary>
        private readonly SingleRequestScope _previous;

        /// <summary>
        /// Initializes a new instance of the <see cref="SingleRequestScope"/> class and makes it current.
        /// </summary>
        public SingleRequestScope()
        {
            this._previous = _current.Value;
            _current.Value = this;
        }

        /// <summary>Gets the current scope, or null.</summary>
        public static SingleRequestScope Current => _current.Value;

        /// <summary>Gets or sets a value indicating whether only the root entity of the request is recorded.</summary>
        public bool RecordOnlyRoot { get; set; }

        /// <summary>Gets the authorization decided for the request, or null if none was.</summary>
        public bool? AuthorizationState { get; private set; }

        /// <summary>
        /// Sets the authorization of the request unless it was set already.
        /// </summary>
        /// <param name="authorized">Whether the request is authorized.</param>
        /// <returns><c>true</c> if it was set by this call.</returns>
        public bool TrySetAuthorizationState(bool authorized)
        {
            if (this.AuthorizationState.HasValue)
            {
                return false;
            }

            this.AuthorizationState = authorized;
            return true;
        }

        /// <summary>
        /// Makes the previous scope current again.
        /// </summary>
        public void Dispose()
        {
            if (_current.Value == this)
            {
                _current.Value = this._previous;
            }
        }
    }
}
