// Stand-in for Xamarin.Essentials: the served package is only a reference build that throws off the
// phone, so the device APIs the app calls are here. stubs/Phone sets their state (screen, location,
// data folder, main thread) and answers the permission dialogs on its screen.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace Xamarin.Essentials
{
    public struct DisplayInfo
    {
        public DisplayInfo(double width, double height, double density)
        {
            Width = width;
            Height = height;
            Density = density;
        }

        public double Width { get; }
        public double Height { get; }
        public double Density { get; }
    }

    public static class DeviceDisplay
    {
        /// <summary>
        /// Stays 1080 by 1920 at density 3 until the phone sets it; the package reads the device's
        /// own display and offers no setter.
        /// </summary>
        public static DisplayInfo MainDisplayInfo { get; set; } = new DisplayInfo(1080, 1920, 3);
    }

    public struct DevicePlatform : IEquatable<DevicePlatform>
    {
        readonly string _name;

        DevicePlatform(string name) => _name = name;

        public static DevicePlatform Android { get; } = new DevicePlatform("Android");

        public bool Equals(DevicePlatform other) => _name == other._name;
        public override bool Equals(object obj) => obj is DevicePlatform other && Equals(other);
        public override int GetHashCode() => _name?.GetHashCode() ?? 0;
        public override string ToString() => _name ?? "";
        public static bool operator ==(DevicePlatform left, DevicePlatform right) => left.Equals(right);
        public static bool operator !=(DevicePlatform left, DevicePlatform right) => !left.Equals(right);
    }

    public static class DeviceInfo
    {
        public static DevicePlatform Platform => DevicePlatform.Android;
    }

    public static class FileSystem
    {
        public static string AppDataDirectory { get; set; } = Path.GetTempPath();
    }

    /// <summary>Kept as JSON in a file of the data folder, so values survive a restart.</summary>
    public static class Preferences
    {
        static readonly object Gate = new object();

        static string FilePath => Path.Combine(FileSystem.AppDataDirectory, "preferences.json");

        public static string Get(string key, string defaultValue) => Read().TryGetValue(key, out var value) ? value : defaultValue;

        public static void Set(string key, string value) => Update(values => values[key] = value);

        public static void Set(string key, DateTime value) => Set(key, value.ToBinary().ToString());

        public static void Remove(string key) => Update(values => values.Remove(key));

        static Dictionary<string, string> Read()
        {
            lock (Gate)
                return File.Exists(FilePath)
                    ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(FilePath))
                    : new Dictionary<string, string>();
        }

        static void Update(Action<Dictionary<string, string>> change)
        {
            lock (Gate)
            {
                var values = Read();
                change(values);
                File.WriteAllText(FilePath, JsonConvert.SerializeObject(values));
            }
        }
    }

    public static class MainThread
    {
        /// <summary>The main thread's context, set by the phone.</summary>
        public static SynchronizationContext Context { get; set; }

        /// <summary>
        /// With no context set, every thread counts as the main one; the package checks the
        /// platform's UI thread instead.
        /// </summary>
        public static bool IsMainThread => Context == null || SynchronizationContext.Current == Context;

        public static void BeginInvokeOnMainThread(Action action)
        {
            if (IsMainThread)
                action();
            else
                Context.Post(_ => action(), null);
        }
    }

    public enum PermissionStatus
    {
        Unknown,
        Denied,
        Disabled,
        Granted,
        Restricted
    }

    /// <summary>What the user answered is kept in the preferences, as the phone keeps its grants.</summary>
    public static class Permissions
    {
        /// <summary>Asks the user on the phone's screen; true when the permission is allowed.</summary>
        public static Func<string, Task<bool>> Prompt { get; set; }

        public abstract class BasePermission
        {
        }

        public class LocationWhenInUse : BasePermission
        {
        }

        public class Camera : BasePermission
        {
        }

        /// <summary>
        /// Gives what RequestAsync last stored, and Unknown before any request; the package asks
        /// the operating system each time.
        /// </summary>
        public static Task<PermissionStatus> CheckStatusAsync<TPermission>() where TPermission : BasePermission, new() =>
            Task.FromResult(Enum.TryParse(Preferences.Get("PERMISSION." + typeof(TPermission).Name, ""), out PermissionStatus status) ? status : PermissionStatus.Unknown);

        public static async Task<PermissionStatus> RequestAsync<TPermission>() where TPermission : BasePermission, new()
        {
            // Asks on every call, even after a grant, and denies when Prompt is unset; the package
            // returns Granted at once when the system already allows it.
            var allowed = Prompt != null && await Prompt(typeof(TPermission).Name);
            var status = allowed ? PermissionStatus.Granted : PermissionStatus.Denied;
            Preferences.Set("PERMISSION." + typeof(TPermission).Name, status.ToString());
            return status;
        }
    }

    public class Location
    {
        public Location(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; }
        public double Longitude { get; }
    }

    public enum GeolocationAccuracy
    {
        Default,
        Lowest,
        Low,
        Medium,
        High,
        Best
    }

    public class GeolocationRequest
    {
        public GeolocationRequest(GeolocationAccuracy accuracy, TimeSpan timeout)
        {
        }
    }

    public static class Geolocation
    {
        /// <summary>Where the phone is; null when it has no fix.</summary>
        public static Location Current { get; set; }

        public static async Task<Location> GetLocationAsync(GeolocationRequest request)
        {
            // Throws when the permission was never granted; the package first requests it and
            // throws PermissionException only when it is refused.
            if (await Permissions.CheckStatusAsync<Permissions.LocationWhenInUse>() != PermissionStatus.Granted)
                throw new UnauthorizedAccessException("Location permission was not granted.");
            return Current;
        }
    }

    public static class Launcher
    {
        /// <summary>Raised with each address the phone opens in its browser or store.</summary>
        public static event Action<Uri> Opened;

        public static Task OpenAsync(string uri) => OpenAsync(new Uri(uri));

        public static Task OpenAsync(Uri uri)
        {
            Opened?.Invoke(uri);
            return Task.CompletedTask;
        }

        public static async Task<bool> TryOpenAsync(Uri uri)
        {
            await OpenAsync(uri);
            // Always true here; the package gives false when nothing on the device can open the
            // address.
            return true;
        }
    }
}
