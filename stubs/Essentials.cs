// Stand-in for the device parts of Xamarin.Essentials that the app calls (its netstandard build
// throws off a phone): Preferences kept in a file in the app's local folder, the display of a
// phone screen, and a dialer, mail and messaging that print what they would send.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace Xamarin.Essentials
{
    public static class Preferences
    {
        private static string FilePath => Path.Combine(Stubs.StubFolder.Path, "preferences.json");

        public static string Get(string key, string defaultValue) =>
            Read().TryGetValue(key, out var value) ? value : defaultValue;

        public static void Set(string key, string value)
        {
            var values = Read();
            values[key] = value;
            Directory.CreateDirectory(Stubs.StubFolder.Path);
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(values));
        }

        private static Dictionary<string, string> Read() => File.Exists(FilePath)
            ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(FilePath))
            : new Dictionary<string, string>();
    }

    public struct DisplayInfo
    {
        public DisplayInfo(double width, double height, double density)
        {
            Width = width;
            Height = height;
            Density = density;
        }

        public double Width { get; }

        public double Height { get; }

        public double Density { get; }
    }

    public static class DeviceDisplay
    {
        /// <summary>A 1080 x 1920 phone screen at 420 dpi.</summary>
        public static DisplayInfo MainDisplayInfo { get; } = new DisplayInfo(1080, 1920, 2.625);
    }

    public static class PhoneDialer
    {
        public static void Open(string number) => Console.WriteLine($"[Phone] dial {number}");
    }

    public class EmailMessage
    {
        public List<string> To { get; set; }
    }

    public static class Email
    {
        public static Task ComposeAsync(EmailMessage message)
        {
            Console.WriteLine($"[Phone] e-mail to {string.Join(", ", message.To ?? new List<string>())}");
            return Task.CompletedTask;
        }
    }

    public class SmsMessage
    {
        public SmsMessage(string body, IEnumerable<string> recipients)
        {
            Body = body;
            Recipients = recipients.ToList();
        }

        public string Body { get; }

        public List<string> Recipients { get; }
    }

    public static class Sms
    {
        public static Task ComposeAsync(SmsMessage message)
        {
            Console.WriteLine($"[Phone] SMS to {string.Join(", ", message.Recipients)}: {message.Body}");
            return Task.CompletedTask;
        }
    }
}
