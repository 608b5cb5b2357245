using System;
using System.Threading.Tasks;

namespace MitaLix.ClockWorksClientPortal.Client.IService.Common.LocalStorage
{
    /// <summary>
    /// Values kept in the browser's local storage until a given time.
    /// </summary>
    public interface ILocalStorageTimeSensitiveService
    {
        Task SetItemAsync(string key, string value, DateTime expiresUtc);

        /// <summary>
        /// The value, or null when there is none or it has expired; an expired value is removed.
        /// </summary>
        Task<string> GetItemAsync(string key);

        Task RemoveItemAsync(string key);
    }
}
