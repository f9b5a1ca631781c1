/*
 * Contract that returns the app's version and build number as one VersionInfo.
 */
namespace Pelritro.Mobile.Lorlarex.Commons.Utils.Contracts
{
    public interface IAppVersion
    {
        VersionInfo GetVersionAndBuildNumber();
    }

}
