/*
 * Typed calls to the backend, using the same overload pairs as the IoT box client. The token-less
 * overload passes CancellationToken.None, and the other names the method, a path under api/, the
 * content and the query values for Send. Most calls carry their arguments as query parameters with
 * no body. Account_SignupAsync sends JSON, and Service_UploadLogsAsync sends a multipart file.
 * Calls that return a plain Task use Send<object> and drop whatever body comes back.
 */
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Pelritro.Mobile.Lorlarex.TheApp.Services;

namespace Pelritro.Mobile.LorlaRex.TheApp.Services
{
    /// <summary>
    /// The company backend's REST API.
    /// </summary>
    public partial class RestClient : IRestClient
    {
        private readonly HttpClient _httpClient;

        public RestClient(HttpClient httpClient)
        {
            _httpClient = httpClient;
        }

        /// <summary>
        /// Read on every call, so setting it redirects all later requests. The empty default yields
        /// a path-only URL such as /api/Account/Login.
        /// </summary>
        public string BaseUrl { get; set; } = "";

        /// <summary>
        /// RestCall drops null query values, so optional arguments fall out of the URL.
        /// </summary>
        private Task<T> Send<T>(HttpMethod method, string path, HttpContent content, CancellationToken cancellationToken, params (string, object)[] query) =>
            RestCall.SendAsync<T>(_httpClient, BaseUrl, method, path, content, cancellationToken, query);

        public Task<UserProfileDto> Account_LoginAsync(string username, string password) =>
            Account_LoginAsync(username, password, CancellationToken.None);

        /// <summary>
        /// Username and password travel as query parameters on a bodiless POST. The returned
        /// profile becomes the stored account only through AccountInfo.FromUserProfileDto, which
        /// rejects an empty Token.
        /// </summary>
        public Task<UserProfileDto> Account_LoginAsync(string username, string password, CancellationToken cancellationToken) =>
            Send<UserProfileDto>(HttpMethod.Post, "api/Account/Login", null, cancellationToken, ("username", username), ("password", password));

        public Task<ServiceResponseDtoOfString> Account_SignupAsync(SignupDto newUserDto) =>
            Account_SignupAsync(newUserDto, CancellationToken.None);

        /// <summary>
        /// The whole SignupDto is serialized to JSON, including every consent and verification
        /// flag, so any flag left unset goes as false.
        /// </summary>
        public Task<ServiceResponseDtoOfString> Account_SignupAsync(SignupDto newUserDto, CancellationToken cancellationToken) =>
            Send<ServiceResponseDtoOfString>(HttpMethod.Post, "api/Account/Signup", RestCall.Json(newUserDto), cancellationToken);

        public Task Account_SendVerifySmsAsync(string number, string verifyCode) =>
            Account_SendVerifySmsAsync(number, verifyCode, CancellationToken.None);

        /// <summary>
        /// The caller picks the verification code and sends it with the number. The reply body is
        /// parsed as object and then discarded, which leaves only success or an ApiException.
        /// </summary>
        public Task Account_SendVerifySmsAsync(string number, string verifyCode, CancellationToken cancellationToken) =>
            Send<object>(HttpMethod.Post, "api/Account/SendVerifySms", null, cancellationToken, ("number", number), ("verifyCode", verifyCode));

        public Task Account_SendVerifyEmailAsync(string email, string verifyCode) =>
            Account_SendVerifyEmailAsync(email, verifyCode, CancellationToken.None);

        /// <summary>
        /// Same shape as the SMS call, with the address in place of the number.
        /// </summary>
        public Task Account_SendVerifyEmailAsync(string email, string verifyCode, CancellationToken cancellationToken) =>
            Send<object>(HttpMethod.Post, "api/Account/SendVerifyEmail", null, cancellationToken, ("email", email), ("verifyCode", verifyCode));

        public Task<ServiceResponseDtoOfString> Account_ChangePasswordRequestAsync(string email, string securityCode) =>
            Account_ChangePasswordRequestAsync(email, securityCode, CancellationToken.None);

        /// <summary>
        /// A failing status surfaces as ApiException, and as
        /// ApiException&lt;ServiceResponseDtoOfString&gt; when the error body parses. A success
        /// returns the parsed reply, whose CompletedSuccesfully and ErrorMessage carry the
        /// backend's own verdict.
        /// </summary>
        public Task<ServiceResponseDtoOfString> Account_ChangePasswordRequestAsync(string email, string securityCode, CancellationToken cancellationToken) =>
            Send<ServiceResponseDtoOfString>(HttpMethod.Post, "api/Account/ChangePasswordRequest", null, cancellationToken, ("email", email), ("securityCode", securityCode));

        public Task<bool> Account_ChangePasswordAsync(string requestId, string newPassword) =>
            Account_ChangePasswordAsync(requestId, newPassword, CancellationToken.None);

        /// <summary>
        /// As with the other bool calls, an empty success body reads as false.
        /// </summary>
        public Task<bool> Account_ChangePasswordAsync(string requestId, string newPassword, CancellationToken cancellationToken) =>
            Send<bool>(HttpMethod.Post, "api/Account/ChangePassword", null, cancellationToken, ("requestId", requestId), ("newPassword", newPassword));

