namespace Ralralor.Sri.Mapping.MappingStore.DatabaseModel
{
    /// <summary>The columns of CONTACT</summary>
    public static class ContactDataTableInfo
    {
        /// <summary>PARTY_ID.</summary>
        public static readonly DataColumnInformation PartyId = new DataColumnInformation("PARTY_ID", "PartyId");
    }
}
