/*
 * Contract that returns the path of the folder used for file storage.
 */
namespace Pelritro.Mobile.Lorlarex.TheApp.Services.DownloadService
{
    public interface IFileService
    {
        string GetStorageFolderPath();
    }
}
