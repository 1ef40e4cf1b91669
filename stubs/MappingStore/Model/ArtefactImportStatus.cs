// Stand-in for the outside mapping store library (Ralralor.Sri.MappingStore.Store): the report of saving or deleting a structure.
namespace Ralralor.Sri.MappingStore.Store.Model
{
    public class ImportMessage
    {
        public ImportMessage(ImportMessageStatus status, string message)
        {
            this.Status = status;
            this.Message = message;
        }

        public ImportMessageStatus Status { get; }

        public string Message { get; }
    }

    public class ArtefactImportStatus
    {
        public ArtefactImportStatus(long primaryKeyValue, ImportMessage importMessage)
        {
            this.PrimaryKeyValue = primaryKeyValue;
            this.ImportMessage = importMessage;
        }

        public long PrimaryKeyValue { get; }

        public ImportMessage ImportMessage { get; }
    }
}
