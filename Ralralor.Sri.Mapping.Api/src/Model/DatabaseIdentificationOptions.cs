namespace Ralralor.Sri.Mapping.Api.Model
{
    /// <summary>
    /// Identifies a mapping store database
    /// </summary>
    public class DatabaseIdentificationOptions
    {
        /// <summary>Gets or sets the store id.</summary>
        public string StoreId { get; set; }
    }
}
