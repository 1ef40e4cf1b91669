namespace Ralralor.Sri.Mapping.MappingStore.DatabaseModel
{
    /// <summary>The columns of CONTACT_DETAIL</summary>
    public static class ContactDetailsDataTableInfo
    {
        /// <summary>CONTACT_ID.</summary>
        public static readonly DataColumnInformation ContactId = new DataColumnInformation("CONTACT_ID", "ContactId");

        /// <summary>TYPE, e.g. Email.</summary>
        public static readonly DataColumnInformation Type = new DataColumnInformation("TYPE", "Type");

        /// <summary>VALUE.</summary>
        public static readonly DataColumnInformation Value = new DataColumnInformation("VALUE", "Value");
    }
}
