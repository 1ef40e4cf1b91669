// Stand-in for the outside mapping store retrieval library (Ralralor.Sri.MappingStoreRetrieval): a TIME_TRANSCODING row of one frequency with its stored expression.
namespace Ralralor.Sri.MappingStoreRetrieval.Model.MappingStoreModel
{
    public class TimeTranscodingEntity
    {
        public TimeTranscodingEntity(string frequency, long transcodingId)
        {
            this.Frequency = frequency;
            this.TranscodingId = transcodingId;
        }

        public string Frequency { get; }

        public long TranscodingId { get; }

        public string Expression { get; set; }
    }
}
