/*
 * Shows the latest positions of field users on a Google map, filtered by department, location and
 * user spinners. OnCreate reads the signed-in user from the local database and fills the spinners.
 * Location choices follow the selected department, and user choices follow both department and
 * location. It then creates a map fragment whose ready callback stores the map and raises
 * MapReady. The first MapReady draws the signed-in user's own marker. After that, the location
 * button applies the chosen map type and redraws markers for the current filter, using positions
 * from the web service and a photo per user as the icon. Tapping a marker opens a dialog with that
 * user's details. The class also holds helpers for driving directions with polyline decoding,
 * reverse geocoding and battery level.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Widget;
using BO;
using Plugin.Geolocator;
using System;
using System.Net;
using Android.Graphics;
using PopupMenu = Android.Widget.PopupMenu;
using Android.Locations;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using System.Collections.Generic;
using System.IO;
using Android.Provider;
using Android.Graphics.Drawables;
using System.Linq;
using Android;
using Android.Content.PM;
using System.Threading.Tasks;
using FFImageLoading;
using System.Reflection;
using Xamarin.Essentials;

namespace ERP
{
    /// <summary>
    /// Handling Orientation and ScreenSize changes keeps Android from recreating the activity on
    /// rotation. OnCreate therefore does not run again, and the map, spinner lists and flags keep
    /// their state.
    /// </summary>
    [Activity(Label = "", ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]
    public class LT_Current_Location_Activity : Activity, IOnMapReadyCallback
    {
        Button btn_get_location;

        /// <summary>
        /// Replaced in FindViews by the signed-in user's record from the local database. Its _uid
        /// and _cc go into every web-service filter and image URL request.
        /// </summary>
        BO.LT_User_Access_BO _me = new BO.LT_User_Access_BO();
        /// <summary>
        /// Holds the users returned by the last redraw. The marker click handler looks up tapped
        /// markers here by user id, so it must match the markers currently on the map.
        /// </summary>
        List<BO.LT_User_Location_Info_BO> _ulist = new List<BO.LT_User_Location_Info_BO>();
        MapFragment mapFragment;
        GoogleMap _myMap;
        /// <summary>
        /// Fixed coordinates set in OnCreate and read only by Get_Current_Location.
        /// </summary>
        LatLng _loc_galvevio;
        Spinner spinner_department, spinner_location, spinner_user;
        Spinner spinner_map_type;
        List<Master_BO> list_department;
        List<Master_BO> list_location;
        List<Master_BO> list_user;
        List<Master_BO> list_maptype;
        /// <summary>
        /// Stays true until Initial_View finishes, so the spinner handlers do not reload lists
        /// while the first load is in progress. If Initial_View throws before its last line, the
        /// flag stays true and both handlers return at once for the life of the activity.
        /// </summary>
        bool IsInitial = true;

        LinearLayout layout_top;
        /// <summary>
        /// Tracks whether layout_top is shown. Btn_full_screen_Click flips it.
        /// </summary>
        bool IsVisible = true;
        /// <summary>
        /// Makes the MapReady handler draw the user's own position only the first time the map is
        /// ready, even though GetMapAsync is called again after every redraw.
        /// </summary>
        bool Isloading = true;
        Button btn_full_screen;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            ActionBar.Hide();
            // Set before any map code runs, because Get_Current_Location reads it.
            _loc_galvevio = new LatLng(23.861079, 90.399000);
            SetContentView(Resource.Layout.LT_Current_Address);

            // The order matters. FindViews loads _me and list_maptype, and Initial_View and
            // CreateMapFragment both index list_maptype and the other lists.
            FindViews();
            HandleEvents();
            Initial_View();

            // CreateMapFragment must run before Map_Initialization, which subscribes to MapReady
            // and calls GetMapAsync on the fragment created here.
            CreateMapFragment();
            Map_Initialization();
        }



        private void FindViews()
        {
            try
            {
                // Any exception in this block is swallowed. Views after the failing line stay
                // null, and later handlers that use them fail inside their own catch blocks.
                _me = new DataBase().LT_User_Own_Info_Select();
                spinner_department = this.FindViewById<Spinner>(Resource.Id.spinner_department);
                spinner_location = this.FindViewById<Spinner>(Resource.Id.spinner_location);
                spinner_user = this.FindViewById<Spinner>(Resource.Id.spinner_user);
                spinner_map_type = FindViewById<Spinner>(Resource.Id.spinner_map_type);

                btn_get_location = this.FindViewById<Button>(Resource.Id.btn_get_location);
                btn_full_screen = this.FindViewById<Button>(Resource.Id.btn_full_screen);
                layout_top = this.FindViewById<LinearLayout>(Resource.Id.layout_top);
                // This fragment reference is replaced by the new instance created in
                // CreateMapFragment.
                mapFragment = FragmentManager.FindFragmentById<MapFragment>(Resource.Id.map);
                // The map-type list is loaded here because CreateMapFragment uses its first entry
                // as the initial map type.
                list_maptype = new MyCommon_BLL().LT_Get_MapType();

                btn_full_screen.SetBackgroundResource(Resource.Drawable.icon_full_screen_128);
                RelativeLayout relativelayout_mapkeydown = FindViewById<RelativeLayout>(Resource.Id.relativelayout_mapkeydown);
                relativelayout_mapkeydown.RequestFocus();
            }
            catch (Exception ex)
            {

            }

        }
        private void HandleEvents()
        {
            btn_full_screen.Click += Btn_full_screen_Click;
            btn_get_location.Click += btn_get_location_OnClick;
            this.spinner_department.ItemSelected += Spinner_Department_ItemSelected;
            this.spinner_location.ItemSelected += Spinner_Location_ItemSelected;

        }



        /// <summary>
        /// Toggles the top layout between Gone and Visible, with IsVisible recording the current
        /// state.
        /// </summary>
        private void Btn_full_screen_Click(object sender, EventArgs e)
        {
            if (IsVisible)
            {
                IsVisible = false;
                layout_top.Visibility = ViewStates.Gone;
            }
            else
            {
                IsVisible = true;
                layout_top.Visibility = ViewStates.Visible;
            }
        }

        /// <summary>
        /// Each list_* field must stay index-aligned with its spinner's items, because every
        /// handler reads list[spinner.SelectedItemPosition]._Code.
        /// </summary>
        private void Initial_View()
        {
            try
            {
                // The department spinner is filled by its own loader call, so this list must come
                // back in the same order for positions to match.
                list_department = new TempDatabase_Update().Get_Department_List_With_All();
                new LT_Load_Spinner().LT_Load_Department_With_All(this, spinner_department);

                // The location list depends on the first selected department, so it is built only
                // after the department spinner is filled.
                string _dep_code = list_department[this.spinner_department.SelectedItemPosition]._Code;
                list_location = new MyCommon_BLL().LT_Get_Location(_dep_code);
                list_location = new MyCommon_BLL().Master_Object_With_All(list_location);
                new LT_Load_Spinner().LT_Load_Location_With_All(this, spinner_location, list_location);

                // The first user list comes from the local officer table. Load_User later replaces
                // it with a server list for the chosen department and location.
                list_user = new TempDatabase_Update().Get_Officer_List_With_All();
                new LT_Load_Spinner().LT_Load_User(this, spinner_user, list_user);

                new LT_Load_Spinner().LT_Load_Common_Spinner(this, spinner_map_type, list_maptype);
                IsInitial = false;
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// A new department reloads the location choices and then the user choices. The user list
        /// is built from the newly selected location.
        /// </summary>
        private void Spinner_Department_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            try
            {
                if (IsInitial)
                    return;

                string _dep_code = list_department[this.spinner_department.SelectedItemPosition]._Code;
                list_location = new MyCommon_BLL().LT_Get_Location(_dep_code);
                list_location = new MyCommon_BLL().Master_Object_With_All(list_location);
                new LT_Load_Spinner().LT_Load_Location_With_All(this, spinner_location, list_location);
                Load_User();
            }
            catch { }
        }
        /// <summary>
        /// A new location reloads only the user choices.
        /// </summary>
        private void Spinner_Location_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            try
            {
                if (IsInitial)
                    return;

                Load_User();
            }
            catch { }
        }

        /// <summary>
        /// Fetches users for the selected department and location codes and adds the "all" entry
        /// through Master_Object_With_All. The user spinner is then rebound, so its old selection
        /// is lost.
        /// </summary>
        private void Load_User()
        {
            try
            {
                if (!IsInitial)
                {
                    string _dep_code = list_department[this.spinner_department.SelectedItemPosition]._Code;
                    string _loc_code = list_location[this.spinner_location.SelectedItemPosition]._Code;

                    list_user = new MyCommon_BLL().LT_Get_User(_dep_code, _loc_code);
                    list_user = new MyCommon_BLL().Master_Object_With_All(list_user);
                    new LT_Load_Spinner().LT_Load_User(this, spinner_user, list_user);
                }
            }
            catch { }
        }

        /// <summary>
        /// MapTypeUpdate runs first, so the chosen map type is already set when markers are
        /// redrawn. UpdateMapView is started without being awaited, so the handler returns before
        /// the markers arrive.
        /// </summary>
        private async void btn_get_location_OnClick(object sender, System.EventArgs eventArgs)
        {
            MapTypeUpdate();
            UpdateMapView();
        }


        private void MapTypeUpdate()
        {
            try
            {
                // If _myMap is still null because the map is not ready yet, this throws and is
                // swallowed. The map type then stays unchanged.
                _myMap.MapType = new MyCommon_BLL().Get_MapType(list_maptype[spinner_map_type.SelectedItemPosition]._Code);
                // Calling GetMapAsync again raises MapReady, which rebinds the marker click
                // handler. Isloading is already false, so no reload happens.
                mapFragment.GetMapAsync(this);
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Builds the map fragment in code with the first map type, zoom controls, compass and
        /// toolbar, and adds it to the map container. The ready callback is requested through
        /// GetMapAsync(this).
        /// </summary>
        private void CreateMapFragment()
        {
            try
            {
                // _myMap is always null during OnCreate, so a fragment is created on every
                // activity creation.
                if (_myMap == null)
                {
                    GoogleMapOptions mapOptions = new GoogleMapOptions()
                        .InvokeMapType(new MyCommon_BLL().Get_MapType(list_maptype[0]._Code))
                        .InvokeZoomControlsEnabled(true)
                        .InvokeCompassEnabled(true)
                        .InvokeMapToolbarEnabled(true);

                    mapFragment = MapFragment.NewInstance(mapOptions);
                    mapFragment.GetMapAsync(this);

                    var transaction = FragmentManager.BeginTransaction();
                    transaction.Add(Resource.Id.map, mapFragment, "map");
                    transaction.Commit();
                }
            }
            catch (Exception ex)
            {
            }
        }
        private void Map_Initialization()
        {
            try
            {
                // GetMapAsync is called from several places, so this handler can run many times.
                // Removing the marker handler before adding it keeps exactly one subscription,
                // which stops one tap from opening several dialogs.
                this.MapReady += (object sender, EventArgs args) =>
                {
                    _myMap.MarkerClick -= _myMap_MarkerClick;
                    _myMap.MarkerClick += _myMap_MarkerClick;
                    // Only the first ready event draws the own-position view. It is started
                    // without being awaited, and the flag is cleared right away.
                    if (Isloading)
                    {
                        UpdateMapView_For_Own();
                        Isloading = false;
                    }
                };
                mapFragment.GetMapAsync(this);
            }
            catch (Exception ex)
            {
                // Unlike the other methods here, a failure during setup is shown to the user,
                // prefixed with this method's name.
                new MyMessageForm().Information_Message(this, MethodBase.GetCurrentMethod().Name + "," + ex.Message);
            }
        }
        /// <summary>
        /// Clears the map, asks the web service for the latest positions that match the spinners,
        /// and adds one marker per returned user. The camera then moves to the last user's
        /// position.
        /// </summary>
        private async Task UpdateMapView()
        {
            try
            {
                if (_myMap != null)
                {
                    _myMap.Clear();
                    // Filter sent to the service. The department, location and user codes come
                    // from the selected spinner positions, and _op is fixed at 1.
                    BO.LT_User_BO _obj = new BO.LT_User_BO();
                    _obj._id = _me._uid.ToString();
                    _obj._dept = list_department[this.spinner_department.SelectedItemPosition]._Code;
                    _obj._loc = list_location[this.spinner_location.SelectedItemPosition]._Code;
                    _obj._eby = list_user[this.spinner_user.SelectedItemPosition]._Code;
                    _obj._cc = _me._cc;
                    _obj._op = 1;

                    // If the service returns null, the foreach throws. The outer catch then leaves
                    // the map already cleared and adds no markers.
                    _ulist = await new LT_WebService_Access().Get_Lt_User_Location_Info_Current(_obj);
                    // Camera fallback used only when the list is empty. Otherwise each loop pass
                    // overwrites it with that user's position.
                    LatLng _loc = new LatLng(23.861302, 90.398984);
                    // One MarkerOptions instance is reused. Its position, title and icon are set
                    // again before each AddMarker call, so every marker gets its own values.
                    MarkerOptions markerOptions = new MarkerOptions();
                    foreach (LT_User_Location_Info_BO _obj_loc in _ulist)
                    {
                        // InvariantCulture makes the parse expect '.' as the decimal separator on
                        // every device locale. A value that fails to parse throws to the outer
                        // catch, so any remaining users get no marker and the camera does not
                        // move.
                        _loc = new LatLng(double.Parse(_obj_loc._lat, System.Globalization.CultureInfo.InvariantCulture), double.Parse(_obj_loc._lng, System.Globalization.CultureInfo.InvariantCulture));
                        markerOptions.SetPosition(_loc);
                        // The title carries the user id, which _myMap_MarkerClick matches against
                        // _ulist.
                        markerOptions.SetTitle(_obj_loc._user_id);
                        String _image_url = new MyCommon_BLL().Get_User_Image_URL_UserId(_obj_loc._user_id, _me._cc);
                        Android.Graphics.Bitmap _img = null;
                        try
                        {
                            using (WebClient webClient = new WebClient())
                            {
                                // The image URL is checked first, so a missing photo falls back to
                                // the bundled icon without a download attempt.
                                if (new MyCommon_BLL().URLExists(_image_url))
                                {
                                    // An exception in the download or decode is swallowed by the
                                    // inner catch, and the marker is still added with the default
                                    // user_marker icon.
                                    byte[] _bytes = await webClient.DownloadDataTaskAsync(new Uri(_image_url));
                                    if (_bytes != null && _bytes.Length != 0)
                                    {
                                        _img = BitmapFactory.DecodeByteArray(_bytes, 0, _bytes.Length);
                                        markerOptions.SetIcon(BitmapDescriptorFactory.FromBitmap(_img));
                                    }
                                    else
                                        markerOptions.SetIcon(BitmapDescriptorFactory.FromResource(Resource.Drawable.user_marker));
                                }
                                else
                                {
                                    markerOptions.SetIcon(BitmapDescriptorFactory.FromResource(Resource.Drawable.user_marker));
                                }
                            }
                        }
                        catch
                        {
                            markerOptions.SetIcon(BitmapDescriptorFactory.FromResource(Resource.Drawable.user_marker));
                        }

                        // Markers are added one at a time after each image download, so they
                        // appear one by one.
                        _myMap.AddMarker(markerOptions);
                    }
                    // Zoom 15 fits several users. A single user gets a closer zoom of 18. For
                    // example, with three users the camera centres on the third one at zoom 15.
                    // With one user it centres on that user at 18. With none it uses the fallback
                    // point at 15.
                    int _zoom = 15;
                    if (_ulist.Count == 1)
                        _zoom = 18;
                    var camera = CameraUpdateFactory.NewLatLngZoom(_loc, _zoom);
                    // MoveCamera jumps straight to the target, and AnimateCamera then runs toward
                    // the same target.
                    _myMap.MoveCamera(camera);
                    _myMap.AnimateCamera(camera);
                    // Calling GetMapAsync here raises MapReady again, which only rebinds the
                    // marker click handler.
                    mapFragment.GetMapAsync(this);
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Same drawing steps as UpdateMapView, but the filter ignores the spinners and asks only
        /// for the signed-in user's own position.
        /// </summary>
        private async Task UpdateMapView_For_Own()
        {
            try
            {
                if (_myMap != null)
                {
                    _myMap.Clear();
                    BO.LT_User_BO _obj = new BO.LT_User_BO();
                    _obj._id = _me._uid.ToString();
                    // Fixed "0" codes are sent for department and location, and _eby is the user's
                    // own id instead of a spinner choice.
                    _obj._dept = "0";
                    _obj._loc = "0";
                    _obj._eby = _me._uid;
                    _obj._cc = _me._cc;
                    _obj._op = 1;

                    _ulist = await new LT_WebService_Access().Get_Lt_User_Location_Info_Current(_obj);
                    LatLng _loc = new LatLng(23.861302, 90.398984);
                    MarkerOptions markerOptions = new MarkerOptions();
                    foreach (LT_User_Location_Info_BO _obj_loc in _ulist)
                    {
                        _loc = new LatLng(double.Parse(_obj_loc._lat, System.Globalization.CultureInfo.InvariantCulture), double.Parse(_obj_loc._lng, System.Globalization.CultureInfo.InvariantCulture));
                        markerOptions.SetPosition(_loc);
                        markerOptions.SetTitle(_obj_loc._user_id);
                        String _image_url = new MyCommon_BLL().Get_User_Image_URL_UserId(_obj_loc._user_id, _me._cc);
                        Android.Graphics.Bitmap _img = null;
                        try
                        {
                            using (WebClient webClient = new WebClient())
                            {
                                // Unlike UpdateMapView, there is no existence check here. A failed
                                // download goes to the inner catch, and the marker is added with
                                // the default user_marker icon.
                                byte[] _bytes = await webClient.DownloadDataTaskAsync(new Uri(_image_url));
                                if (_bytes != null && _bytes.Length != 0)
                                {
                                    _img = BitmapFactory.DecodeByteArray(_bytes, 0, _bytes.Length);
                                    markerOptions.SetIcon(BitmapDescriptorFactory.FromBitmap(_img));
                                }
                                else
                                {
                                    markerOptions.SetIcon(BitmapDescriptorFactory.FromResource(Resource.Drawable.user_marker));
                                }
                            }
                        }
                        catch
                        {
                            markerOptions.SetIcon(BitmapDescriptorFactory.FromResource(Resource.Drawable.user_marker));
                        }
                        _myMap.AddMarker(markerOptions);
                    }
                    
                    int _zoom = 15;
                    if (_ulist.Count == 1)
                        _zoom = 18;
                    var camera = CameraUpdateFactory.NewLatLngZoom(_loc, _zoom);
                    _myMap.MoveCamera(camera);
                    _myMap.AnimateCamera(camera);
                    mapFragment. GetMapAsync(this);
                }
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// Opens a details dialog for each entry in _ulist whose user id equals the tapped marker's
        /// title. A duplicated id in the list would open one dialog per match.
        /// </summary>
        private async void _myMap_MarkerClick(object sender, GoogleMap.MarkerClickEventArgs e)
        {
            try
            {
                String _title = e.Marker.Title;
                foreach (LT_User_Location_Info_BO _obj in _ulist)
                {
                    if (_obj._user_id == _title)
                    {
                        AlertDialog.Builder dialogBuilder = new AlertDialog.Builder(this);
                        // Inflates the dialog view through the application context's inflater
                        // instead of the activity's own.
                        View dialogView = (Application.Context.GetSystemService(Context.LayoutInflaterService) as LayoutInflater).Inflate(Resource.Layout.Map_Marker_Title_Design, null);
                        dialogView.FindViewById<TextView>(Resource.Id.text_fullname).Text = _obj._full_name;
                        dialogView.FindViewById<TextView>(Resource.Id.text_designame).Text = _obj._desig_name;
                        dialogView.FindViewById<TextView>(Resource.Id.text_deptname).Text = _obj._dept_name;
                        dialogView.FindViewById<TextView>(Resource.Id.text_locname).Text = _obj._loc_name;
                        // The address, battery, speed and time fields get fixed English prefixes.
                        // Battery gets a "%" suffix and speed gets a "(Km)" suffix.
                        dialogView.FindViewById<TextView>(Resource.Id.text_address).Text = "Address : " + _obj._add;
                        dialogView.FindViewById<TextView>(Resource.Id.text_battery_level).Text = "Battery Level : " + _obj._bat + "%";
                        dialogView.FindViewById<TextView>(Resource.Id.text_speed).Text = "Speed : " + _obj._spd + " (Km)";
                        dialogView.FindViewById<TextView>(Resource.Id.text_update_time).Text = "Tracking Time : " + _obj._time;

                        String _image_url = new MyCommon_BLL().Get_User_Image_URL_UserId(_obj._user_id, _me._cc);

                        // The download runs off the UI thread. When no bitmap comes back, the
                        // dialog falls back to the bundled user image.
                        var bitmap = await Task.Run(() => ImageHelper.GetImageBitmapFromUrl(_image_url));
                        if (bitmap != null)
                        {
                            dialogView.FindViewById<ImageView>(Resource.Id.img_emp).SetImageBitmap(bitmap);
                        }
                        else
                        {
                            dialogView.FindViewById<ImageView>(Resource.Id.img_emp).SetImageResource(Resource.Drawable.user);
                        }
                        dialogBuilder.SetView(dialogView);
                        dialogBuilder.Create().Show();
                        
                    }
                }



            }
            catch (Exception ex)
            {

            }
        }


        /// <summary>
        /// Builds a Directions API JSON request URL. The origin and destination go in as given, and
        /// the mode is the enum name, for example "driving".
        /// </summary>
        private string Get_API_URL(string _source_add, string _dest_add, string _mode)
        {
            return string.Format("https://maps.googleapis.com/maps/api/directions/json?origin={0}&destination={1}&key={2}&mode={3}", _source_add, _dest_add,
                "YOUR_GOOGLE_MAPS_API_KEY", _mode);
        }

        private string Get_GoogleMap_API_Response_String(string _url)
        {
            return Get_HttpRequest_String(_url);
        }
        /// <summary>
        /// Requests a driving route between two fixed text addresses and returns the decoded points
        /// of the first route's overview polyline. Any failure, including the "Exception" text from
        /// Get_HttpRequest_String or a response with no routes, ends in the catch and returns an
        /// empty list.
        /// </summary>
        private List<LatLng> Get_List_of_LatLng()
        {
            List<LatLng> _list = new List<LatLng>();
            try
            {
                string source_add = "Sample Tower, Example Avenue, Sampletown";
                string dest_add = "Example Model School Sampletown";
                string _url = Get_API_URL(source_add, dest_add, MyEnum.GoogleMap_Direction_Mode.driving.ToString());
                string reponse_str = Get_GoogleMap_API_Response_String(_url);
                // The response is deserialized into RootObject and then used through dynamic, so
                // the routes and overview_polyline member names are resolved at run time.
                dynamic _dynamicResponse = Newtonsoft.Json.JsonConvert.DeserializeObject<RootObject>(reponse_str);
                string _Encoded_Points = _dynamicResponse.routes[0].overview_polyline.points;
                if (!string.IsNullOrEmpty(_Encoded_Points))
                {
                    return Decode_PolylinePoints(_Encoded_Points);
                }
                else
                {
                    return _list;
                }
            }
            catch (Exception ex)
            {
            }
            return _list;
        }
        /// <summary>
        /// Decodes an encoded polyline into points. Each coordinate is a signed delta, in 1E-5
        /// degree units, from the previous point. For example, 'A' (65) gives 2, an even number, so
        /// the delta is 2&gt;&gt;1 = 1. '@' (64) gives 1, an odd number, so the delta is
        /// ~(1&gt;&gt;1) = -1. The pair "A@" therefore moves the point by +0.00001 latitude and
        /// -0.00001 longitude.
        /// </summary>
        private List<LatLng> Decode_PolylinePoints(string encodedPoints)
        {
            List<LatLng> _list = new List<LatLng>();
            try
            {
                if (string.IsNullOrEmpty(encodedPoints))
                    return _list;
                char[] polylinechars = encodedPoints.ToCharArray();
                int index = 0;

                // Running totals. Each decoded delta is added to them, so every point depends on
                // all the points before it.
                int currentLat = 0;
                int currentLng = 0;
                int next5bits;
                while (index < polylinechars.Length)
                {
                    // calculate next latitude 
                    int sum = 0;
                    int shifter = 0;
                    do
                    {
                        // Each character minus 63 gives a 6-bit chunk. The low 5 bits are data,
                        // and the 32 bit means another chunk follows.
                        next5bits = polylinechars[index++] - 63;
                        // Chunks are stored least significant first. Each one is shifted 5 bits
                        // further left than the one before.
                        sum |= (next5bits & 31) << shifter;
                        shifter += 5;
                    } while (next5bits >= 32 && index < polylinechars.Length);

                    // If the latitude used up the last character, there is no longitude to pair
                    // with it, so the loop ends without adding that point.
                    if (index >= polylinechars.Length)
                    {
                        break;
                    }
                    // The low bit marks the sign. Odd sums are negative values stored as the one's
                    // complement of the shifted value.
                    currentLat += (sum & 1) == 1 ? ~(sum >> 1) : (sum >> 1);
                    sum = 0;
                    shifter = 0;
                    do
                    {
                        next5bits = polylinechars[index++] - 63;
                        sum |= (next5bits & 31) << shifter;
                        shifter += 5;
                    } while (next5bits >= 32 && index < polylinechars.Length);
                    // The loop stops only if the string ended in the middle of a longitude chunk.
                    // A longitude that ends exactly at the last character still produces a point.
                    if (index >= polylinechars.Length && next5bits >= 32)
                    {
                        break;
                    }
                    // calculate next longitude
                    currentLng += (sum & 1) == 1 ? ~(sum >> 1) : (sum >> 1);
                    // Dividing by 1E5 turns the integer totals back into degrees, so a total of 1
                    // becomes 0.00001.
                    LatLng _latlnt = new LatLng(Convert.ToDouble(currentLat) / 1E5, Convert.ToDouble(currentLng) / 1E5);
                    _list.Add(_latlnt);
                }

                return _list;
            }
            catch (System.Exception ex)
            {
            }
            return _list;
        }

        /// <summary>
        /// Downloads the URL synchronously and returns the body. On any error it returns the
        /// literal text "Exception" instead of throwing, so callers must treat that text as a
        /// failure.
        /// </summary>
        private static string Get_HttpRequest_String(string strURL)
        {
            WebClient request = new WebClient();
            try
            {
                return request.DownloadString(strURL);
            }
            catch { return "Exception"; }
            finally
            {
                // The client is disposed in finally, so it is released on both the success and the
                // error path.
                request.Dispose();
                request = null;
            }

        }


        /**Location**/
        private async Task Get_Current_Location()
        {
            // Creates and adds another map fragment using the selected map type, then waits up to
            // 10 seconds for a device position. Latitude and longitude are then replaced with the
            // _loc_galvevio values, so the reverse geocoding below always runs on that fixed
            // point.
            try
            {
                GoogleMapOptions mapOptions = new GoogleMapOptions()
                        .InvokeMapType(new MyCommon_BLL().Get_MapType(list_maptype[spinner_map_type.SelectedItemPosition]._Code))
                        .InvokeZoomControlsEnabled(true)
                        .InvokeCompassEnabled(true)
                        .InvokeMapToolbarEnabled(true);


                mapFragment = MapFragment.NewInstance(mapOptions);
                mapFragment.GetMapAsync(this);

                var transaction = FragmentManager.BeginTransaction();
                transaction.Add(Resource.Id.map, mapFragment, "map");
                transaction.Commit();


                var locator = CrossGeolocator.Current;
                locator.DesiredAccuracy = 1;

                // If no fix arrives within the timeout or location access fails, the exception
                // goes to the catch and the geocoding step is skipped.
                var position = await locator.GetPositionAsync(TimeSpan.FromMilliseconds(10000));

                position.Latitude = new MyCommon_BLL().Convert_Double_Value(_loc_galvevio.Latitude.ToString());
                position.Longitude = new MyCommon_BLL().Convert_Double_Value(_loc_galvevio.Longitude.ToString());

                // The returned address object is not kept here.
                await Get_Address_From_Location(position.Latitude, position.Longitude);
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// Reverse geocodes up to five results and merges them into one address object. If the
        /// lookup fails or returns null, the catch returns the empty object created above.
        /// </summary>
        private async Task<BO.LT_Location_BO> Get_Address_From_Location(double Latitude, double Longitude)
        {
            BO.LT_Location_BO _obj = new BO.LT_Location_BO();
            try
            {
                var geocoder = new Geocoder(this);
                IList<Android.Locations.Address> addressList = await geocoder.GetFromLocationAsync(Latitude, Longitude, 5);
                Android.Locations.Address address = addressList.FirstOrDefault();

                String _country_name = "", _admin_name = "", _sub_admin_name = "",
                    _locality = "", _sublocality = "",
                    _feature_name = "", _postal_code = "";
                // The loop goes through every result. For country, admin area and sub-admin area,
                // it keeps the longest non-null value seen.
                for (int i = 0; i < addressList.ToList().Count; i++)
                {
                    if (addressList.ToList()[i].CountryName != null && addressList.ToList()[i].CountryName.ToString().Length > _country_name.Length)
                    {
                        _country_name = addressList.ToList()[i].CountryName;
                    }
                    if (addressList.ToList()[i].AdminArea != null && addressList.ToList()[i].AdminArea.ToString().Length > _admin_name.Length)
                    {
                        _admin_name = addressList.ToList()[i].AdminArea;
                    }
                    if (addressList.ToList()[i].SubAdminArea != null && addressList.ToList()[i].SubAdminArea.ToString().Length > _sub_admin_name.Length)
                    {
                        _sub_admin_name = addressList.ToList()[i].SubAdminArea;
                    }
                    // Locality and sub-locality are appended with a leading space whenever a
                    // result's value is longer than the text gathered so far. The stored values
                    // can therefore start with a space and hold more than one name.
                    if (addressList.ToList()[i].Locality != null && addressList.ToList()[i].Locality.ToString().Length > _locality.Length)
                    {
                        _locality = _locality + " " + addressList.ToList()[i].Locality;
                    }
                    if (addressList.ToList()[i].SubLocality != null && addressList.ToList()[i].SubLocality.ToString().Length > _sublocality.Length)
                    {
                        _sublocality = _sublocality + " " + addressList.ToList()[i].SubLocality;
                    }
                    if (addressList.ToList()[i].CountryName != null && addressList.ToList()[i].CountryName.ToString().Length > _feature_name.Length)
                    {
                        _feature_name = _feature_name + " " + addressList.ToList()[i].FeatureName;
                    }
                    if (addressList.ToList()[i].PostalCode != null && addressList.ToList()[i].CountryName.ToString().Length > _postal_code.Length)
                    {
                        _postal_code = addressList.ToList()[i].PostalCode;
                    }
                }
                // The merged names go into the address object's country, division, district,
                // thana, area and postal code fields.
                _obj._country = _country_name;
                _obj._division = _admin_name;
                _obj._district = _sub_admin_name;
                _obj._thana = _locality;
                _obj._area = _sublocality;
                _obj._postal_code = _postal_code;
            }
            catch (Exception ex)
            {
            }
            return _obj;
        }
       
        /// <summary>
        /// Reads the sticky battery-changed broadcast and returns the level as a whole percentage.
        /// For example, level 45 with scale 100 gives floor(4500 / 100.0) = 45. Any failure returns
        /// 0.
        /// </summary>
        private int Get_Battery_Percentage()
        {
            int _per = 0;
            try
            {
                var filter = new IntentFilter(Intent.ActionBatteryChanged);
                // Registering with a null receiver only returns the last sticky battery intent,
                // without subscribing to future updates.
                var battery = RegisterReceiver(null, filter);

                int level = battery.GetIntExtra(BatteryManager.ExtraLevel, -1);
                int scale = battery.GetIntExtra(BatteryManager.ExtraScale, -1);
                _per = new MyCommon_BLL().Convert_Integer_Value(Java.Lang.Math.Floor(level * 100 / (double)scale).ToString());
            }
            catch (Exception ex)
            {
            }
            return _per;
        }

        /// <summary>
        /// Raised from OnMapReady every time a GetMapAsync request completes. Map_Initialization
        /// subscribes the handler that binds marker clicks and draws the first view.
        /// </summary>
        public event EventHandler MapReady;
        public void OnMapReady(GoogleMap googleMap)
        {

            // The map is stored before MapReady is raised, because the handlers read _myMap
            // directly.
            this._myMap = googleMap;

            // The delegate is copied to a local first, so the null check and the call both use the
            // same subscriber list.
            var handler = this.MapReady;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }
    }
}
