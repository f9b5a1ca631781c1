/*
 * Contract for downloading a file from a URL, reporting progress as a double and stopping on a
 * CancellationToken, and for opening a Stream on a path.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace Pelritro.Mobile.Lorlarex.TheApp.Services.DownloadService
{
    public interface IDownloadService
    {
        Task DownloadFileAsync(string url, IProgress<double> progress, string uuid, string defaultName, CancellationToken token);
        Stream OpenStream(string path);
    }
}
