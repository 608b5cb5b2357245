/*
 * Wraps each value together with its expiry in the browser's local storage, and drops the value on
 * the first read after that time.
 */
using System;
using System.Threading.Tasks;
using Blazored.LocalStorage;
using MitaLix.ClockWorksClientPortal.Client.IService.Common.LocalStorage;

namespace MitaLix.ClockWorksClientPortal.Client.Service.Common.LocalStorage
{
    public class LocalStorageTimeSensitiveService : ILocalStorageTimeSensitiveService
    {
        /// <summary>
        /// The shape stored under each key, holding the value and its expiry as one object.
        /// </summary>
        public class TimeSensitiveItem
        {
            public string Value { get; set; }
            public DateTime ExpiresUtc { get; set; }
        }

        private readonly ILocalStorageService _localStorage;

        public LocalStorageTimeSensitiveService(ILocalStorageService localStorage)
        {
            _localStorage = localStorage;
        }

        public async Task SetItemAsync(string key, string value, DateTime expiresUtc)
        {
            // A Local or Unspecified DateTime is converted to UTC so that the later comparison
            // with DateTime.UtcNow compares like with like.
            await _localStorage.SetItemAsync(key, new TimeSensitiveItem { Value = value, ExpiresUtc = expiresUtc.ToUniversalTime() });
        }

        public async Task<string> GetItemAsync(string key)
        {
            var item = await _localStorage.GetItemAsync<TimeSensitiveItem>(key);
            if (item == null) return null;
            // The expiry must be strictly later than now. An item that expires at 12:00:00 UTC
            // returns its value when read at 11:59, but when read at 12:00:00 it is removed and
            // null is returned.
            if (item.ExpiresUtc > DateTime.UtcNow) return item.Value;
            await _localStorage.RemoveItemAsync(key);
            return null;
        }

        public async Task RemoveItemAsync(string key)
        {
            await _localStorage.RemoveItemAsync(key);
        }
    }
}
