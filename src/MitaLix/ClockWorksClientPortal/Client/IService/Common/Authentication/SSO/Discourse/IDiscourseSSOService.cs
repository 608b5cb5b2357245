using System.Threading.Tasks;
using MitaLix.ClockWorksClientPortal.Entity.Common.Authentication;

namespace MitaLix.ClockWorksClientPortal.Client.IService.Common.Authentication.SSO.Discourse
{
    public interface IDiscourseSSOService
    {
        /// <summary>
        /// Has the back end check the forum's signed payload for the signed-in user and answer with
        /// the forum address that signs them in there.
        /// </summary>
        Task<DiscourseSSOResultModel> TryAuthenticate(string payload, string sig);
    }
}
