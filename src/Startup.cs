/*
 * Builds the app's dependency container from an appsettings.json embedded in the assembly plus
 * LORLAREX_-prefixed environment variables, and keeps it in a static property for later lookups.
 * The configuration supplies the backend and IoT box base URLs, each tied to a named HttpClient
 * that retries transient failures. REST client factories then attach bearer tokens taken from the
 * stored account or from preferences. Init has to run before anything is resolved, since
 * ServiceProvider stays null until then.
 */
using System;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Reflection;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.DependencyInjection;
using Polly;
using Scrutor;
using Xamarin.Essentials;
using Pelritro.Mobile.Lorlarex.TheApp.Services;
using Pelritro.Mobile.Lorlarex.TheApp.Services.DownloadService;
using Pelritro.Mobile.LorlaRex.TheApp.Features.OnBoarding.ViewModels;
using Pelritro.Mobile.LorlaRex.TheApp.Model;
using Pelritro.Mobile.LorlaRex.TheApp.Services;
using Pelritro.Xamarin.Forms.Commons.Services;
using Xamarin.Forms;
using Pelritro.Mobile.Lorlarex.Commons.Utils.Contracts;

namespace Pelritro.Mobile.LorlaRex
{
    public static class Startup
    {
        public static IServiceProvider ServiceProvider { get; set; }

        [Obsolete]
        public static void Init()
        {
            var assembly = IntrospectionExtensions.GetTypeInfo(typeof(Startup)).Assembly;

            // The JSON stream is read while Build runs, so Build has to stay inside this using
            // block.
            using (Stream stream =
                assembly.GetManifestResourceStream("Pelritro.Mobile.Lorlarex.appsettings.json"))
            {
                ServiceProvider = new HostBuilder()
                    .ConfigureHostConfiguration(c =>
                    {
                        // ContentRoot is added first, so the JSON and environment sources after it
                        // override any key they share with it.
                        c.AddCommandLine(new [] { "ContentRoot=" + FileSystem.AppDataDirectory });
                        c.AddJsonStream(stream);
                        // A variable named LORLAREX_BackendUrl, for example, becomes the
                        // BackendUrl key with the prefix removed.
                        c.AddEnvironmentVariables("LORLAREX_");
                    })
                    .ConfigureServices((c, x) => { ConfigureServices(c, x); })
                    .ConfigureLogging(l => l.AddConsole(o => { o.DisableColors = true; }))
                    .Build().Services;
            }
        }

        private static void ConfigureServices(HostBuilderContext ctx, IServiceCollection services)
        {
            // Both URLs are read once here and captured by the lambdas below; if a key is missing,
            // the Uri constructors throw when a client is created.
            var backendUrl = ctx.Configuration["BackendUrl"];
            var iotboxUrl = ctx.Configuration["IotboxUrl"];
            // Registered as transient because the HttpClient factory takes a fresh handler
            // instance for each pipeline it builds.
            services.AddTransient(d => new AddingAndManagingAuthenticationHandler(d.GetService<AccountService<AccountInfo>>()));
            services.AddHttpClient("YConnectBackend",client =>
                {
                    client.BaseAddress = new Uri(backendUrl);
                })
                .AddTransientHttpErrorPolicy(builder => builder.WaitAndRetryAsync(new[]
                {
                    TimeSpan.FromSeconds(1),
                    TimeSpan.FromSeconds(5),
                    TimeSpan.FromSeconds(11)
                })).AddHttpMessageHandler<AddingAndManagingAuthenticationHandler>();


            // The header is set from the account's token at the moment of resolution, so a token
            // saved later only reaches clients resolved afterwards.
            services.AddTransient<IRestClient>((serviceProvider) =>
            {
                var client = serviceProvider.GetService<IHttpClientFactory>().CreateClient("YConnectBackend");

                var accountService = serviceProvider.GetService<AccountService<AccountInfo>>();
                if (accountService != null)
                {
                    var account = accountService.GetAccountInfo();
                
                    if (account != null)
                        client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", account.Token);
                }

                return new RestClient(client)
                {
                    BaseUrl = backendUrl,
                };
            });
            
            // IOTBox REST API calls
            services.AddHttpClient("IotboxServiceEndpoint",client =>
                {
                    client.BaseAddress = new Uri(iotboxUrl);
                }).ConfigureHttpMessageHandlerBuilder(builder =>
                {
                    builder.PrimaryHandler = new HttpClientHandler()
                    {
                        ServerCertificateCustomValidationCallback = (m, c, ch, e) => true
                    };
                })
                .AddTransientHttpErrorPolicy(builder => builder.WaitAndRetryAsync(new[]
                {
                    TimeSpan.FromSeconds(1),
                    TimeSpan.FromSeconds(5),
                    TimeSpan.FromSeconds(11)
                }));


            // Reads the token stored under IOTBOX_AUTH_TOKEN on each resolution; an empty or
            // absent value leaves requests without an Authorization header.
            services.AddTransient<IIotboxRestClient>((serviceProvider) =>
            {
                var client = serviceProvider.GetService<IHttpClientFactory>().CreateClient("IotboxServiceEndpoint");

                var token = Preferences.Get("IOTBOX_AUTH_TOKEN", "");
                
                if (!string.IsNullOrEmpty(token))
                    client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);
                
                return new IotboxRestClient(
                    iotboxUrl,
                    client
                );
            });

            // Services
            services.AddSingleton(serviceProvider => new AccountService<AccountInfo>("ITINF.ACCOUNTINFO"));
            services.AddSingleton<IDownloadService, DownloadService>();

            // Fetched from the Forms dependency service on first request, whereas the next line
            // fetches its implementation immediately while services are being configured.
            services.AddSingleton<IFileService>(s => DependencyService.Get<IFileService>());
            services.AddSingleton(DependencyService.Get<IAppTrackingPromptService>());

            // Registers each class in the login view model's assembly whose name ends in ViewModel
            // and whose namespace is Pelritro.Mobile.LorlaRex or below, as its own type with a new
            // instance per resolve.
            services.Scan(scan => scan
                .FromAssemblyOf<MySimpleLoginViewModel>()
                .AddClasses(classes => classes
                    .Where(type => type.Name.EndsWith("ViewModel"))
                    .InNamespaces("Pelritro.Mobile.LorlaRex"))
                .AsSelf()
                .WithTransientLifetime());
        }
    }
}
