// Stand-in for the outside mapping store retrieval library (Ralralor.Sri.MappingStoreRetrieval): the period codes of one frequency.
namespace Ralralor.Sri.MappingStoreRetrieval.Model
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;

    /// <summary>The SDMX period codes of one frequency, e.g. Q1 to Q4.</summary>
    public class PeriodObject
    {
        /// <summary>Initializes a new instance of the <see cref="PeriodObject"/> class.</summary>
        /// <param name="codes">The period codes.</param>
        public PeriodObject(IEnumerable<string> codes)
        {
            this.Codes = new ReadOnlyCollection<string>(codes.ToList());
        }

        /// <summary>Gets the period codes.</summary>
        public IList<string> Codes { get; }
    }
}
