/*
 * Typed calls to the IoT box's HTTP endpoints. Each endpoint has a pair of overloads: the one
 * without a token passes CancellationToken.None to the other. That overload names the HTTP method,
 * a fixed path under api/ and the content, then hands everything to Send. GET calls and bodiless
 * POSTs pass null content. PUTs and body-carrying POSTs serialize their DTO as JSON through
 * RestCall.Json, and InstallerAsync sends a multipart file. Paired names such as ParametersAsync
 * and Parameters2Async share one path: the first reads with GET, and the second writes with PUT
 * and returns the DTO the box sends back.
 */
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Pelritro.Mobile.Lorlarex.TheApp.Services
{
    /// <summary>
    /// The IoT box's REST API, reached over the box's hotspot.
    /// </summary>
    public partial class IotboxRestClient : IIotboxRestClient
    {
        /// <summary>
        /// RestCall trims trailing slashes and none of the paths here has a leading slash, so a
        /// base with or without a final slash gives the same URL.
        /// </summary>
        private readonly string _baseUrl;
        /// <summary>
        /// Timeouts and default headers for every call come from this client as its creator
        /// configured it.
        /// </summary>
        private readonly HttpClient _httpClient;

        public IotboxRestClient(string baseUrl, HttpClient httpClient)
        {
            _baseUrl = baseUrl;
            _httpClient = httpClient;
        }

        /// <summary>
        /// RestCall drops query tuples whose value is null, so optional arguments simply vanish
        /// from the URL.
        /// </summary>
        private Task<T> Send<T>(HttpMethod method, string path, HttpContent content, CancellationToken cancellationToken, params (string, object)[] query) =>
            RestCall.SendAsync<T>(_httpClient, _baseUrl, method, path, content, cancellationToken, query);

        public Task<AuthenticateDto> AuthenticateAsync(AuthenticateRequestDto body) =>
            AuthenticateAsync(body, CancellationToken.None);

        /// <summary>
        /// Credentials go as a JSON body, and the reply's Token and ExpiresIn come straight from
        /// the box's JSON.
        /// </summary>
        public Task<AuthenticateDto> AuthenticateAsync(AuthenticateRequestDto body, CancellationToken cancellationToken) =>
            Send<AuthenticateDto>(HttpMethod.Post, "api/authenticate", RestCall.Json(body), cancellationToken);

        public Task<AzureParametersDto> ParametersAsync() =>
            ParametersAsync(CancellationToken.None);

        public Task<AzureParametersDto> ParametersAsync(CancellationToken cancellationToken) =>
            Send<AzureParametersDto>(HttpMethod.Get, "api/azure/parameters", null, cancellationToken);

        public Task<AzureParametersDto> Parameters2Async(AzureParametersDto body) =>
            Parameters2Async(body, CancellationToken.None);

        public Task<AzureParametersDto> Parameters2Async(AzureParametersDto body, CancellationToken cancellationToken) =>
            Send<AzureParametersDto>(HttpMethod.Put, "api/azure/parameters", RestCall.Json(body), cancellationToken);

        public Task<FileResponse> LogAsync() =>
            LogAsync(CancellationToken.None);

        /// <summary>
        /// On success the whole body is buffered into memory before returning, so a large log costs
        /// its full size in RAM. A failing status throws ApiException instead of returning a
        /// FileResponse.
        /// </summary>
        public Task<FileResponse> LogAsync(CancellationToken cancellationToken) =>
            Send<FileResponse>(HttpMethod.Get, "api/log", null, cancellationToken);

        public Task<FileResponse> LogsAsync() =>
            LogsAsync(CancellationToken.None);

        public Task<FileResponse> LogsAsync(CancellationToken cancellationToken) =>
            Send<FileResponse>(HttpMethod.Get, "api/logs", null, cancellationToken);

        public Task<string> VersionAsync() =>
            VersionAsync(CancellationToken.None);

        /// <summary>
        /// The body is parsed as JSON, so a quoted string comes back without its quotes, and an
        /// empty success body returns null.
        /// </summary>
        public Task<string> VersionAsync(CancellationToken cancellationToken) =>
            Send<string>(HttpMethod.Get, "api/version", null, cancellationToken);

        public Task<SystemVersionDto> VersionsAsync() =>
            VersionsAsync(CancellationToken.None);

        public Task<SystemVersionDto> VersionsAsync(CancellationToken cancellationToken) =>
            Send<SystemVersionDto>(HttpMethod.Get, "api/versions", null, cancellationToken);

        public Task<SystemVersionDto> StatusAsync() =>
            StatusAsync(CancellationToken.None);

        public Task<SystemVersionDto> StatusAsync(CancellationToken cancellationToken) =>
            Send<SystemVersionDto>(HttpMethod.Get, "api/status", null, cancellationToken);

        public Task<ModemInfoDto> ModeminfoAsync() =>
            ModeminfoAsync(CancellationToken.None);

        public Task<ModemInfoDto> ModeminfoAsync(CancellationToken cancellationToken) =>
            Send<ModemInfoDto>(HttpMethod.Get, "api/modeminfo", null, cancellationToken);

        public Task<SystemDateTimeDto> DatetimeAsync() =>
            DatetimeAsync(CancellationToken.None);

        public Task<SystemDateTimeDto> DatetimeAsync(CancellationToken cancellationToken) =>
            Send<SystemDateTimeDto>(HttpMethod.Get, "api/datetime", null, cancellationToken);

        public Task<SystemDateTimeDto> Datetime2Async(SystemDateTimeDto body) =>
            Datetime2Async(body, CancellationToken.None);

        public Task<SystemDateTimeDto> Datetime2Async(SystemDateTimeDto body, CancellationToken cancellationToken) =>
            Send<SystemDateTimeDto>(HttpMethod.Put, "api/datetime", RestCall.Json(body), cancellationToken);

        public Task<bool> ForceupdateAsync(RemoteCommandUpdateParameterDto body) =>
            ForceupdateAsync(body, CancellationToken.None);

        /// <summary>
        /// A success with an empty body returns false, the default of bool, so false alone does not
        /// show that the box refused.
        /// </summary>
        public Task<bool> ForceupdateAsync(RemoteCommandUpdateParameterDto body, CancellationToken cancellationToken) =>
            Send<bool>(HttpMethod.Post, "api/forceupdate", RestCall.Json(body), cancellationToken);

        public Task<bool> UpdaterecoveryimageAsync() =>
            UpdaterecoveryimageAsync(CancellationToken.None);

        /// <summary>
        /// POSTs with no content, so the outcome rests entirely on the status and the bool in the
        /// reply.
        /// </summary>
        public Task<bool> UpdaterecoveryimageAsync(CancellationToken cancellationToken) =>
            Send<bool>(HttpMethod.Post, "api/updaterecoveryimage", null, cancellationToken);

        public Task<bool> InstallerAsync(FileParameter file) =>
            InstallerAsync(file, CancellationToken.None);

        /// <summary>
        /// The multipart content belongs to the request and is disposed with it, which also
        /// disposes the file's Data stream. A FileParameter therefore serves only one call.
        /// </summary>
        public Task<bool> InstallerAsync(FileParameter file, CancellationToken cancellationToken) =>
            Send<bool>(HttpMethod.Post, "api/installer", RestCall.File(file), cancellationToken);

        public Task<bool> RebootAsync() =>
            RebootAsync(CancellationToken.None);

        /// <summary>
        /// Reboot and power-off follow the same bool rule as ForceupdateAsync: an empty success
        /// body reads as false.
        /// </summary>
        public Task<bool> RebootAsync(CancellationToken cancellationToken) =>
            Send<bool>(HttpMethod.Post, "api/reboot", null, cancellationToken);

        public Task<bool> PoweroffAsync() =>
            PoweroffAsync(CancellationToken.None);

        public Task<bool> PoweroffAsync(CancellationToken cancellationToken) =>
            Send<bool>(HttpMethod.Post, "api/poweroff", null, cancellationToken);

        public Task<ICollection<string>> EnginesAsync() =>
            EnginesAsync(CancellationToken.None);

        /// <summary>
        /// An empty success body yields null rather than an empty collection, so callers check for
        /// null before enumerating.
        /// </summary>
        public Task<ICollection<string>> EnginesAsync(CancellationToken cancellationToken) =>
            Send<ICollection<string>>(HttpMethod.Get, "api/engines", null, cancellationToken);

        public Task<EngineParametersDto> EngineAsync() =>
            EngineAsync(CancellationToken.None);

        public Task<EngineParametersDto> EngineAsync(CancellationToken cancellationToken) =>
            Send<EngineParametersDto>(HttpMethod.Get, "api/engine", null, cancellationToken);

        public Task<EngineParametersDto> Engine2Async(EngineParametersDto body) =>
            Engine2Async(body, CancellationToken.None);

        public Task<EngineParametersDto> Engine2Async(EngineParametersDto body, CancellationToken cancellationToken) =>
            Send<EngineParametersDto>(HttpMethod.Put, "api/engine", RestCall.Json(body), cancellationToken);

        public Task<byte[]> EepromAsync(int? start, int? end) =>
            EepromAsync(start, end, CancellationToken.None);

        /// <summary>
        /// Newtonsoft reads a byte[] from a base64 JSON string. Null bounds are left out of the
        /// URL: (0, 255) requests api/eeprom?start=0&amp;end=255, (null, 16) requests
        /// api/eeprom?end=16, and (null, null) requests plain api/eeprom.
        /// </summary>
        public Task<byte[]> EepromAsync(int? start, int? end, CancellationToken cancellationToken) =>
            Send<byte[]>(HttpMethod.Get, "api/eeprom", null, cancellationToken, ("start", start), ("end", end));

        public Task<ICollection<SSIDDto>> ListAsync() =>
            ListAsync(CancellationToken.None);

        /// <summary>
        /// Lists the SSIDs the box reports. As with EnginesAsync, an empty success body gives null.
        /// </summary>
        public Task<ICollection<SSIDDto>> ListAsync(CancellationToken cancellationToken) =>
            Send<ICollection<SSIDDto>>(HttpMethod.Get, "api/wifi/list", null, cancellationToken);

        public Task<WiFiSTAParametersDto> StaAsync() =>
            StaAsync(CancellationToken.None);

        public Task<WiFiSTAParametersDto> StaAsync(CancellationToken cancellationToken) =>
            Send<WiFiSTAParametersDto>(HttpMethod.Get, "api/wifi/sta", null, cancellationToken);

        public Task<WiFiSTAParametersDto> Sta2Async(WiFiSTAParametersDto body) =>
            Sta2Async(body, CancellationToken.None);

        /// <summary>
        /// Writes the station settings with PUT, while StaAsync reads them from the same path.
        /// </summary>
        public Task<WiFiSTAParametersDto> Sta2Async(WiFiSTAParametersDto body, CancellationToken cancellationToken) =>
            Send<WiFiSTAParametersDto>(HttpMethod.Put, "api/wifi/sta", RestCall.Json(body), cancellationToken);

        public Task<WiFiAPParametersDto> ApAsync() =>
            ApAsync(CancellationToken.None);

        public Task<WiFiAPParametersDto> ApAsync(CancellationToken cancellationToken) =>
            Send<WiFiAPParametersDto>(HttpMethod.Get, "api/wifi/ap", null, cancellationToken);

        public Task<WiFiAPParametersDto> Ap2Async(WiFiAPParametersDto body) =>
            Ap2Async(body, CancellationToken.None);

        /// <summary>
        /// Writes the access-point settings with PUT, while ApAsync reads them from the same path.
        /// </summary>
        public Task<WiFiAPParametersDto> Ap2Async(WiFiAPParametersDto body, CancellationToken cancellationToken) =>
            Send<WiFiAPParametersDto>(HttpMethod.Put, "api/wifi/ap", RestCall.Json(body), cancellationToken);
    }
}