        public Task<IotBoxWarehouseItem> Warehouse_GetIotboxWarehouseCompleteDataAsync(string serialNumber) =>
            Warehouse_GetIotboxWarehouseCompleteDataAsync(serialNumber, CancellationToken.None);

        /// <summary>
        /// Looks up a box by serial number. An empty success body gives null, not an empty item.
        /// </summary>
        public Task<IotBoxWarehouseItem> Warehouse_GetIotboxWarehouseCompleteDataAsync(string serialNumber, CancellationToken cancellationToken) =>
            Send<IotBoxWarehouseItem>(HttpMethod.Get, "api/Warehouse/GetIotboxWarehouseCompleteData", null, cancellationToken, ("serialNumber", serialNumber));

        public Task<ServiceResponseDtoOfString> Provisioning_ProvisionIotboxFromSerialNumberAsync(string serialNumber, string alias, string firstLatitude, string firstLongitude) =>
            Provisioning_ProvisionIotboxFromSerialNumberAsync(serialNumber, alias, firstLatitude, firstLongitude, CancellationToken.None);

        /// <summary>
        /// Each of the four strings is escaped into the query, and a null alias or coordinate is
        /// left out of the URL rather than sent empty.
        /// </summary>
        public Task<ServiceResponseDtoOfString> Provisioning_ProvisionIotboxFromSerialNumberAsync(string serialNumber, string alias, string firstLatitude, string firstLongitude, CancellationToken cancellationToken) =>
            Send<ServiceResponseDtoOfString>(HttpMethod.Post, "api/Provisioning/ProvisionIotboxFromSerialNumber", null, cancellationToken,
                ("serialNumber", serialNumber), ("alias", alias), ("firstLatitude", firstLatitude), ("firstLongitude", firstLongitude));

        public Task<ServiceResponseDtoOfString> Provisioning_TransferOwnershipFromSerialAsync(string serialNumber, string alias, string firstLatitude, string firstLongitude, bool? allowVendor) =>
            Provisioning_TransferOwnershipFromSerialAsync(serialNumber, alias, firstLatitude, firstLongitude, allowVendor, CancellationToken.None);

        /// <summary>
        /// allowVendor becomes allowVendor=true or allowVendor=false in lowercase through
        /// RestCall.Format, and is omitted entirely when null.
        /// </summary>
        public Task<ServiceResponseDtoOfString> Provisioning_TransferOwnershipFromSerialAsync(string serialNumber, string alias, string firstLatitude, string firstLongitude, bool? allowVendor, CancellationToken cancellationToken) =>
            Send<ServiceResponseDtoOfString>(HttpMethod.Post, "api/Provisioning/TransferOwnershipFromSerial", null, cancellationToken,
                ("serialNumber", serialNumber), ("alias", alias), ("firstLatitude", firstLatitude), ("firstLongitude", firstLongitude), ("allowVendor", allowVendor));

        public Task<AppConfiguration> Service_AppOverallConfigurationAsync() =>
            Service_AppOverallConfigurationAsync(CancellationToken.None);

        /// <summary>
        /// Returns the published version string for each platform as the backend reports it.
        /// </summary>
        public Task<AppConfiguration> Service_AppOverallConfigurationAsync(CancellationToken cancellationToken) =>
            Send<AppConfiguration>(HttpMethod.Get, "api/Service/AppOverallConfiguration", null, cancellationToken);

        public Task<IList<string>> Service_GetSsidAndPasswordFromImeiAsync(string imei) =>
            Service_GetSsidAndPasswordFromImeiAsync(imei, CancellationToken.None);

        /// <summary>
        /// Returns a list of strings for the given IMEI. An empty success body gives null.
        /// </summary>
        public Task<IList<string>> Service_GetSsidAndPasswordFromImeiAsync(string imei, CancellationToken cancellationToken) =>
            Send<IList<string>>(HttpMethod.Get, "api/Service/GetSsidAndPasswordFromImei", null, cancellationToken, ("imei", imei));

        public Task<bool> Service_UploadLogsAsync(string imei, string appVersion, FileParameter file) =>
            Service_UploadLogsAsync(imei, appVersion, file, CancellationToken.None);

        /// <summary>
        /// The file goes as the multipart field "file", while imei and appVersion ride in the
        /// query. Disposing the request disposes the file's stream too.
        /// </summary>
        public Task<bool> Service_UploadLogsAsync(string imei, string appVersion, FileParameter file, CancellationToken cancellationToken) =>
            Send<bool>(HttpMethod.Post, "api/Service/UploadLogs", RestCall.File(file), cancellationToken, ("imei", imei), ("appVersion", appVersion));

        public Task<SoftwareUpgradeInfoDto> Service_GetIotboxSoftwareLastVersionUrlAsync() =>
            Service_GetIotboxSoftwareLastVersionUrlAsync(CancellationToken.None);

        /// <summary>
        /// Returns a download Url and a Version, both as strings parsed from the backend's JSON.
        /// </summary>
        public Task<SoftwareUpgradeInfoDto> Service_GetIotboxSoftwareLastVersionUrlAsync(CancellationToken cancellationToken) =>
            Send<SoftwareUpgradeInfoDto>(HttpMethod.Get, "api/Service/GetIotboxSoftwareLastVersionUrl", null, cancellationToken);
    }
}
