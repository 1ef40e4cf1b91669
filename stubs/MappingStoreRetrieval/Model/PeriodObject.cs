// Stand-in for the outside mapping store retrieval library (Ralralor.Sri.MappingStoreRetrieval): the period codes of one frequency.
namespace Ralralor.Sri.MappingStoreRetrieval.Model
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;

    public class PeriodObject
    {
        public PeriodObject(IEnumerable<string> codes)
        {
            this.Codes = new ReadOnlyCollection<string>(codes.ToList());
        }

        public IList<string> Codes { get; }
    }
}
