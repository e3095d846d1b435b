// Stand-in for the libraries beside Mono.Android the app binds to: AndroidX, Google Maps, Firebase Iid,
// Plugin.CurrentActivity, Plugin.Geolocator, Plugin.Media, FFImageLoading and the ImageBadgeView binding.
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Hosting;

namespace AndroidX.AppCompat.App
{
    public abstract class AppCompatDelegate : Java.Lang.Object
    {
        public const int ModeNightNo = 1;
        public static int DefaultNightMode { get; set; } = -1;
    }
}
namespace AndroidX.CardView.Widget
{
    public class CardView : Android.Widget.FrameLayout { public CardView(Context context) : base(context) { } }
}
namespace AndroidX.Core.Content
{
    public class ContextCompat : Java.Lang.Object
    {
        /// <summary>
        /// Every permission reads as granted here, whatever was asked, whereas AndroidX reports the
        /// grant state the app actually holds.
        /// </summary>
        public static Android.Content.PM.Permission CheckSelfPermission(Context context, string permission) => Android.Content.PM.Permission.Granted;
    }
    public class FileProvider : Java.Lang.Object
    {
        /// <summary>
        /// The content URI is built from the authority and the file's absolute path. AndroidX
        /// instead maps the file through the paths the provider declares, and it throws when the
        /// file lies outside them.
        /// </summary>
        public static Android.Net.Uri GetUriForFile(Context context, string authority, Java.IO.File file) => Android.Net.Uri.Content(authority, file.AbsolutePath);
    }
}
namespace AndroidX.Core.App
{
    public class ActivityCompat : AndroidX.Core.Content.ContextCompat
    {
        /// <summary>
        /// Nothing happens in this stub: no dialog is shown and no permission result ever comes
        /// back to the activity, unlike AndroidX, which asks the user and then delivers the result.
        /// </summary>
        public static void RequestPermissions(Activity activity, string[] permissions, int requestCode) { }
    }
}
namespace AndroidX.Core.Graphics.Drawable
{
    public abstract class RoundedBitmapDrawable : Android.Graphics.Drawables.BitmapDrawable
    {
        internal sealed class Rounded : RoundedBitmapDrawable { internal Rounded(Bitmap b) : base(b) { } }
        protected RoundedBitmapDrawable(Bitmap bitmap) : base(bitmap) { }
        public bool Circular { get; set; }
        public float CornerRadius { get; set; }
        /// <summary>
        /// The anti-alias flag is ignored here.
        /// </summary>
        public void SetAntiAlias(bool aa) { }
    }
    public class RoundedBitmapDrawableFactory : Java.Lang.Object
    {
        public static RoundedBitmapDrawable Create(Android.Content.Res.Resources res, Bitmap bitmap) => new RoundedBitmapDrawable.Rounded(bitmap);
    }
}

