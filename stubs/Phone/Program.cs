// The phone's Program does what the Android head does: set up the platform, register the device
// services, create the real App and start it; then it runs the text screen on standard input.
using Phone;

var settings = PhoneSettings.Load(args);
var screen = Console.Out;
var log = new StreamWriter(Path.Combine(Directory.CreateDirectory(settings.DataFolder).FullName, "app.log"), append: true) { AutoFlush = true };
Console.SetOut(log);

var phone = new Phone.Phone(settings) { Output = screen };
screen.WriteLine("Commands: type N TEXT, tap N, scan TEXT, yes, no, ok, back, wait SECONDS, show, quit");
phone.Start();
string line;
while ((line = Console.In.ReadLine()) != null && line.Trim() != "quit")
    phone.Do(line);
phone.Stop();
