using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;

namespace Pelritro.Mobile.Lorlarex.TheApp.Services
{
    #pragma warning disable

    [System.CodeDom.Compiler.GeneratedCodeAttribute("NSwag", "13.9.3.0 (NJsonSchema v10.3.1.0 (Newtonsoft.Json v12.0.0.0))")]
    public partial interface IIotboxRestClient
    {
        /// <summary>
        /// Open session
        /// </summary>
        /// <returns>OK</returns>
        /// <exception cref="Swagger.ApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<AuthenticateDto> AuthenticateAsync(AuthenticateRequestDto body);

        /// <summary>
        /// Open session
        /// </summary>
        /// <param name="cancellationToken">A cancellation token that can be used by other objects or threads to receive notice of cancellation.</param>
        /// <returns>OK</returns>
        /// <exception cref="Swagger.ApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<AuthenticateDto> AuthenticateAsync(AuthenticateRequestDto body, System.Threading.CancellationToken cancellationToken);

        /// <summary>
        /// Gets Azure base URL and keys
        /// </summary>
        /// <returns>OK</returns>
        /// <exception cref="Swagger.ApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<AzureParametersDto> ParametersAsync();

        /// <summary>
        /// Gets Azure base URL and keys
        /// </summary>
        /// <param name="cancellationToken">A cancellation token that can be used by other objects or threads to receive notice of cancellation.</param>
        /// <returns>OK</returns>
        /// <exception cref="Swagger.ApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<AzureParametersDto> ParametersAsync(System.Threading.CancellationToken cancellationToken);

        /// <summary>
        /// Sets Azure base URL and keys
        /// </summary>
        /// <returns>OK</returns>
        /// <exception cref="Swagger.ApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<AzureParametersDto> Parameters2Async(AzureParametersDto body);

        /// <summary>
        /// Sets Azure base URL and keys
        /// </summary>
        /// <param name="cancellationToken">A cancellation token that can be used by other objects or threads to receive notice of cancellation.</param>
        /// <returns>OK</returns>
        /// <exception cref="Swagger.ApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<AzureParametersDto> Parameters2Async(AzureParametersDto body, System.Threading.CancellationToken cancellationToken);

        /// <summary>
        /// Gets current log file
        /// </summary>
        /// <returns>OK</returns>
        /// <exception cref="Swagger.ApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<FileResponse> LogAsync();

        /// <summary>
        /// Gets current log file
        /// </summary>
        /// <param name="cancellationToken">A cancellation token that can be used by other objects or threads to receive notice of cancellation.</param>
        /// <returns>OK</returns>
        /// <exception cref="Swagger.ApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<FileResponse> LogAsync(System.Threading.CancellationToken cancellationToken);

        /// <summary>
        /// Gets all the log files
        /// </summary>
        /// <returns>OK</returns>
        /// <exception cref="Swagger.ApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<FileResponse> LogsAsync();

        /// <summary>
        /// Gets all the log files
        /// </summary>
        /// <param name="cancellationToken">A cancellation token that can be used by other objects or threads to receive notice of cancellation.</param>
        /// <returns>OK</returns>
        /// <exception cref="Swagger.ApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<FileResponse> LogsAsync(System.Threading.CancellationToken cancellationToken);

        /// <summary>
        /// Gets IotBox version
        /// </summary>
        /// <returns>OK</returns>
        /// <exception cref="Swagger.ApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<string> VersionAsync();

        /// <summary>
        /// Gets IotBox version
        /// </summary>
        /// <param name="cancellationToken">A cancellation token that can be used by other objects or threads to receive notice of cancellation.</param>
        /// <returns>OK</returns>
        /// <exception cref="Swagger.ApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<string> VersionAsync(System.Threading.CancellationToken cancellationToken);

        /// <summary>
        /// Gets all versions of the firmware
        /// </summary>
        /// <returns>OK</returns>
        /// <exception cref="Swagger.ApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<SystemVersionDto> VersionsAsync();

        /// <summary>
        /// Gets all versions of the firmware
        /// </summary>
        /// <param name="cancellationToken">A cancellation token that can be used by other objects or threads to receive notice of cancellation.</param>
        /// <returns>OK</returns>
        /// <exception cref="Swagger.ApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<SystemVersionDto> VersionsAsync(System.Threading.CancellationToken cancellationToken);

        /// <summary>
        /// Gets booting execution stages
        /// </summary>
        /// <returns>OK</returns>
        /// <exception cref="Swagger.ApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<SystemVersionDto> StatusAsync();

        /// <summary>
        /// Gets booting execution stages
        /// </summary>
        /// <param name="cancellationToken">A cancellation token that can be used by other objects or threads to receive notice of cancellation.</param>
        /// <returns>OK</returns>
        /// <exception cref="Swagger.ApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<SystemVersionDto> StatusAsync(System.Threading.CancellationToken cancellationToken);

        /// <summary>
        /// Gets modem information
        /// </summary>
        /// <returns>OK</returns>
        /// <exception cref="Swagger.ApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<ModemInfoDto> ModeminfoAsync();