namespace Android.Gms.Maps
{
    using Android.Gms.Maps.Model;
    public interface IOnMapReadyCallback : Android.Runtime.IJavaObject { void OnMapReady(GoogleMap googleMap); }
    public sealed class CameraUpdate : Java.Lang.Object { internal LatLng Target; internal float Zoom; }
    public sealed class CameraUpdateFactory : Java.Lang.Object
    {
        public static CameraUpdate NewLatLngZoom(LatLng latLng, float zoom) => new CameraUpdate { Target = latLng, Zoom = zoom };
    }
    public sealed class GoogleMap : Java.Lang.Object
    {
        internal readonly List<Marker> Markers = new List<Marker>();
        internal CameraUpdate Camera;
        public int MapType { get; set; }
        public event EventHandler<MarkerClickEventArgs> MarkerClick;
        public Marker AddMarker(MarkerOptions options)
        {
            var m = new Marker { Title = options.Title, Position = options.Position };
            lock (Markers) Markers.Add(m);
            return m;
        }
        public void Clear() { lock (Markers) Markers.Clear(); }
        public void MoveCamera(CameraUpdate update) { Camera = update; }
        public void AnimateCamera(CameraUpdate update) { Camera = update; }
        internal bool ClickMarker(Marker m)
        {
            if (MarkerClick == null) return false;
            MarkerClick(this, new MarkerClickEventArgs(m));
            return true;
        }
        public class MarkerClickEventArgs : EventArgs
        {
            public MarkerClickEventArgs(Marker marker) { Marker = marker; }
            public Marker Marker { get; }
            public bool Handled { get; set; } = true;
        }
    }
    public sealed class GoogleMapOptions : Java.Lang.Object
    {
        /// <summary>
        /// Each of these options is dropped: the builder only returns itself, and NewInstance below
        /// ignores the options, so they never reach the map the fragment exposes.
        /// </summary>
        public GoogleMapOptions InvokeCompassEnabled(bool enabled) => this;
        public GoogleMapOptions InvokeMapToolbarEnabled(bool enabled) => this;
        public GoogleMapOptions InvokeMapType(int mapType) => this;
        public GoogleMapOptions InvokeZoomControlsEnabled(bool enabled) => this;
    }
    public class MapFragment : Fragment
    {
        internal readonly GoogleMap Map = new GoogleMap();
        public static MapFragment NewInstance(GoogleMapOptions options) => new MapFragment();
        public void GetMapAsync(IOnMapReadyCallback callback) { Phone.Post(() => callback.OnMapReady(Map)); }
    }
}
namespace Android.Gms.Maps.Model
{
    public sealed class BitmapDescriptor : Java.Lang.Object { }
    public sealed class BitmapDescriptorFactory : Java.Lang.Object
    {
        /// <summary>
        /// Both factories ignore their argument and return an empty descriptor. SetIcon below also
        /// stores nothing, so markers carry only their title and position.
        /// </summary>
        public static BitmapDescriptor FromBitmap(Bitmap image) => new BitmapDescriptor();
        public static BitmapDescriptor FromResource(int resourceId) => new BitmapDescriptor();
    }
    public sealed class LatLng : Java.Lang.Object
    {
        public LatLng(double latitude, double longitude) { Latitude = latitude; Longitude = longitude; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public override string ToString() => $"{Latitude},{Longitude}";
    }
    public sealed class Marker : Java.Lang.Object
    {
        public string Title { get; set; }
        public LatLng Position { get; set; }
    }
    public sealed class MarkerOptions : Java.Lang.Object
    {
        internal string Title; internal LatLng Position;
        public MarkerOptions SetIcon(BitmapDescriptor icon) => this;
        public MarkerOptions SetPosition(LatLng position) { Position = position; return this; }
        public MarkerOptions SetTitle(string title) { Title = title; return this; }
    }
}

namespace Firebase.Iid
{
    public class FirebaseInstanceId : Java.Lang.Object
    {
        public static FirebaseInstanceId Instance { get; } = new FirebaseInstanceId();
        public string Token => Phone.Current?.PushToken;
    }
}

namespace Plugin.CurrentActivity
{
    public interface ICurrentActivity { Activity Activity { get; set; } }
    public static class CrossCurrentActivity
    {
        sealed class Holder : ICurrentActivity { public Activity Activity { get; set; } }
        public static ICurrentActivity Current { get; } = new Holder();
    }
}

namespace Plugin.Geolocator.Abstractions
{
    public class ListenerSettings { }
    public class Position
    {
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public double Speed { get; set; }
    }
    public class GeolocationException : Exception { public GeolocationException(string message) : base(message) { } }
    public interface IGeolocator
    {
        double DesiredAccuracy { get; set; }
        bool IsListening { get; }
        Task<Position> GetPositionAsync(TimeSpan? timeout = null, CancellationToken? token = null, bool includeHeading = false);
        Task<bool> StartListeningAsync(TimeSpan minimumTime, double minimumDistance, bool includeHeading = false, ListenerSettings listenerSettings = null);
        Task<bool> StopListeningAsync();
    }
}
namespace Plugin.Geolocator
{
    using Plugin.Geolocator.Abstractions;
    public static class CrossGeolocator
    {
        // The phone's GPS: the position comes from the device console (`gps LAT LNG`), off when location is off.
        sealed class DeviceGps : IGeolocator
        {
            public double DesiredAccuracy { get; set; } = 100;
            public bool IsListening { get; private set; }
            public Task<Position> GetPositionAsync(TimeSpan? timeout = null, CancellationToken? token = null, bool includeHeading = false)
            {
                var p = Phone.Current;
                if (p == null || !p.LocationOn) return Task.FromException<Position>(new GeolocationException("Location is off"));
                return Task.FromResult(new Position { Latitude = p.Latitude, Longitude = p.Longitude });
            }
            public Task<bool> StartListeningAsync(TimeSpan minimumTime, double minimumDistance, bool includeHeading = false, ListenerSettings listenerSettings = null) { IsListening = true; return Task.FromResult(true); }
            public Task<bool> StopListeningAsync() { IsListening = false; return Task.FromResult(true); }
        }
        public static IGeolocator Current { get; private set; } = new DeviceGps();
        internal static void Reset() { Current = new DeviceGps(); }
    }
}

namespace Plugin.Media.Abstractions
{
    public enum PhotoSize { Small, Medium, Large, Full, Custom, MaxWidthHeight }
    public class MediaOptions
    {
        public string Directory { get; set; }
        public string Name { get; set; }
    }
    public class StoreMediaOptions : MediaOptions { }
    public class StoreCameraMediaOptions : StoreMediaOptions
    {
        public int CompressionQuality { get; set; } = 100;
        public PhotoSize PhotoSize { get; set; }
    }
    public sealed class MediaFile : IDisposable
    {
        public MediaFile(string path) { Path = path; }
        public string Path { get; }
        public void Dispose() { }
    }
    public interface IMedia
    {
        Task<bool> Initialize();
        Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options, CancellationToken token = default);
    }
}
namespace Plugin.Media
{
    using Plugin.Media.Abstractions;
    public static class CrossMedia
    {
        // The phone's camera: it "takes" the photo the device console holds (`photo FILE`), or is cancelled.
        sealed class DeviceCamera : IMedia
        {
            public Task<bool> Initialize() => Task.FromResult(true);
            public Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options, CancellationToken token = default)
            {
                var path = Phone.Current?.TakePhoto(System.IO.Path.Combine(options?.Directory ?? "", options?.Name ?? "photo.jpg"));
                return Task.FromResult(path == null ? null : new MediaFile(path));
            }
        }
        public static IMedia Current { get; } = new DeviceCamera();
    }
}

