namespace Ralralor.Sri.Mapping.Api.Model
{
    using System.Collections.Generic;

    /// <summary>
    /// A JSON patch, a list of operations
    /// </summary>
    public class PatchRequest : List<PatchDocument>
    {
    }
}