        /// <summary>
        /// Gets modem information
        /// </summary>
        /// <param name="cancellationToken">A cancellation token that can be used by other objects or threads to receive notice of cancellation.</param>
        /// <returns>OK</returns>
        /// <exception cref="Swagger.ApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<ModemInfoDto> ModeminfoAsync(System.Threading.CancellationToken cancellationToken);

        /// <summary>
        /// Gets system date time
        /// </summary>
        /// <returns>OK</returns>
        /// <exception cref="Swagger.ApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<SystemDateTimeDto> DatetimeAsync();

        /// <summary>
        /// Gets system date time
        /// </summary>
        /// <param name="cancellationToken">A cancellation token that can be used by other objects or threads to receive notice of cancellation.</param>
        /// <returns>OK</returns>
        /// <exception cref="Swagger.ApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<SystemDateTimeDto> DatetimeAsync(System.Threading.CancellationToken cancellationToken);

        /// <summary>
        /// Sets system date time
        /// </summary>
        /// <returns>OK</returns>
        /// <exception cref="Swagger.ApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<SystemDateTimeDto> Datetime2Async(SystemDateTimeDto body);

        /// <summary>
        /// Sets system date time
        /// </summary>
        /// <param name="cancellationToken">A cancellation token that can be used by other objects or threads to receive notice of cancellation.</param>
        /// <returns>OK</returns>
        /// <exception cref="Swagger.ApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<SystemDateTimeDto> Datetime2Async(SystemDateTimeDto body, System.Threading.CancellationToken cancellationToken);

        /// <summary>
        /// Force update
        /// </summary>
        /// <returns>OK</returns>
        /// <exception cref="Swagger.ApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<bool> ForceupdateAsync(RemoteCommandUpdateParameterDto body);

        /// <summary>
        /// Force update
        /// </summary>
        /// <param name="cancellationToken">A cancellation token that can be used by other objects or threads to receive notice of cancellation.</param>
        /// <returns>OK</returns>
        /// <exception cref="Swagger.ApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<bool> ForceupdateAsync(RemoteCommandUpdateParameterDto body, System.Threading.CancellationToken cancellationToken);

        /// <summary>
        /// Update recovery firmware image
        /// </summary>
        /// <returns>OK</returns>
        /// <exception cref="Swagger.ApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<bool> UpdaterecoveryimageAsync();

        /// <summary>
        /// Update recovery firmware image
        /// </summary>
        /// <param name="cancellationToken">A cancellation token that can be used by other objects or threads to receive notice of cancellation.</param>
        /// <returns>OK</returns>
        /// <exception cref="Swagger.ApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<bool> UpdaterecoveryimageAsync(System.Threading.CancellationToken cancellationToken);

        /// <summary>
        /// IotBox remote installer
        /// </summary>
        /// <returns>OK</returns>
        /// <exception cref="Swagger.ApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<bool> InstallerAsync(FileParameter file);

        /// <summary>
        /// IotBox remote installer
        /// </summary>
        /// <param name="cancellationToken">A cancellation token that can be used by other objects or threads to receive notice of cancellation.</param>
        /// <returns>OK</returns>
        /// <exception cref="Swagger.ApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<bool> InstallerAsync(FileParameter file, System.Threading.CancellationToken cancellationToken);

        /// <summary>
        /// Reboots IotBox
        /// </summary>
        /// <returns>OK</returns>
        /// <exception cref="Swagger.ApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<bool> RebootAsync();

        /// <summary>
        /// Reboots IotBox
        /// </summary>
        /// <param name="cancellationToken">A cancellation token that can be used by other objects or threads to receive notice of cancellation.</param>
        /// <returns>OK</returns>
        /// <exception cref="Swagger.ApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<bool> RebootAsync(System.Threading.CancellationToken cancellationToken);

        /// <summary>
        /// Powers off IotBox
        /// </summary>
        /// <returns>OK</returns>
        /// <exception cref="Swagger.ApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<bool> PoweroffAsync();

        /// <summary>
        /// Powers off IotBox
        /// </summary>
        /// <param name="cancellationToken">A cancellation token that can be used by other objects or threads to receive notice of cancellation.</param>
        /// <returns>OK</returns>
        /// <exception cref="Swagger.ApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<bool> PoweroffAsync(System.Threading.CancellationToken cancellationToken);

        /// <summary>
        /// Gets all Cloud Engine services
        /// </summary>
        /// <returns>OK</returns>
        /// <exception cref="Swagger.ApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<System.Collections.Generic.ICollection<string>> EnginesAsync();

        /// <summary>
        /// Gets all Cloud Engine services
        /// </summary>
        /// <param name="cancellationToken">A cancellation token that can be used by other objects or threads to receive notice of cancellation.</param>
        /// <returns>OK</returns>
        /// <exception cref="Swagger.ApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<System.Collections.Generic.ICollection<string>> EnginesAsync(System.Threading.CancellationToken cancellationToken);

        /// <summary>
        /// Gets Cloud Engine mqtt client parameters
        /// </summary>
        /// <returns>OK</returns>
        /// <exception cref="Swagger.ApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<EngineParametersDto> EngineAsync();

