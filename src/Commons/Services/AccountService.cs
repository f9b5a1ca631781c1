using Newtonsoft.Json;

namespace Pelritro.Xamarin.Forms.Commons.Services
{
    /// <summary>
    /// Keeps the signed-in account as JSON in the preferences under its key, so it survives a
    /// restart.
    /// </summary>
    public class AccountService<T> where T : class
    {
        private readonly string _storageKey;

        public AccountService(string storageKey)
        {
            _storageKey = storageKey;
        }

        public bool IsLoggedIn => GetAccountInfo() != null;

        public T GetAccountInfo()
        {
            var json = global::Xamarin.Essentials.Preferences.Get(_storageKey, "");
            return string.IsNullOrEmpty(json) ? null : JsonConvert.DeserializeObject<T>(json);
        }

        public void SetAccountInfo(T accountInfo)
        {
            global::Xamarin.Essentials.Preferences.Set(_storageKey, JsonConvert.SerializeObject(accountInfo));
        }

        public void Clear()
        {
            global::Xamarin.Essentials.Preferences.Remove(_storageKey);
        }
    }
}
