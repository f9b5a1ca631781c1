/*
 * Attaches a bearer token to each outgoing HTTP request and reacts to a 401 reply by sending the
 * app back to its login screen. The token comes from the account service given at construction and
 * is read again for every request. The request then goes down the handler chain, and the response
 * is inspected and handed back to the caller unchanged.
 */
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Pelritro.Mobile.LorlaRex.TheApp.Model;
using Pelritro.Xamarin.Forms.Commons.Services;
using Xamarin.Forms;
using System.Net;

namespace Pelritro.Mobile.LorlaRex.TheApp.Services
{
    /// <summary>
    /// An <see cref="DelegatingHandler"/> required to include the Token to the pending HTTP request
    /// </summary>
    public class AddingAndManagingAuthenticationHandler 
        : DelegatingHandler
    {

        private AccountService<AccountInfo> _accountService;

        public AddingAndManagingAuthenticationHandler(AccountService<AccountInfo> accountService )
        {
            _accountService = accountService;
        }

        protected override async Task<HttpResponseMessage> SendAsync(
            HttpRequestMessage request, CancellationToken cancellationToken)
        {

            // If there is no account service or no stored account info, the request goes out
            // without an Authorization header.
            if (_accountService != null)
            {
                var accountInfo = _accountService.GetAccountInfo();

                if (accountInfo != null)
                {
                    request.Headers.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", accountInfo.Token);
                }
            }

            // Because of ConfigureAwait(false), the code after this await may run off the UI
            // thread, so the logout below is posted to the main thread.
            HttpResponseMessage response = await base.SendAsync(request, cancellationToken).ConfigureAwait(false);
            // The 401 response is still returned to the caller; the logout is only queued on the
            // main thread and is not waited for.
            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                // AUTO LOGOUT
                Device.BeginInvokeOnMainThread(()=> {
                    ((App)(Application.Current)).LogoutToLogin();
                });
            }

            return response;
        }

    }
}