        /// <summary>
        /// Gets Cloud Engine mqtt client parameters
        /// </summary>
        /// <param name="cancellationToken">A cancellation token that can be used by other objects or threads to receive notice of cancellation.</param>
        /// <returns>OK</returns>
        /// <exception cref="Swagger.ApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<EngineParametersDto> EngineAsync(System.Threading.CancellationToken cancellationToken);

        /// <summary>
        /// Sets Cloud Engine mqtt client parameters
        /// </summary>
        /// <returns>OK</returns>
        /// <exception cref="Swagger.ApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<EngineParametersDto> Engine2Async(EngineParametersDto body);

        /// <summary>
        /// Sets Cloud Engine mqtt client parameters
        /// </summary>
        /// <param name="cancellationToken">A cancellation token that can be used by other objects or threads to receive notice of cancellation.</param>
        /// <returns>OK</returns>
        /// <exception cref="Swagger.ApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<EngineParametersDto> Engine2Async(EngineParametersDto body, System.Threading.CancellationToken cancellationToken);

        /// <summary>
        /// Gets microcontroller's EEPROM range of addresses
        /// </summary>
        /// <returns>OK</returns>
        /// <exception cref="Swagger.ApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<byte[]> EepromAsync(int? start, int? end);

        /// <summary>
        /// Gets microcontroller's EEPROM range of addresses
        /// </summary>
        /// <param name="cancellationToken">A cancellation token that can be used by other objects or threads to receive notice of cancellation.</param>
        /// <returns>OK</returns>
        /// <exception cref="Swagger.ApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<byte[]> EepromAsync(int? start, int? end, System.Threading.CancellationToken cancellationToken);

        /// <summary>
        /// Gets available ssids
        /// </summary>
        /// <returns>OK</returns>
        /// <exception cref="Swagger.ApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<System.Collections.Generic.ICollection<SSIDDto>> ListAsync();

        /// <summary>
        /// Gets available ssids
        /// </summary>
        /// <param name="cancellationToken">A cancellation token that can be used by other objects or threads to receive notice of cancellation.</param>
        /// <returns>OK</returns>
        /// <exception cref="Swagger.ApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<System.Collections.Generic.ICollection<SSIDDto>> ListAsync(System.Threading.CancellationToken cancellationToken);

        /// <summary>
        /// Gets WiFi STA parameters
        /// </summary>
        /// <returns>OK</returns>
        /// <exception cref="Swagger.ApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<WiFiSTAParametersDto> StaAsync();

        /// <summary>
        /// Gets WiFi STA parameters
        /// </summary>
        /// <param name="cancellationToken">A cancellation token that can be used by other objects or threads to receive notice of cancellation.</param>
        /// <returns>OK</returns>
        /// <exception cref="Swagger.ApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<WiFiSTAParametersDto> StaAsync(System.Threading.CancellationToken cancellationToken);

        /// <summary>
        /// Sets WiFi STA parameters
        /// </summary>
        /// <returns>OK</returns>
        /// <exception cref="Swagger.ApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<WiFiSTAParametersDto> Sta2Async(WiFiSTAParametersDto body);

        /// <summary>
        /// Sets WiFi STA parameters
        /// </summary>
        /// <param name="cancellationToken">A cancellation token that can be used by other objects or threads to receive notice of cancellation.</param>
        /// <returns>OK</returns>
        /// <exception cref="Swagger.ApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<WiFiSTAParametersDto> Sta2Async(WiFiSTAParametersDto body, System.Threading.CancellationToken cancellationToken);

        /// <summary>
        /// Gets WiFi AP parameters
        /// </summary>
        /// <returns>OK</returns>
        /// <exception cref="Swagger.ApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<WiFiAPParametersDto> ApAsync();

        /// <summary>
        /// Gets WiFi AP parameters
        /// </summary>
        /// <param name="cancellationToken">A cancellation token that can be used by other objects or threads to receive notice of cancellation.</param>
        /// <returns>OK</returns>
        /// <exception cref="Swagger.ApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<WiFiAPParametersDto> ApAsync(System.Threading.CancellationToken cancellationToken);

        /// <summary>
        /// Sets WiFi AP parameters
        /// </summary>
        /// <returns>OK</returns>
        /// <exception cref="Swagger.ApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<WiFiAPParametersDto> Ap2Async(WiFiAPParametersDto body);

        /// <summary>
        /// Sets WiFi AP parameters
        /// </summary>
        /// <param name="cancellationToken">A cancellation token that can be used by other objects or threads to receive notice of cancellation.</param>
        /// <returns>OK</returns>
        /// <exception cref="Swagger.ApiException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<WiFiAPParametersDto> Ap2Async(WiFiAPParametersDto body, System.Threading.CancellationToken cancellationToken);
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("NJsonSchema", "10.3.1.0 (Newtonsoft.Json v12.0.0.0)")]
    public enum WiFiSignalLevelTypeDto
    {

        _0 = 0,

        _1 = 1,

        _2 = 2,

        _3 = 3,

        _4 = 4,
    }
}
    #pragma warning restore
