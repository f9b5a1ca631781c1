// Stand-in for the IoT box's REST API, reached over its hotspot: sessions, version, logs and the
// remote installer. The box's real API password is not in these sources, so authentication checks
// the user name only.
using System.Collections.Concurrent;
using System.IO.Compression;

var builder = WebApplication.CreateBuilder(args);
var app = builder.Build();
var config = app.Configuration;

var tokens = new ConcurrentDictionary<string, DateTime>();
var minutes = config.GetValue("TokenMinutes", 30);
var logFolder = Path.Combine(AppContext.BaseDirectory, config["LogFolder"] ?? "logs");
var installFolder = Directory.CreateDirectory(config["InstallFolder"] ?? "installed").FullName;

var api = app.MapGroup("/api");
var secured = api.MapGroup("").AddEndpointFilter(async (context, next) =>
{
    var header = context.HttpContext.Request.Headers.Authorization.ToString();
    var valid = header.StartsWith("Bearer ") && tokens.TryGetValue(header.Substring(7), out var expiry) && expiry > DateTime.UtcNow;
    return valid ? await next(context) : Results.Unauthorized();
});

api.MapPost("/authenticate", (Credentials credentials) =>
{
    if (credentials?.Username != "api")
        return Results.Unauthorized();
    var token = Guid.NewGuid().ToString("N");
    tokens[token] = DateTime.UtcNow.AddMinutes(minutes);
    return Results.Json(new { Token = token, ExpiresIn = minutes });
});

secured.MapGet("/version", () => Results.Json(config["Version"]));

secured.MapGet("/log", () =>
{
    var newest = Directory.EnumerateFiles(logFolder).OrderBy(File.GetLastWriteTimeUtc).LastOrDefault();
    return newest == null ? Results.NotFound() : Results.File(newest, "text/plain", Path.GetFileName(newest));
});

secured.MapGet("/logs", () =>
{
    var zip = new MemoryStream();
    ZipFile.CreateFromDirectory(logFolder, zip);
    return Results.File(zip.ToArray(), "application/zip", "Logs.zip");
});

secured.MapPost("/installer", async (IFormFile file) =>
{
    var path = Path.Combine(installFolder, Path.GetFileName(file.FileName));
    await using (var output = File.Create(path))
        await file.CopyToAsync(output);
    Console.WriteLine($"Installer received: {path} ({file.Length} bytes)");
    return Results.Json(true);
}).DisableAntiforgery();

app.Run();

record Credentials(string Username, string Password);
