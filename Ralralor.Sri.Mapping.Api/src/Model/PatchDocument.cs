namespace Ralralor.Sri.Mapping.Api.Model
{
    using System;

    /// <summary>
    /// One operation of a JSON patch
    /// </summary>
    public class PatchDocument
    {
        /// <summary>Gets or sets the operation, e.g. replace.</summary>
        public string Op { get; set; }

        /// <summary>Gets or sets the path, e.g. /receiver/1/contact/name.</summary>
        public string Path { get; set; }

        /// <summary>Gets or sets the value.</summary>
        public object Value { get; set; }

        /// <summary>
        /// Determines whether the path ends with the specified segments.
        /// </summary>
        /// <param name="path">The last segments, e.g. contact/name.</param>
        /// <returns><c>true</c> if the path ends with them.</returns>
        public bool HasPath(string path)
        {
            return this.Path != null && ("/" + this.Path.Trim('/')).EndsWith("/" + path, StringComparison.OrdinalIgnoreCase);
        }
    }
}
