// Stand-in for the outside mapping store library (Ralralor.Sri.MappingStore.Store): the report of saving or deleting a structure.
namespace Ralralor.Sri.MappingStore.Store.Model
{
    using Org.Sdmxsource.Sdmx.Api.Model.Objects.Reference;

    /// <summary>The outcome of saving or deleting one structure, with a message naming it.</summary>
    public class ImportMessage
    {
        /// <summary>Initializes a new instance of the <see cref="ImportMessage"/> class.</summary>
        public ImportMessage(ImportMessageStatus status, IStructureReference structureReference, string message)
        {
            this.Status = status;
            this.StructureReference = structureReference;
            this.Message = message;
        }

        /// <summary>Gets the outcome.</summary>
        public ImportMessageStatus Status { get; }

        /// <summary>Gets the structure.</summary>
        public IStructureReference StructureReference { get; }

        /// <summary>Gets the message.</summary>
        public string Message { get; }
    }

    /// <summary>The report of one structure: its primary key (ARTEFACT.ART_ID, -1 when none) and its message.</summary>
    public class ArtefactImportStatus
    {
        /// <summary>Initializes a new instance of the <see cref="ArtefactImportStatus"/> class.</summary>
        public ArtefactImportStatus(long primaryKeyValue, ImportMessage importMessage)
        {
            this.PrimaryKeyValue = primaryKeyValue;
            this.ImportMessage = importMessage;
        }

        /// <summary>Gets the primary key of the structure in the store, or -1.</summary>
        public long PrimaryKeyValue { get; }

        /// <summary>Gets the message.</summary>
        public ImportMessage ImportMessage { get; }
    }
}
