// Stand-in for the rest of Mono.Android the app calls: Android.OS, .Net, .Provider, .Locations, .Util, .Text, Manifest.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.Content;
using Android.Hosting;

namespace Android
{
    public static class Manifest
    {
        public static class Permission
        {
            public const string AccessCoarseLocation = "android.permission.ACCESS_COARSE_LOCATION";
            public const string AccessFineLocation = "android.permission.ACCESS_FINE_LOCATION";
            public const string AccessMockLocation = "android.permission.ACCESS_MOCK_LOCATION";
            public const string Camera = "android.permission.CAMERA";
            public const string LocationHardware = "android.permission.LOCATION_HARDWARE";
            public const string ReadExternalStorage = "android.permission.READ_EXTERNAL_STORAGE";
            public const string WriteExternalStorage = "android.permission.WRITE_EXTERNAL_STORAGE";
        }
    }
}

namespace Android.OS
{
    public interface IParcelable : Android.Runtime.IJavaObject { }
    public class BaseBundle : Java.Lang.Object { }
    public sealed class Bundle : BaseBundle { }
    public enum BuildVersionCodes { Kitkat = 19, Lollipop = 21, M = 23, N = 24, O = 26, P = 28, Q = 29 }
    public class Build : Java.Lang.Object
    {
        /// <summary>
        /// Manufacturer, model and SDK level are fixed values here rather than read from the
        /// device, so any check against the running Android version always sees Q.
        /// </summary>
        public static string Manufacturer => "Stand-in";
        public static string Model => "ERP Device";
        public static string Serial => Phone.Current?.Serial;
        public class VERSION : Java.Lang.Object { public static BuildVersionCodes SdkInt => BuildVersionCodes.Q; }
    }
    public class BatteryManager : Java.Lang.Object
    {
        public const string ExtraLevel = "level";
        public const string ExtraScale = "scale";
    }
    public class Environment : Java.Lang.Object
    {
        public static string DirectoryPictures => "Pictures";
        public static Java.IO.File ExternalStorageDirectory => Phone.Current.Folder("sdcard");
    }
    public class Handler : Java.Lang.Object { }
}

namespace Android.Net
{
    public abstract class Uri : Java.Lang.Object, Android.OS.IParcelable
    {
        sealed class StringUri : Uri { }
        string text;
        public string Path { get; private set; }
        public static Uri Parse(string uriString)
        {
            var u = new StringUri { text = uriString };
            u.Path = uriString.StartsWith("file://") ? uriString.Substring(7) : (System.Uri.TryCreate(uriString, UriKind.Absolute, out var su) ? su.AbsolutePath : uriString);
            return u;
        }
        public static Uri FromFile(Java.IO.File file) => new StringUri { text = "file://" + file.AbsolutePath, Path = file.AbsolutePath };
        internal static Uri Content(string authority, string path) => new StringUri { text = "content://" + authority + path, Path = path };
        public override string ToString() => text;
    }
    public class ConnectivityManager : Java.Lang.Object
    {
        internal ConnectivityManager() { }
        public NetworkInfo ActiveNetworkInfo => Phone.Current.NetworkOn ? new NetworkInfo() : null;
    }
    public class NetworkInfo : Java.Lang.Object
    {
        internal NetworkInfo() { }
        public bool IsConnected => Phone.Current.NetworkOn;
    }
}

namespace Android.Provider
{
    public sealed class Settings : Java.Lang.Object
    {
        public const string ActionLocationSourceSettings = "android.settings.LOCATION_SOURCE_SETTINGS";
        public class NameValueTable : Java.Lang.Object { }
        public class Secure : NameValueTable
        {
            public const string LocationMode = "location_mode";
            public const string LocationProvidersAllowed = "location_providers_allowed";
            /// <summary>
            /// Only the location mode setting is known. It gives 3 when location is on and 0 when
            /// it is off. Every other name throws, even names that Android defines.
            /// </summary>
            public static int GetInt(ContentResolver cr, string name) =>
                name == LocationMode ? (Phone.Current.LocationOn ? 3 : 0) : throw new SettingNotFoundException(name);
            /// <summary>
            /// Only the allowed-providers setting has a value here. Any other name gives null.
            /// </summary>
            public static string GetString(ContentResolver cr, string name) =>
                name == LocationProvidersAllowed ? (Phone.Current.LocationOn ? "gps,network" : "") : null;
        }
        public class SettingNotFoundException : Android.Util.AndroidException
        {
            public SettingNotFoundException(string name) : base(name) { }
        }
    }
    public sealed class MediaStore : Java.Lang.Object
    {
        public const string ActionImageCapture = "android.media.action.IMAGE_CAPTURE";
        public const string ExtraOutput = "output";
        public sealed class Images : Java.Lang.Object
        {
            public sealed class Media : Java.Lang.Object
            {
                public static Android.Net.Uri ExternalContentUri { get; } = Android.Net.Uri.Parse("content://media/external/images/media");
            }
        }
    }
    public sealed class ContactsContract : Java.Lang.Object
    {
        public sealed class CommonDataKinds : Java.Lang.Object { }
    }
}

