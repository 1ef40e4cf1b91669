using System.Collections.Generic;
using System.Linq;
using System.Net;
using Ralralor.Sri.Mapping.Api.Constant;
using Ralralor.Sri.Mapping.Api.Model;
using Ralralor.Sri.MappingStore.Store;
using Ralralor.Sri.MappingStore.Store.Model;

namespace Ralralor.Sri.Mapping.MappingStore.Extension
{
    /// <summary>
    /// Turns the <see cref="ArtefactImportStatus"/> of saved structures into an <see cref="IActionResult"/>
    /// </summary>
    public static class ArtefactImportStatusExtension
    {
        /// <summary>
        /// Reports the import statuses, one message each; the result is an error if any structure was not imported.
        /// </summary>
        /// <param name="artefactImportStatuses">The artefact import statuses.</param>
        /// <returns>The <see cref="IActionResult"/></returns>
        public static IActionResult ToActionsResult(this IEnumerable<ArtefactImportStatus> artefactImportStatuses)
        {
            var messages = artefactImportStatuses.Select(status => status.ImportMessage).ToList();
            var texts = messages.Select(message => message.Message);
            if (messages.Any(message => message.Status == ImportMessageStatus.Error))
            {
                return new ActionResult("199", StatusType.Error, texts);
            }

            return new ActionResult(HttpStatusCode.OK.ToString(), StatusType.Success, texts);
        }
    }
}
