/*
 * Contract for asking the user to allow tracking and for reading whether tracking is allowed.
 */
using System.Threading.Tasks;

namespace Pelritro.Mobile.Lorlarex.Commons.Utils.Contracts
{
    public interface IAppTrackingPromptService
    {
        System.Threading.Tasks.Task<bool> RequestTrackingAuthorization();
        bool IsTrackingAllowed();
    }
}