namespace FFImageLoading
{
    public interface IImageService { Task InvalidateCacheAsync(FFImageLoading.Cache.CacheType cacheType); }
    public class ImageService
    {
        /// <summary>
        /// Invalidating any cache type does nothing and completes at once, whereas FFImageLoading
        /// clears the chosen cache.
        /// </summary>
        sealed class NoCache : IImageService { public Task InvalidateCacheAsync(FFImageLoading.Cache.CacheType cacheType) => Task.CompletedTask; }
        public static IImageService Instance { get; } = new NoCache();
    }
}
namespace FFImageLoading.Cache { public enum CacheType { Memory, Disk, All } }
namespace FFImageLoading.Views
{
    public class ImageViewAsync : Android.Widget.ImageView { public ImageViewAsync(Context context) : base(context) { } }
}

namespace RU.Nikartm.Support
{
    public class ImageBadgeView : Android.Widget.ImageView
    {
        public ImageBadgeView(Context context) : base(context) { }
        public int BadgeValue { get; private set; }
        public ImageBadgeView SetBadgeValue(int value) { BadgeValue = value; return this; }
        public ImageBadgeView SetBadgeOvalAfterFirst(bool value) => this;
        public ImageBadgeView SetBadgePadding(int value) => this;
        public ImageBadgeView SetBadgeTextSize(float value) => this;
        public ImageBadgeView SetMaxBadgeValue(int value) => this;
        public ImageBadgeView SetShowCounter(bool value) => this;
    }
}
