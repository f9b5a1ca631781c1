using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;
using Pelritro.Mobile.Lorlarex.TheApp.Services;

namespace Pelritro.Mobile.LorlaRex.TheApp.Services
{
    #pragma warning disable

    [System.CodeDom.Compiler.GeneratedCodeAttribute("NSwag", "13.9.3.0 (NJsonSchema v10.3.1.0 (Newtonsoft.Json v12.0.0.0))")]
    public partial interface IRestClient
    {
        System.Threading.Tasks.Task<Pelritro.Mobile.LorlaRex.TheApp.Services.UserProfileDto> Account_LoginAsync(string username, string password);

        /// <param name="cancellationToken">A cancellation token that can be used by other objects or threads to receive notice of cancellation.</param>
        /// <returns>Login</returns>
        /// <exception cref="Swagger.ApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<Pelritro.Mobile.LorlaRex.TheApp.Services.UserProfileDto> Account_LoginAsync(string username, string password, System.Threading.CancellationToken cancellationToken);

        /// <summary>
        /// Create a new person.
        /// </summary>
        /// <param name="newUserDto">Data new user</param>
        /// <returns>Success</returns>
        /// <exception cref="Swagger.ApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<ServiceResponseDtoOfString> Account_SignupAsync(SignupDto newUserDto);

        /// <summary>
        /// Create a new person.
        /// </summary>
        /// <param name="newUserDto">Data new user</param>
        /// <param name="cancellationToken">A cancellation token that can be used by other objects or threads to receive notice of cancellation.</param>
        /// <returns>Success</returns>
        /// <exception cref="Swagger.ApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<ServiceResponseDtoOfString> Account_SignupAsync(SignupDto newUserDto, System.Threading.CancellationToken cancellationToken);

        /// <param name="number">Número a verificar</param>
        /// <param name="verifyCode">Código de verificación</param>
        /// <returns>Success</returns>
        /// <exception cref="Swagger.ApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task Account_SendVerifySmsAsync(string number, string verifyCode);

        /// <param name="number">Número a verificar</param>
        /// <param name="verifyCode">Código de verificación</param>
        /// <param name="cancellationToken">A cancellation token that can be used by other objects or threads to receive notice of cancellation.</param>
        /// <returns>Success</returns>
        /// <exception cref="Swagger.ApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task Account_SendVerifySmsAsync(string number, string verifyCode, System.Threading.CancellationToken cancellationToken);

        /// <param name="email">Email a verificar</param>
        /// <param name="verifyCode">Código de verificación</param>
        /// <returns>Success</returns>
        /// <exception cref="Swagger.ApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task Account_SendVerifyEmailAsync(string email, string verifyCode);

        /// <param name="email">Email a verificar</param>
        /// <param name="verifyCode">Código de verificación</param>
        /// <param name="cancellationToken">A cancellation token that can be used by other objects or threads to receive notice of cancellation.</param>
        /// <returns>Success</returns>
        /// <exception cref="Swagger.ApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task Account_SendVerifyEmailAsync(string email, string verifyCode, System.Threading.CancellationToken cancellationToken);

        /// <summary>
        /// Create a request to change your password. Is send Email.
        /// </summary>
        /// <param name="email">Email</param>
        /// <param name="securityCode">SecurityCode</param>
        /// <returns>Success</returns>
        /// <exception cref="Swagger.ApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<ServiceResponseDtoOfString> Account_ChangePasswordRequestAsync(string email, string securityCode);

        /// <summary>
        /// Create a request to change your password. Is send Email.
        /// </summary>
        /// <param name="email">Email</param>
        /// <param name="securityCode">SecurityCode</param>
        /// <param name="cancellationToken">A cancellation token that can be used by other objects or threads to receive notice of cancellation.</param>
        /// <returns>Success</returns>
        /// <exception cref="Swagger.ApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<ServiceResponseDtoOfString> Account_ChangePasswordRequestAsync(string email, string securityCode, System.Threading.CancellationToken cancellationToken);

        /// <summary>
        /// Change password.
        /// </summary>
        /// <param name="requestId">The request id for change password</param>
        /// <param name="newPassword">New password</param>
        /// <returns>Success</returns>
        /// <exception cref="Swagger.ApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<bool> Account_ChangePasswordAsync(string requestId, string newPassword);

        /// <summary>
        /// Change password.
        /// </summary>
        /// <param name="requestId">The request id for change password</param>
        /// <param name="newPassword">New password</param>
        /// <param name="cancellationToken">A cancellation token that can be used by other objects or threads to receive notice of cancellation.</param>
        /// <returns>Success</returns>
        /// <exception cref="Swagger.ApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<bool> Account_ChangePasswordAsync(string requestId, string newPassword, System.Threading.CancellationToken cancellationToken);

        /// <summary>
        /// Get complete data from one iotbox warehouse if the ioxbox is assigned to your account.
        /// </summary>
        /// <returns>List of iotbox</returns>
        /// <exception cref="Swagger.ApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<IotBoxWarehouseItem> Warehouse_GetIotboxWarehouseCompleteDataAsync(string serialNumber);

        /// <summary>
        /// Get complete data from one iotbox warehouse if the ioxbox is assigned to your account.
        /// </summary>
        /// <param name="cancellationToken">A cancellation token that can be used by other objects or threads to receive notice of cancellation.</param>
        /// <returns>List of iotbox</returns>
        /// <exception cref="Swagger.ApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<IotBoxWarehouseItem> Warehouse_GetIotboxWarehouseCompleteDataAsync(string serialNumber, System.Threading.CancellationToken cancellationToken);

