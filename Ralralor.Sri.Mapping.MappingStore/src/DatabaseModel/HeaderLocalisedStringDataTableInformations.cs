namespace Ralralor.Sri.Mapping.MappingStore.DatabaseModel
{
    /// <summary>The columns of HEADER_LOCALISED_STRING, whose owner is a header, a party or a contact</summary>
    public static class HeaderLocalisedStringDataTableInformations
    {
        /// <summary>HEADER_ID.</summary>
        public static readonly DataColumnInformation HeaderId = new DataColumnInformation("HEADER_ID", "HeaderId");

        /// <summary>PARTY_ID.</summary>
        public static readonly DataColumnInformation PartyId = new DataColumnInformation("PARTY_ID", "PartyId");

        /// <summary>CONTACT_ID.</summary>
        public static readonly DataColumnInformation ContactId = new DataColumnInformation("CONTACT_ID", "ContactId");

        /// <summary>TYPE, e.g. Name.</summary>
        public static readonly DataColumnInformation Type = new DataColumnInformation("TYPE", "Type");

        /// <summary>LANGUAGE.</summary>
        public static readonly DataColumnInformation Language = new DataColumnInformation("LANGUAGE", "Language");

        /// <summary>TEXT.</summary>
        public static readonly DataColumnInformation Text = new DataColumnInformation("TEXT", "Text");
    }
}
