// Stand-in for the company's REST backend: accounts, sign-up codes, password recovery, the boxes in
// the warehouse and their provisioning, firmware and uploaded logs, all in memory, seeded from
// appsettings.json. SMS and e-mails are printed on the console instead of being sent.
using System.Collections.Concurrent;

var builder = WebApplication.CreateBuilder(args);
var app = builder.Build();
var config = app.Configuration;

var accounts = new ConcurrentDictionary<string, Account>(StringComparer.OrdinalIgnoreCase);
var tokens = new ConcurrentDictionary<string, Account>();
var recoveries = new ConcurrentDictionary<string, Account>();
var boxes = config.GetSection("Boxes").Get<List<Box>>() ?? new List<Box>();
var logsFolder = Directory.CreateDirectory(config["LogsFolder"] ?? "uploaded-logs").FullName;
var firmwarePath = Path.Combine(AppContext.BaseDirectory, config["Firmware:File"] ?? "");

Account Caller(HttpRequest request)
{
    var header = request.Headers.Authorization.ToString();
    return header.StartsWith("Bearer ") && tokens.TryGetValue(header.Substring(7), out var account) ? account : null;
}

IResult Response(int status, bool done, string result, string error) =>
    Results.Json(new { CompletedSuccesfully = done, Result = result, ErrorMessage = error }, statusCode: status);

IResult Assign(Box box, Account caller, string alias, string latitude, string longitude)
{
    box.Owner = caller.Email;
    box.Alias = alias;
    box.FirstLatitude = latitude;
    box.FirstLongitude = longitude;
    Console.WriteLine($"Box {box.SerialNumber} assigned to {caller.Email} as \"{alias}\" at {latitude}, {longitude}");
    return Response(200, true, box.SerialNumber, null);
}

var api = app.MapGroup("/api");
var secured = api.MapGroup("").AddEndpointFilter(async (context, next) =>
    Caller(context.HttpContext.Request) == null ? Results.Unauthorized() : await next(context));

api.MapPost("/Account/Login", (string username, string password) =>
{
    if (!accounts.TryGetValue(username ?? "", out var account))
        return Results.NotFound();
    if (account.Password != password)
        return Results.Unauthorized();
    var token = Guid.NewGuid().ToString("N");
    tokens[token] = account;
    return Results.Json(new { account.UserName, account.Email, account.FirstName, account.LastName, account.PhoneNumber, Token = token });
});

api.MapPost("/Account/Signup", (Account signup) =>
{
    if (string.IsNullOrEmpty(signup.Email) || string.IsNullOrEmpty(signup.Password))
        return Response(400, false, null, "Email and password are required.");
    if (!signup.IsPrivacyAccepted || !signup.IsTermsAndConditionsAccepted)
        return Response(400, false, null, "Privacy and terms must be accepted.");
    if (!accounts.TryAdd(signup.Email, signup))
        return Response(400, false, null, "Unavailable email address.");
    Console.WriteLine($"Account created: {signup.Email} ({signup.FirstName} {signup.LastName}, {signup.PhoneNumber})");
    return Response(200, true, signup.Email, null);
});

api.MapPost("/Account/SendVerifySms", (string number, string verifyCode) =>
{
    Console.WriteLine($"SMS to {number}: your verification code is {verifyCode}");
    return Results.Ok();
});

api.MapPost("/Account/SendVerifyEmail", (string email, string verifyCode) =>
{
    Console.WriteLine($"E-mail to {email}: your verification code is {verifyCode}");
    return Results.Ok();
});

api.MapPost("/Account/ChangePasswordRequest", (string email, string securityCode) =>
{
    if (!accounts.TryGetValue(email ?? "", out var account))
        return Response(200, false, null, "Account doesn't exist");
    var requestId = Guid.NewGuid().ToString("N");
    recoveries[requestId] = account;
    Console.WriteLine($"E-mail to {email}: your security code to change the password is {securityCode}");
    return Response(200, true, requestId, null);
});

api.MapPost("/Account/ChangePassword", (string requestId, string newPassword) =>
{
    if (requestId == null || !recoveries.TryRemove(requestId, out var account))
        return Results.Json(false);
    account.Password = newPassword;
    return Results.Json(true);
});

