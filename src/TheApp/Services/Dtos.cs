/*
 * Data shapes exchanged with the backend, plus the exceptions RestCall throws. Newtonsoft maps
 * JSON keys to these property names, so renaming a property changes which field is read or sent.
 * ApiException builds its message from the given text, the status and the raw body.
 * ApiException<TResult> adds the error body parsed into a type, which RestCall fills with
 * ServiceResponseDtoOfString when that parse succeeds.
 */
using System;
using System.Collections.Generic;

namespace Pelritro.Mobile.LorlaRex.TheApp.Services
{
    /// <summary>
    /// Login result. AccountInfo.FromUserProfileDto keeps only Token, FirstName and LastName, and
    /// treats an empty Token as a failed login.
    /// </summary>
    public class UserProfileDto
    {
        public string UserName { get; set; }
        public string Email { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string PhoneNumber { get; set; }
        public string Token { get; set; }
    }

    public class SignupDto
    {
        public string MainRole { get; set; }
        public string UserName { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Password { get; set; }
        public string Email { get; set; }
        public string PhoneNumber { get; set; }
        public bool IsPrivacyAccepted { get; set; }
        public bool IsTermsAndConditionsAccepted { get; set; }
        public bool IsMarketingActionsAccepted { get; set; }
        public bool IsPhoneNumberVerified { get; set; }
        public bool IsEmailVerified { get; set; }
    }

    /// <summary>
    /// Generic backend reply with a success flag, a string payload and an error text. RestCall also
    /// tries to read every error body as this type.
    /// </summary>
    public class ServiceResponseDtoOfString
    {
        public bool CompletedSuccesfully { get; set; }
        public string Result { get; set; }
        public string ErrorMessage { get; set; }
    }

    public class AppConfiguration
    {
        public string DroidActualPublishedVersion { get; set; }
        public string IosActualPublishedVersion { get; set; }
    }

    public class SoftwareUpgradeInfoDto
    {
        public string Url { get; set; }
        public string Version { get; set; }
    }

    public class IotBoxWarehouseItem
    {
        public string SerialNumber { get; set; }
        public string Imei { get; set; }
        public string Alias { get; set; }
        public string FirstLatitude { get; set; }
        public string FirstLongitude { get; set; }
    }

    public class ApiException : Exception
    {
        /// <summary>
        /// For message "Bad", status 404 and body "x", Message reads "Bad", a blank line, "Status:
        /// 404", then "Response: " with the body on the next line.
        /// </summary>
        public ApiException(string message, int statusCode, string response, Exception innerException = null)
            : base(message + "\n\nStatus: " + statusCode + "\nResponse: \n" + response, innerException)
        {
            StatusCode = statusCode;
            Response = response;
        }

        public int StatusCode { get; }
        public string Response { get; }
    }

    public class ApiException<TResult> : ApiException
    {
        public ApiException(string message, int statusCode, string response, TResult result, Exception innerException = null)
            : base(message, statusCode, response, innerException)
        {
            Result = result;
        }

        public TResult Result { get; }
    }
}
