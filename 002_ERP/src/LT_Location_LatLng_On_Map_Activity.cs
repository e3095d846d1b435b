/*
 * Places the customer's point from the "lat" and "lng" extras on a Google map, plus the device's
 * position when a GPS fix is available, and returns coordinates to the caller. OnCreate reads the
 * extras, wires the OK button, then adds a MapFragment. Its GetMapAsync later calls OnMapReady,
 * which draws the markers through UpdateMapView. _lat and _lng start as the extras, are
 * overwritten on each marker tap, and are what OK sends back.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Android.OS;
using Android.Widget;
using BO;
using Newtonsoft.Json;
using System;
using System.Globalization;

namespace ERP
{
    /// <summary>
    /// Shows the customer's point ("lat", "lng") and the device's GPS position on the map; the
    /// marker tapped last is the chosen point, and OK returns it as "lat"/"lng".
    /// </summary>
    [Activity(Label = "", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class LT_Location_LatLng_On_Map_Activity : Activity, IOnMapReadyCallback
    {
        #region Objects

        private LT_User_BO _ubo = new LT_User_BO();
        private string _lat = "", _lng = "";
        private MapFragment mapFragment;
        private GoogleMap _myMap;
        private TextView tv_lat_lng;
        private Button btn_ok;

        #endregion

        #region Events

        protected override void OnCreate(Bundle savedInstanceState)
        {
            ActionBar.Hide();
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.LT_Location_LatLng_On_Map);

            // The LT_User_BO extra is used only for the customer marker's title.
            _ubo = JsonConvert.DeserializeObject<LT_User_BO>(Intent.GetStringExtra("LT_User_BO"));
            _lat = Intent.GetStringExtra("lat");
            _lng = Intent.GetStringExtra("lng");

            FindViews();
            HandleEvents();
            CreateMapFragment();
        }

        public void OnMapReady(GoogleMap googleMap)
        {
            _myMap = googleMap;
            // Detaching before attaching keeps a single MarkerClick handler if the map becomes
            // ready again.
            _myMap.MarkerClick -= _myMap_MarkerClick;
            _myMap.MarkerClick += _myMap_MarkerClick;
            UpdateMapView();
        }

        private void _myMap_MarkerClick(object sender, GoogleMap.MarkerClickEventArgs e)
        {
            // Invariant culture writes a dot as the decimal separator, matching the invariant
            // parsing in UpdateMapView.
            _lat = e.Marker.Position.Latitude.ToString(CultureInfo.InvariantCulture);
            _lng = e.Marker.Position.Longitude.ToString(CultureInfo.InvariantCulture);
            tv_lat_lng.Text = e.Marker.Title + " : " + _lat + ", " + _lng;
        }

        private void Btn_ok_Click(object sender, EventArgs e)
        {
            // The intent only carries the result extras; SetResult with Result.Ok hands it back to
            // the activity that started this one. If no marker was tapped, the incoming
            // coordinates go back unchanged.
            Intent intent = new Intent(this, typeof(LT_Customer_Entry_Activity));
            intent.PutExtra("lat", _lat);
            intent.PutExtra("lng", _lng);
            SetResult(Result.Ok, intent);
            Finish();
        }

        #endregion

        #region Functions

        private void FindViews()
        {
            FindViewById<TextView>(Resource.Id.tool_title).Text = "CUSTOMER LOCATION";
            tv_lat_lng = FindViewById<TextView>(Resource.Id.tv_lat_lng);
            btn_ok = FindViewById<Button>(Resource.Id.btn_ok);
            tv_lat_lng.Text = _lat + ", " + _lng;
        }

        private void HandleEvents()
        {
            btn_ok.Click += Btn_ok_Click;
        }

        private void CreateMapFragment()
        {
            try
            {
                GoogleMapOptions mapOptions = new GoogleMapOptions()
                    .InvokeZoomControlsEnabled(true)
                    .InvokeCompassEnabled(true);

                // The fragment is built with zoom controls and compass enabled, then added into
                // the Resource.Id.map container at run time.
                mapFragment = MapFragment.NewInstance(mapOptions);
                mapFragment.GetMapAsync(this);

                var transaction = FragmentManager.BeginTransaction();
                transaction.Add(Resource.Id.map, mapFragment, "map");
                transaction.Commit();
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// The customer's marker carries the customer's name ("Customer" while the name is empty);
        /// the device's marker is added only when the GPS gives a fix.
        /// </summary>
        private async void UpdateMapView()
        {
            try
            {
                // Clearing first means a later call redraws rather than stacking markers.
                _myMap.Clear();
                // If either coordinate is empty or not a number, double.Parse throws and the catch
                // leaves the map without markers.
                LatLng _loc = new LatLng(double.Parse(_lat, CultureInfo.InvariantCulture), double.Parse(_lng, CultureInfo.InvariantCulture));
                _myMap.AddMarker(new MarkerOptions().SetPosition(_loc).SetTitle(_ubo._nm == null || _ubo._nm.Trim() == "" ? "Customer" : _ubo._nm.Trim()));
                // The camera centres on the customer at zoom level 15 before the GPS request. The
                // device marker is added afterwards without moving the view.
                CameraUpdate camera = CameraUpdateFactory.NewLatLngZoom(_loc, 15);
                _myMap.MoveCamera(camera);

                LT_Location_BO lbo = await new GoogleMap_Utility().Get_Latitude_Longitude();
                // A fix counts only when the longitude is neither "0" nor empty; the latitude is
                // not checked.
                if (lbo != null && lbo._longitude != "0" && lbo._longitude != "")
                {
                    LatLng _own = new LatLng(double.Parse(lbo._latitude, CultureInfo.InvariantCulture), double.Parse(lbo._longitude, CultureInfo.InvariantCulture));
                    _myMap.AddMarker(new MarkerOptions().SetPosition(_own).SetTitle("My Location"));
                }
            }
            catch (Exception ex)
            {
            }
        }

        #endregion
    }
}
