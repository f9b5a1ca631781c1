/*
 * Immutable pair of version and build strings, returned by the app-version service and used to
 * build App.AppVersion.
 */
namespace Pelritro.Mobile.Lorlarex.Commons.Utils
{
    public class VersionInfo
    {
        public VersionInfo(string versionNumber, string buildNumber)
        {
            // Values are stored as given; App parses VersionNumber with Version.Parse.
            VersionNumber = versionNumber;
            BuildNumber = buildNumber;
        }

        public string VersionNumber { get; }
        public string BuildNumber { get; }
    }
}
