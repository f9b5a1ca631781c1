/*
 * Request, response and file wrappers for the IoT box API. AuthenticateRequestDto and
 * AuthenticateDto carry the login exchange. FileResponse and FileParameter carry downloaded and
 * uploaded files between IotboxRestClient and RestCall.
 */
using System.IO;

namespace Pelritro.Mobile.Lorlarex.TheApp.Services
{
    public class AuthenticateRequestDto
    {
        public string Username { get; set; }
        public string Password { get; set; }
    }

    public class AuthenticateDto
    {
        public string Token { get; set; }
        public int ExpiresIn { get; set; }
    }

    public class FileResponse
    {
        /// <summary>
        /// RestCall passes a MemoryStream that holds the whole body and is already rewound to 0, so
        /// it stays readable after the HTTP response is gone. The caller disposes it.
        /// </summary>
        public FileResponse(int statusCode, Stream stream)
        {
            StatusCode = statusCode;
            Stream = stream;
        }

        public int StatusCode { get; }
        public Stream Stream { get; }
    }

    public class FileParameter
    {
        /// <summary>
        /// RestCall.File sends Data as the multipart field "file". It substitutes "file" when
        /// FileName is null and application/octet-stream when ContentType is null.
        /// </summary>
        public FileParameter(Stream data, string fileName, string contentType)
        {
            Data = data;
            FileName = fileName;
            ContentType = contentType;
        }

        public Stream Data { get; }
        public string FileName { get; }
        public string ContentType { get; }
    }

    public class AzureParametersDto
    {
    }

    public class SystemVersionDto
    {
    }

    public class ModemInfoDto
    {
    }

    public class SystemDateTimeDto
    {
    }

    public class RemoteCommandUpdateParameterDto
    {
    }

    public class EngineParametersDto
    {
    }

    public class SSIDDto
    {
    }

    public class WiFiSTAParametersDto
    {
    }

    public class WiFiAPParametersDto
    {
    }
}