namespace Android.Locations
{
    public class Address : Java.Lang.Object
    {
        readonly List<string> lines = new List<string>();
        public string AdminArea { get; set; }
        public string CountryName { get; set; }
        public string FeatureName { get; set; }
        public string Locality { get; set; }
        public string PostalCode { get; set; }
        public string SubAdminArea { get; set; }
        public string SubLocality { get; set; }
        public int MaxAddressLineIndex => lines.Count - 1;
        public string GetAddressLine(int index) => index >= 0 && index < lines.Count ? lines[index] : null;
    }
    // The device has no geocoding service: every lookup finds no address.
    public sealed class Geocoder : Java.Lang.Object
    {
        public Geocoder(Context context) { }
        public Geocoder(Context context, Java.Util.Locale locale) { }
        public Task<IList<Address>> GetFromLocationAsync(double latitude, double longitude, int maxResults) => Task.FromResult<IList<Address>>(new List<Address>());
    }
}

namespace Android.Util
{
    public class AndroidException : Java.Lang.Exception
    {
        public AndroidException(string message) : base(message) { }
    }
    public enum ComplexUnitType { Px = 0, Dip = 1, Sp = 2 }
    public class DisplayMetrics : Java.Lang.Object
    {
        /// <summary>
        /// These are fixed values, not measured from a display as on Android.
        /// </summary>
        public float Density { get; set; } = 2f;
        public int HeightPixels { get; set; } = 1920;
    }
    public sealed class Log : Java.Lang.Object
    {
        /// <summary>
        /// The line only goes to the phone's log, and the method always returns 0, whereas
        /// Android's Log.i returns the number of bytes written.
        /// </summary>
        public static int Info(string tag, string msg) { Phone.Current?.Log("I/" + tag + ": " + msg); return 0; }
    }
}

namespace Android.Text
{
    [Flags]
    public enum InputTypes
    {
        Null = 0, ClassText = 1, ClassNumber = 2, ClassPhone = 3, ClassDatetime = 4,
        TextVariationEmailAddress = 32, TextVariationPassword = 128, TextVariationVisiblePassword = 144,
        NumberFlagDecimal = 8192, NumberFlagSigned = 4096, NumberVariationPassword = 16,
    }
    static class InputTypesXml
    {
        internal static InputTypes Parse(string xml)
        {
            InputTypes t = 0;
            foreach (var part in xml.Split('|'))
                t |= part.Trim() switch
                {
                    "textPassword" => InputTypes.ClassText | InputTypes.TextVariationPassword,
                    "textVisiblePassword" => InputTypes.ClassText | InputTypes.TextVariationVisiblePassword,
                    "textEmailAddress" => InputTypes.ClassText | InputTypes.TextVariationEmailAddress,
                    "number" => InputTypes.ClassNumber,
                    "numberDecimal" => InputTypes.ClassNumber | InputTypes.NumberFlagDecimal,
                    "numberSigned" => InputTypes.ClassNumber | InputTypes.NumberFlagSigned,
                    "numberPassword" => InputTypes.ClassNumber | InputTypes.NumberVariationPassword,
                    "phone" => InputTypes.ClassPhone,
                    "date" or "datetime" or "time" => InputTypes.ClassDatetime,
                    _ => InputTypes.ClassText,
                };
            return t;
        }
    }
    public class TextChangedEventArgs : EventArgs
    {
        public TextChangedEventArgs(IEnumerable<char> text, int start, int before, int after) { Text = text; Start = start; BeforeCount = before; AfterCount = after; }
        public IEnumerable<char> Text { get; }
        public int Start { get; }
        public int BeforeCount { get; }
        public int AfterCount { get; }
    }
    public class TextUtils : Java.Lang.Object
    {
        public static bool IsEmpty(string str) => string.IsNullOrEmpty(str);
    }
}

// Namespaces and types that the app only names in using lines.
