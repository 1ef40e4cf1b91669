namespace Ralralor.Sri.Mapping.Api.Model
{
    using System.Collections.Generic;
    using Org.Sdmxsource.Util;
    using Ralralor.Sri.Mapping.Api.Constant;
    using Ralralor.Sri.Mapping.Api.Model.AdvancedTime;

    /// <summary>
    /// The transcoding of a component mapping; its parent is the component mapping
    /// </summary>
    public class TranscodingEntity : Entity
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TranscodingEntity"/> class.
        /// </summary>
        public TranscodingEntity()
            : base(EntityType.Transcoding)
        {
        }

        /// <summary>Gets or sets the expression.</summary>
        public string Expression { get; set; }

        /// <summary>Gets or sets the scripts.</summary>
        public IList<TranscodingScriptEntity> Script { get; set; }

        /// <summary>Gets or sets the time transcodings, one per frequency.</summary>
        public IList<TimeTranscodingEntity> TimeTranscoding { get; set; }

        /// <summary>Gets or sets the advanced time transcoding.</summary>
        public TimeTranscodingAdvancedEntity AdvancedTimeTranscoding { get; set; }

        /// <summary>
        /// Determines whether the transcoding has scripts.
        /// </summary>
        /// <returns><c>true</c> if it has at least one script.</returns>
        public bool HasScript()
        {
            return this.Script.ValidCollection();
        }

        /// <summary>
        /// Determines whether the transcoding has time transcodings.
        /// </summary>
        /// <returns><c>true</c> if it has at least one time transcoding.</returns>
        public bool HasTimeTrascoding()
        {
            return this.TimeTranscoding.ValidCollection();
        }
    }
}
