/*
 * Looks up a key in the running application's resources and returns it as T, unwrapping a
 * per-platform value through its conversion to T, or default when the app, resources, key or type
 * don't match.
 */
using Xamarin.Forms;

namespace Pelritro.Mobile.LorlaRex
{
    public static class ResourceHelper
    {
        public static T FindResource<T>(string resourceKey)
        {
            if (Application.Current?.Resources != null &&
                Application.Current.Resources.TryGetValue(resourceKey, out var resource))
            {
                if (resource is T castedResource)
                    return castedResource;
                if (resource is OnPlatform<T> platformResource) return platformResource;
            }

            return default;
        }
    }
}
