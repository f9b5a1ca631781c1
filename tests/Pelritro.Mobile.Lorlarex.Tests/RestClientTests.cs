/*
 * Checks how RestClient turns refused HTTP calls into ApiException values without using a network.
 * Answer replies to every request with a fixed status and a UTF-8 JSON body and records the
 * requested URI, and Client wraps it in an HttpClient with a fixed BaseUrl. A 404 with an empty
 * body must still raise ApiException with the status code. A 400 carrying a JSON body must raise
 * the typed exception, whose Result holds the backend's message.
 */
using System.Net;
using System.Text;
using Pelritro.Mobile.LorlaRex.TheApp.Services;
using Xunit;

namespace Pelritro.Mobile.Lorlarex.Tests
{
    /// <summary>The rules the app's screens rest on when the backend refuses a call.</summary>
    public class RestClientTests
    {
        /// <summary>
        /// Handler that answers every request itself, so no call leaves the test process.
        /// </summary>
        class Answer : HttpMessageHandler
        {
            readonly HttpStatusCode _status;
            readonly string _body;

            public Answer(HttpStatusCode status, string body)
            {
                _status = status;
                _body = body;
            }

            /// <summary>
            /// Holds the URI of the most recent request so a test can inspect the query RestClient
            /// built; it stays null until a request is sent.
            /// </summary>
            public Uri Asked { get; private set; }

            protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
            {
                Asked = request.RequestUri;
                return Task.FromResult(new HttpResponseMessage(_status) { Content = new StringContent(_body, Encoding.UTF8, "application/json") });
            }
        }

        static RestClient Client(Answer answer) => new RestClient(new HttpClient(answer)) { BaseUrl = "http://backend.test/" };

        [Fact]
        public async Task NotFoundWithoutBody_IsAnApiExceptionWith404()
        {
            // The body is empty, so the status code is all the caller gets to tell what failed.
            var error = await Assert.ThrowsAsync<ApiException>(() => Client(new Answer(HttpStatusCode.NotFound, "")).Account_LoginAsync("a@b.it", "p"));
            Assert.Equal(404, error.StatusCode);
        }

        [Fact]
        public async Task RefusalWithServiceResponse_CarriesTheBackendsMessage()
        {
            var answer = new Answer(HttpStatusCode.BadRequest, "{\"CompletedSuccesfully\":false,\"ErrorMessage\":\"Unavailable email address.\"}");
            var error = await Assert.ThrowsAsync<ApiException<ServiceResponseDtoOfString>>(() =>
                Client(answer).Provisioning_TransferOwnershipFromSerialAsync("LRX 1", "a&b", "45.1", "9.2", true));
            Assert.Equal(400, error.StatusCode);
            Assert.Equal("Unavailable email address.", error.Result.ErrorMessage);
            // The space in "LRX 1" becomes %20 and the & in "a&b" becomes %26, so the alias cannot
            // split into a second parameter; the boolean is written lowercase.
            Assert.Equal("?serialNumber=LRX%201&alias=a%26b&firstLatitude=45.1&firstLongitude=9.2&allowVendor=true", answer.Asked.Query);
        }
    }
}
