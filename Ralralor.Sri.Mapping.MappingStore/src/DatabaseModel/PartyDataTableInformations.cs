namespace Ralralor.Sri.Mapping.MappingStore.DatabaseModel
{
    /// <summary>The columns of PARTY</summary>
    public static class PartyDataTableInformations
    {
        /// <summary>ID, the party id.</summary>
        public static readonly DataColumnInformation Id = new DataColumnInformation("ID", "Id");

        /// <summary>TYPE, Sender or Receiver.</summary>
        public static readonly DataColumnInformation Type = new DataColumnInformation("TYPE", "Type");

        /// <summary>HEADER_ID.</summary>
        public static readonly DataColumnInformation HeaderId = new DataColumnInformation("HEADER_ID", "HeaderId");
    }
}
