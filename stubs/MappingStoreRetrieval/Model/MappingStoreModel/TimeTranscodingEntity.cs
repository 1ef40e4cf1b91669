// Stand-in for the outside mapping store retrieval library (Ralralor.Sri.MappingStoreRetrieval): a TIME_TRANSCODING row of one frequency with its stored expression.
namespace Ralralor.Sri.MappingStoreRetrieval.Model.MappingStoreModel
{
    /// <summary>The time transcoding of one frequency as stored, before its expression is parsed.</summary>
    public class TimeTranscodingEntity
    {
        /// <summary>Initializes a new instance of the <see cref="TimeTranscodingEntity"/> class.</summary>
        /// <param name="frequency">The frequency code.</param>
        /// <param name="transcodingId">The TR_ID of the transcoding.</param>
        public TimeTranscodingEntity(string frequency, long transcodingId)
        {
            this.Frequency = frequency;
            this.TranscodingId = transcodingId;
        }

        /// <summary>Gets the frequency code.</summary>
        public string Frequency { get; }

        /// <summary>Gets the TR_ID of the transcoding.</summary>
        public long TranscodingId { get; }

        /// <summary>Gets or sets the stored expression, see <see cref="TimeExpressionParser"/>.</summary>
        public string Expression { get; set; }
    }
}