api.MapGet("/Service/AppOverallConfiguration", () => Results.Json(new
{
    DroidActualPublishedVersion = config["AppVersions:Android"],
    IosActualPublishedVersion = config["AppVersions:iOS"]
}));

api.MapGet("/Service/Firmware/{name}", (string name) =>
    name == Path.GetFileName(firmwarePath) && File.Exists(firmwarePath)
        ? Results.File(firmwarePath, "application/octet-stream", name)
        : Results.NotFound());

secured.MapGet("/Warehouse/GetIotboxWarehouseCompleteData", (string serialNumber, HttpRequest request) =>
{
    var box = boxes.FirstOrDefault(b => b.SerialNumber == serialNumber && b.Owner == Caller(request).Email);
    return box == null ? Results.NotFound() : Results.Json(box);
});

secured.MapPost("/Provisioning/ProvisionIotboxFromSerialNumber", (string serialNumber, string alias, string firstLatitude, string firstLongitude, HttpRequest request) =>
{
    var box = boxes.FirstOrDefault(b => b.SerialNumber == serialNumber);
    if (box == null)
        return Response(400, false, null, $"The serial number {serialNumber} does not exist.");
    if (box.Owner.StartsWith("vendor:"))
        return Response(404, false, null, "The IoT box is held by a vendor.");
    if (box.Owner != "")
        return Response(400, false, null, "The IoT box is already associated with an account.");
    return Assign(box, Caller(request), alias, firstLatitude, firstLongitude);
});

secured.MapPost("/Provisioning/TransferOwnershipFromSerial", (string serialNumber, string alias, string firstLatitude, string firstLongitude, bool? allowVendor, HttpRequest request) =>
{
    var box = boxes.FirstOrDefault(b => b.SerialNumber == serialNumber);
    if (box == null)
        return Response(400, false, null, $"The serial number {serialNumber} does not exist.");
    if (box.Owner.StartsWith("vendor:") && allowVendor != true)
        return Response(200, false, null, "The transfer from the vendor was not allowed.");
    if (box.Owner != "" && !box.Owner.StartsWith("vendor:"))
        return Response(400, false, null, "The IoT box is already associated with an account.");
    return Assign(box, Caller(request), alias, firstLatitude, firstLongitude);
});

secured.MapGet("/Service/GetSsidAndPasswordFromImei", (string imei) =>
{
    var box = boxes.FirstOrDefault(b => b.Imei == imei);
    return box == null ? Results.NotFound() : Results.Json(new[] { box.Ssid, box.Password });
});

secured.MapGet("/Service/GetIotboxSoftwareLastVersionUrl", (HttpRequest request) => Results.Json(new
{
    Url = $"{request.Scheme}://{request.Host}/api/Service/Firmware/{Path.GetFileName(firmwarePath)}",
    Version = config["Firmware:Version"]
}));

secured.MapPost("/Service/UploadLogs", async (string imei, string appVersion, IFormFile file) =>
{
    var path = Path.Combine(logsFolder, $"{imei}-{DateTime.UtcNow:yyyyMMddHHmmssfff}-{Path.GetFileName(file.FileName)}");
    await using (var output = File.Create(path))
        await file.CopyToAsync(output);
    Console.WriteLine($"Logs of {imei} (app {appVersion}) stored in {path}");
    return Results.Json(true);
}).DisableAntiforgery();

app.Run();

class Account
{
    public string UserName { get; set; }
    public string Email { get; set; }
    public string Password { get; set; }
    public string FirstName { get; set; }
    public string LastName { get; set; }
    public string PhoneNumber { get; set; }
    public bool IsPrivacyAccepted { get; set; }
    public bool IsTermsAndConditionsAccepted { get; set; }
}

class Box
{
    public string SerialNumber { get; set; }
    public string Imei { get; set; }
    public string Ssid { get; set; }
    public string Password { get; set; }
    public string Owner { get; set; } = "";
    public string Alias { get; set; }
    public string FirstLatitude { get; set; }
    public string FirstLongitude { get; set; }
}
