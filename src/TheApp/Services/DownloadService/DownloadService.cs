/*
 * Streams an HTTP download to local storage and opens stored files for reading. DownloadFileAsync
 * resolves a file name and prefixes it with the caller's uuid. It then copies the body in reads of
 * up to 8192 bytes, reporting percentages as it goes, and finishes with a report of 100.
 * OpenStream opens whatever path it is given.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Pelritro.Mobile.Lorlarex.TheApp.Services.DownloadService
{
    /// <summary>
    /// Downloads into the file service's folder as uuid + "___" + file name, reporting progress
    /// from 0 to 100.
    /// </summary>
    public class DownloadService : IDownloadService
    {
        private const int BufferSize = 8192;
        private readonly IFileService _fileService;
        private readonly IHttpClientFactory _httpClientFactory;

        public DownloadService(IFileService fileService, IHttpClientFactory httpClientFactory)
        {
            _fileService = fileService;
            _httpClientFactory = httpClientFactory;
        }

        public async Task DownloadFileAsync(string url, IProgress<double> progress, string uuid, string defaultName, CancellationToken token)
        {
            var client = _httpClientFactory.CreateClient();
            // ResponseHeadersRead returns before the body arrives, so the loop below reads it from
            // the network as it comes and progress tracks the real transfer.
            using (var response = await client.GetAsync(url, HttpCompletionOption.ResponseHeadersRead, token).ConfigureAwait(false))
            {
                response.EnsureSuccessStatusCode();
                // Name order: the Content-Disposition file name with its quotes trimmed, then the
                // last segment of the URL path, then defaultName. For example, a path ending in
                // /docs/manual.pdf gives manual.pdf, and a path ending in a slash falls through to
                // defaultName.
                var fileName = response.Content.Headers.ContentDisposition?.FileName?.Trim('"');
                if (string.IsNullOrEmpty(fileName))
                    fileName = Path.GetFileName(new Uri(url).AbsolutePath);
                if (string.IsNullOrEmpty(fileName))
                    fileName = defaultName;
                var total = response.Content.Headers.ContentLength ?? -1L;
                var path = Path.Combine(_fileService.GetStorageFolderPath(), uuid + "___" + fileName);

                progress.Report(0);
                using (var input = await response.Content.ReadAsStreamAsync().ConfigureAwait(false))
                using (var output = File.Create(path))
                {
                    var buffer = new byte[BufferSize];
                    long received = 0;
                    int read;
                    while ((read = await input.ReadAsync(buffer, 0, buffer.Length, token).ConfigureAwait(false)) > 0)
                    {
                        await output.WriteAsync(buffer, 0, read, token).ConfigureAwait(false);
                        received += read;
                        // A length of -1 means unknown, and then only 0 and 100 are reported. With
                        // a length of 20000, a first read of 8192 bytes reports 40.96. The read
                        // that reaches the total reports nothing, which leaves 100 to the final
                        // report.
                        if (total > 0 && received < total)
                            progress.Report(100.0 * received / total);
                    }
                }
                progress.Report(100);
            }
        }

        public Stream OpenStream(string path)
        {
            return File.OpenRead(path);
        }
    }
}
