// Plays the device for ServerPlus: starts an activity as `adb shell am start` would, then takes taps and typing.
#:project ../src/ServerPlus/ServerPlus.csproj
#:property PublishAot=false
#nullable disable
using Android.Content;
using Android.Views;
using Android.Widget;
using ServerPlus;
using static Android.Device;

var intent = new Intent(null, typeof(Resource).Assembly.GetType("ServerPlus." + args[0]));
foreach (var extra in args.Skip(1).Select(a => a.Split('=')))
    intent.PutExtra(extra[0], int.Parse(extra[1]));
Start(intent);
Show();
// Unlike a device, the loop stops once no activity is shown.
while (Screen != null && Console.ReadLine() is string line)
{
    var words = line.Split(' ', 3);
    if (words[0] == "type")
        Screen.FindViewById<TextView>(Id(words[1])).Text = words.ElementAtOrDefault(2) ?? "";
    else if (words[0] == "click")
        Screen.FindViewById<View>(Id(words[1])).PerformClick();
    else if (words[0] == "back")
        Screen.OnBackPressed();
    Show();
}

static int Id(string name) => (int)typeof(Resource.Id).GetField(name).GetValue(null);

static void Show()
{
    foreach (var field in typeof(Resource.Id).GetFields())
        if (Screen?.FindViewById<TextView>((int)field.GetValue(null)) is TextView view)
            Console.WriteLine($"  {field.Name}: {view.Text}");
}
