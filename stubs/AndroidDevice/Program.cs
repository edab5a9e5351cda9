// Stand-in for the phone (no Android device can be had here): a console program that starts the
// app as Android does, prints the screen after every change, and takes the user's commands.
//   dotnet run --project stubs/AndroidDevice -- --setting ApiUri=http://127.0.0.1:5080
using System;
using System.Linq;
using System.Reflection;
using Android.StandIn;

namespace AndroidDevice
{
    public static class Program
    {
        const string Help = "commands: tap N | type N TEXT | back | open | refresh | tab N | push TITLE | TEXT | screen | quit";

        public static int Main(string[] args)
        {
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--setting" && i + 1 < args.Length && args[i + 1].Contains('='))
                {
                    var pair = args[++i].Split('=', 2);
                    Plugin.Settings.CrossSettings.Current.AddOrUpdateValue(pair[0], pair[1]);
                }
                else
                {
                    Console.WriteLine("usage: AndroidDevice [--setting Key=Value]...");
                    return 2;
                }
            }

            using (var phone = new Phone())
            {
                string last = null;
                int toasts = 0;
                phone.Start(Assembly.Load("LorreNor.Android"));
                phone.OnIdle(() =>
                {
                    var screen = phone.Render();
                    var shown = Screen.Toasts.ToList();
                    foreach (var toast in shown.Skip(toasts))
                        Console.WriteLine($"-- toast: {toast}");
                    toasts = shown.Count;
                    if (screen != last)
                    {
                        Console.Write(screen);
                        last = screen;
                    }
                    return true;
                });
                Console.WriteLine(Help);

                string line;
                while ((line = Console.ReadLine()) != null)
                {
                    var words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
                    bool done = words.Length > 0 && Do(phone, words, line.Trim());
                    if (words.Length > 0 && words[0] == "quit")
                        break;
                    if (words.Length > 0 && words[0] == "screen")
                        Console.Write(last = phone.Run(phone.Render));
                    else if (!done)
                        Console.WriteLine(Help);
                }
            }
            return 0;
        }

        static bool Do(Phone phone, string[] words, string line)
        {
            int n = 0;
            bool numbered = words.Length > 1 && int.TryParse(words[1], out n);
            switch (words[0])
            {
                case "tap":
                    return numbered && words.Length == 2 && phone.Tap(n);
                case "type":
                    return numbered && words.Length == 3 && phone.Type(n, words[2]);
                case "tab":
                    return numbered && phone.Tab(n);
                case "back":
                    phone.Back();
                    return true;
                case "open":
                    phone.Open();
                    return true;
                case "refresh":
                    return phone.Refresh();
                case "push":
                    var message = line.Substring(4).Split('|', 2);
                    return message.Length == 2 && Com.Alibaba.Sdk.Android.Push.Noonesdk.PushServiceFactory.SendToDevice(message[0].Trim(), message[1].Trim());
                case "screen":
                case "quit":
                    return true;
                default:
                    return false;
            }
        }
    }
}
