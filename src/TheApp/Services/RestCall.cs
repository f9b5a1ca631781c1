/*
 * Shared request path behind IotboxRestClient and RestClient. SendAsync builds the URL from the
 * base, the path and the non-null query values, then sends the given content. It returns the body
 * in one of three ways: buffered into a FileResponse, parsed from JSON, or thrown as an
 * ApiException when the status is not a success. Json and File build the request content the
 * clients pass in.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Pelritro.Mobile.LorlaRex.TheApp.Services;

namespace Pelritro.Mobile.Lorlarex.TheApp.Services
{
    /// <summary>
    /// The HTTP call both REST clients make: JSON in and out, files as multipart, and an
    /// ApiException for any status that is not a success. ConfigureAwait(false) throughout, since
    /// the app blocks on some of these calls from the main thread.
    /// </summary>
    internal static class RestCall
    {
        public static HttpContent Json(object body) =>
            new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json");

        public static HttpContent File(FileParameter file)
        {
            var content = new StreamContent(file.Data);
            content.Headers.ContentType = MediaTypeHeaderValue.Parse(file.ContentType ?? "application/octet-stream");
            return new MultipartFormDataContent { { content, "file", file.FileName ?? "file" } };
        }

        public static async Task<T> SendAsync<T>(HttpClient client, string baseUrl, HttpMethod method, string path,
            HttpContent content, CancellationToken cancellationToken, params (string Name, object Value)[] query)
        {
            // Nulls are filtered before Select numbers the items, so the first kept pair gets "?"
            // even when an earlier one was dropped. For example, ("a", null), ("b", 2) gives ?b=2.
            var url = baseUrl.TrimEnd('/') + "/" + path + string.Concat(query.Where(q => q.Value != null).Select((q, i) =>
                (i == 0 ? "?" : "&") + Uri.EscapeDataString(q.Name) + "=" + Uri.EscapeDataString(Format(q.Value))));

            // Disposing the request also disposes its content, so no HttpContent can be sent
            // twice.
            using (var request = new HttpRequestMessage(method, url) { Content = content })
            using (var response = await client.SendAsync(request, cancellationToken).ConfigureAwait(false))
            {
                var status = (int)response.StatusCode;
                if (response.IsSuccessStatusCode && typeof(T) == typeof(FileResponse))
                {
                    var stream = new MemoryStream();
                    await response.Content.CopyToAsync(stream).ConfigureAwait(false);
                    stream.Position = 0;
                    return (T)(object)new FileResponse(status, stream);
                }

                var text = response.Content == null ? "" : await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                if (response.IsSuccessStatusCode)
                    return string.IsNullOrEmpty(text) ? default : JsonConvert.DeserializeObject<T>(text);

                ServiceResponseDtoOfString result = null;
                // A body that is not JSON throws JsonException. It is caught here so that the
                // plain ApiException below still carries the status and the raw text.
                try
                {
                    result = JsonConvert.DeserializeObject<ServiceResponseDtoOfString>(text);
                }
                catch (JsonException)
                {
                }
                var message = "The HTTP status code of the response was not expected (" + status + ").";
                if (result != null)
                    throw new ApiException<ServiceResponseDtoOfString>(message, status, text, result);
                throw new ApiException(message, status, text);
            }
        }

        /// <summary>
        /// Convert.ToString would give "True", so bools are written in lowercase. Invariant culture
        /// keeps 1.5 from becoming 1,5 under some locales.
        /// </summary>
        static string Format(object value) =>
            value is bool flag ? (flag ? "true" : "false") : Convert.ToString(value, CultureInfo.InvariantCulture);
    }
}