        /// <summary>
        /// Internal method without security.
        /// </summary>
        /// <param name="serialNumber">Serial number</param>
        /// <param name="alias"></param>
        /// <param name="firstLatitude">Installation latitud</param>
        /// <param name="firstLongitude">Installation longitud</param>
        /// <returns>OK</returns>
        /// <exception cref="Swagger.ApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<Pelritro.Mobile.LorlaRex.TheApp.Services.ServiceResponseDtoOfString> Provisioning_ProvisionIotboxFromSerialNumberAsync(string serialNumber, string alias, string firstLatitude, string firstLongitude);

        /// <summary>
        /// Internal method without security.
        /// </summary>
        /// <param name="serialNumber">Serial number</param>
        /// <param name="alias"></param>
        /// <param name="firstLatitude">Installation latitud</param>
        /// <param name="firstLongitude">Installation longitud</param>
        /// <param name="cancellationToken">A cancellation token that can be used by other objects or threads to receive notice of cancellation.</param>
        /// <returns>OK</returns>
        /// <exception cref="Swagger.ApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<Pelritro.Mobile.LorlaRex.TheApp.Services.ServiceResponseDtoOfString> Provisioning_ProvisionIotboxFromSerialNumberAsync(string serialNumber, string alias, string firstLatitude, string firstLongitude, System.Threading.CancellationToken cancellationToken);

        /// <summary>
        /// Assign an IotBox or an IotBox transfer from Vendor account is needed.
        /// </summary>
        /// <param name="serialNumber">Serial number</param>
        /// <param name="alias"></param>
        /// <param name="firstLatitude">Installation latitud</param>
        /// <param name="firstLongitude">Installation longitud</param>
        /// <param name="allowVendor"></param>
        /// <returns>OK</returns>
        /// <exception cref="Swagger.ApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<ServiceResponseDtoOfString> Provisioning_TransferOwnershipFromSerialAsync(string serialNumber, string alias, string firstLatitude, string firstLongitude, bool? allowVendor);

        /// <summary>
        /// Assign an IotBox or an IotBox transfer from Vendor account is needed.
        /// </summary>
        /// <param name="serialNumber">Serial number</param>
        /// <param name="alias"></param>
        /// <param name="firstLatitude">Installation latitud</param>
        /// <param name="firstLongitude">Installation longitud</param>
        /// <param name="allowVendor"></param>
        /// <param name="cancellationToken">A cancellation token that can be used by other objects or threads to receive notice of cancellation.</param>
        /// <returns>OK</returns>
        /// <exception cref="Swagger.ApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<ServiceResponseDtoOfString> Provisioning_TransferOwnershipFromSerialAsync(string serialNumber, string alias, string firstLatitude, string firstLongitude, bool? allowVendor, System.Threading.CancellationToken cancellationToken);

        /// <summary>
        /// Get all data from application configuration
        /// </summary>
        /// <returns>Success</returns>
        /// <exception cref="Swagger.ApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<AppConfiguration> Service_AppOverallConfigurationAsync();

        /// <summary>
        /// Get all data from application configuration
        /// </summary>
        /// <param name="cancellationToken">A cancellation token that can be used by other objects or threads to receive notice of cancellation.</param>
        /// <returns>Success</returns>
        /// <exception cref="Swagger.ApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<AppConfiguration> Service_AppOverallConfigurationAsync(System.Threading.CancellationToken cancellationToken);

        /// <param name="imei">IMEI</param>
        /// <returns>Success</returns>
        /// <exception cref="Swagger.ApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<System.Collections.Generic.IList<string>> Service_GetSsidAndPasswordFromImeiAsync(string imei);

        /// <param name="imei">IMEI</param>
        /// <param name="cancellationToken">A cancellation token that can be used by other objects or threads to receive notice of cancellation.</param>
        /// <returns>Success</returns>
        /// <exception cref="Swagger.ApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<System.Collections.Generic.IList<string>> Service_GetSsidAndPasswordFromImeiAsync(string imei, System.Threading.CancellationToken cancellationToken);

        /// <summary>
        /// Upload logs
        /// </summary>
        /// <param name="imei">IMEI</param>
        /// <param name="appVersion">App version</param>
        /// <param name="file">Logs file</param>
        /// <returns>Success</returns>
        /// <exception cref="Swagger.ApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<bool> Service_UploadLogsAsync(string imei, string appVersion, FileParameter file);

        /// <summary>
        /// Upload logs
        /// </summary>
        /// <param name="imei">IMEI</param>
        /// <param name="appVersion">App version</param>
        /// <param name="file">Logs file</param>
        /// <param name="cancellationToken">A cancellation token that can be used by other objects or threads to receive notice of cancellation.</param>
        /// <returns>Success</returns>
        /// <exception cref="Swagger.ApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<bool> Service_UploadLogsAsync(string imei, string appVersion, FileParameter file, System.Threading.CancellationToken cancellationToken);

        /// <summary>
        /// Get IotBox firmware download URL and version
        /// </summary>
        /// <returns>OK</returns>
        /// <exception cref="Swagger.ApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<SoftwareUpgradeInfoDto> Service_GetIotboxSoftwareLastVersionUrlAsync();

        /// <summary>
        /// Get IotBox firmware download URL and version
        /// </summary>
        /// <param name="cancellationToken">A cancellation token that can be used by other objects or threads to receive notice of cancellation.</param>
        /// <returns>OK</returns>
        /// <exception cref="Swagger.ApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<SoftwareUpgradeInfoDto> Service_GetIotboxSoftwareLastVersionUrlAsync(System.Threading.CancellationToken cancellationToken);
    }
}
    #pragma warning restore
