/*
 * Gets a GPS fix through the shared CrossGeolocator.Current locator, adds speed, local time and
 * battery level, and, when the device is online, address parts that Get_Address_From_Location
 * reverse geocodes with the Android Geocoder, all into an LT_Location_BO. Each fetching method
 * restarts listening before asking for a position and stops it in finally, so calls that overlap
 * share one listening state. Get_Location_Object_For_WebService packs a list of these records into
 * one XML string for upload. GPS settings checks, a great-circle distance helper and plain classes
 * matching a directions-style JSON reply complete the file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Android.Locations;

using Plugin.Geolocator;
using Plugin.Geolocator.Abstractions;
using System.Threading;
using System.Runtime.Serialization.Json;
using Java.Util;
using System.Data;
using Android.Content;
using Android.OS;
using BO;
using Android.App;

namespace ERP
{
    /// <summary>
    /// This class and the ones after it use lower snake case names that match the keys of a
    /// directions-style JSON reply (geocoded_waypoints, routes, legs, steps), so a serializer that
    /// maps by property name can fill them without attributes; none of them holds logic.
    /// </summary>
    public class GeocodedWaypoint
    {
        public string geocoder_status { get; set; }
        public string place_id { get; set; }
        public List<string> types { get; set; }
    }
    public class Northeast
    {
        public double lat { get; set; }
        public double lng { get; set; }
    }

    public class Southwest
    {
        public double lat { get; set; }
        public double lng { get; set; }
    }

    public class Bounds
    {
        public Northeast northeast { get; set; }
        public Southwest southwest { get; set; }
    }

    /// <summary>
    /// Pairs a display text with an integer value; Duration below has the same shape, and
    /// Distance2/Duration2 repeat it for a single step rather than a whole leg.
    /// </summary>
    public class Distance
    {
        public string text { get; set; }
        public int value { get; set; }
    }

    public class Duration
    {
        public string text { get; set; }
        public int value { get; set; }
    }

    public class EndLocation
    {
        public double lat { get; set; }
        public double lng { get; set; }
    }

    public class StartLocation
    {
        public double lat { get; set; }
        public double lng { get; set; }
    }

    public class Distance2
    {
        public string text { get; set; }
        public int value { get; set; }
    }

    public class Duration2
    {
        public string text { get; set; }
        public int value { get; set; }
    }

    public class EndLocation2
    {
        public double lat { get; set; }
        public double lng { get; set; }
    }

    /// <summary>
    /// points holds the path as an encoded polyline string; it is kept as text and never decoded
    /// here.
    /// </summary>
    public class Polyline
    {
        public string points { get; set; }
    }

    public class StartLocation2
    {
        public double lat { get; set; }
        public double lng { get; set; }
    }

    public class Step
    {
        public Distance2 distance { get; set; }
        public Duration2 duration { get; set; }
        public EndLocation2 end_location { get; set; }
        public string html_instructions { get; set; }
        public Polyline polyline { get; set; }
        public StartLocation2 start_location { get; set; }
        public string travel_mode { get; set; }
        public string maneuver { get; set; }
    }

    /// <summary>
    /// One leg between two stops: its totals in distance and duration, its end points both as
    /// address text and as coordinates, and the ordered steps that make it up.
    /// </summary>
    public class Leg
    {
        public Distance distance { get; set; }
        public Duration duration { get; set; }
        public string end_address { get; set; }
        public EndLocation end_location { get; set; }
        public string start_address { get; set; }
        public StartLocation start_location { get; set; }
        public List<Step> steps { get; set; }
        public List<object> traffic_speed_entry { get; set; }
        public List<object> via_waypoint { get; set; }
    }

    public class OverviewPolyline
    {
        public string points { get; set; }
    }

    /// <summary>
    /// bounds is the box that frames the whole route; overview_polyline is the simplified path of
    /// all legs together.
    /// </summary>
    public class Route
    {
        public Bounds bounds { get; set; }
        public string copyrights { get; set; }
        public List<Leg> legs { get; set; }
        public OverviewPolyline overview_polyline { get; set; }
        public string summary { get; set; }
        public List<object> warnings { get; set; }
        public List<object> waypoint_order { get; set; }
    }

    /// <summary>
    /// Top of the reply; status is the text the service sends to say whether routes holds results.
    /// </summary>
    public class RootObject
    {
        public List<GeocodedWaypoint> geocoded_waypoints { get; set; }
        public List<Route> routes { get; set; }
        public string status { get; set; }
    }
    /// <summary>
    /// Holds no fields of its own; every method works on the process-wide CrossGeolocator.Current
    /// locator or the application context.
    /// </summary>
    public class GoogleMap_Utility
    {
        /// <summary>
        /// Returns only latitude and longitude, as strings in the current culture's number format;
        /// any failure is swallowed and the returned object keeps its unset coordinates.
        /// </summary>
        public async Task<LT_Location_BO> Get_Latitude_Longitude()
        {
            LT_Location_BO bo = new LT_Location_BO();
            try
            {
                var locator = CrossGeolocator.Current;

                // Accuracy in metres the plugin aims for; 200 accepts a coarse fix.
                locator.DesiredAccuracy = 200;


                // The start, stop, start sequence always ends with the locator listening in a
                // session begun by this call, whether or not one was running before: at least 2
                // seconds between updates, minimum distance 0, no heading, default listener
                // settings.
                if (!locator.IsListening)
                {
                    await locator.StartListeningAsync(TimeSpan.FromSeconds(2), 0, false, null);
                }

                if (locator.IsListening)
                {
                    await locator.StopListeningAsync();
                }

                if (!locator.IsListening)
                {
                    await locator.StartListeningAsync(TimeSpan.FromSeconds(2), 0, false, null);
                }

                var cancelSrc = new CancellationTokenSource(3000);//3sec cancellation

                // Waits up to 10 seconds; if no usable fix comes back in time, the catch below
                // ends the attempt and bo keeps its unset coordinates.
                Plugin.Geolocator.Abstractions.Position position = await locator.GetPositionAsync(TimeSpan.FromSeconds(10));

                bo._latitude = position.Latitude.ToString();
                bo._longitude = position.Longitude.ToString();

            }

            catch (Exception)
            {
            }
            // Listening was only needed for this fix, so it is stopped to spare the GPS.
            finally { await CrossGeolocator.Current.StopListeningAsync(); }

            return bo;
        }
        /// <summary>
        /// Builds a full record: coordinates, speed, local timestamp and battery level, then the
        /// address parts only when the device reports internet access; offline, the address fields
        /// stay unset, and after any failure the fields filled before it are still returned.
        /// </summary>
        public async Task<LT_Location_BO> Get_Current_Location()
        {
            LT_Location_BO bo = new LT_Location_BO();
            LT_Location_BO add = new LT_Location_BO();
            try
            {
                var locator = CrossGeolocator.Current;

                locator.DesiredAccuracy = 200;


                if (!locator.IsListening)
                {
                    await locator.StartListeningAsync(TimeSpan.FromSeconds(2), 0, false, null);
                }

                if (locator.IsListening)
                {
                    await locator.StopListeningAsync();
                }

                if (!locator.IsListening)
                {
                    await locator.StartListeningAsync(TimeSpan.FromSeconds(2), 0, false, null);
                }

                // The token cancels after 15 seconds, later than the 10-second timeout passed with
                // it, so in normal runs the timeout ends the wait first.
                CancellationTokenSource cancelSrc = new CancellationTokenSource(TimeSpan.FromSeconds(15));
                Plugin.Geolocator.Abstractions.Position position = await locator.GetPositionAsync(TimeSpan.FromSeconds(10),cancelSrc.Token);

                bo._latitude = position.Latitude.ToString();
                bo._longitude = position.Longitude.ToString();
                bo._speed = position.Speed.ToString();
                // hh with tt writes a 12-hour hour followed by the AM/PM designator; the time is
                // the device clock when the fix returned, not the fix's own timestamp.
                bo._loc_datetime = System.DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss tt");
                bo._battery_per = Get_Battery_Percentage().ToString();

                if (new MyCommon_BLL().isInternetAviable())
                {
                    // Geocoding uses the raw double coordinates, not the strings stored above, so
                    // culture formatting plays no part.
                    add = await Get_Address_From_Location(position.Latitude, position.Longitude);

                    bo._country = add._country;
                    bo._division = add._division;
                    bo._district = add._district;
                    bo._thana = add._thana;
                    bo._area = add._area;
                    bo._sub_area = add._sub_area;
                    bo._postal_code = add._postal_code;
                    bo._remark = add._remark;
                }
            }

            catch (Exception)
            {
            }
            // Listening was only needed for this fix, so it is stopped to spare the GPS.
            finally { await CrossGeolocator.Current.StopListeningAsync(); }

            return bo;
        }
        /// <summary>
        /// Same flow as Get_Current_Location with a 50-metre accuracy, a 1-second listening
        /// interval and a 20-second position timeout, and it also copies thoroughfare,
        /// sub-thoroughfare and premises; it shows the exception's message to the user through the
        /// given context instead of hiding it.
        /// </summary>
        public async Task<LT_Location_BO> Get_Current_Location_Test(Android.Content.Context _c)
        {
            LT_Location_BO bo = new LT_Location_BO();
            LT_Location_BO add = new LT_Location_BO();
            try
            {
                var locator = CrossGeolocator.Current;

                locator.DesiredAccuracy = 50.0;


                if (!locator.IsListening)
                {
                    await locator.StartListeningAsync(TimeSpan.FromMilliseconds(1000), 0, false, null);
                }

                if (locator.IsListening)
                {
                    await locator.StopListeningAsync();
                }

                if (!locator.IsListening)
                {
                    await locator.StartListeningAsync(TimeSpan.FromMilliseconds(1000), 0, false, null);
                }

                var cancelSrc = new CancellationTokenSource(2000);

                Plugin.Geolocator.Abstractions.Position position = await locator.GetPositionAsync(TimeSpan.FromMilliseconds(20000));

                bo._latitude = position.Latitude.ToString();
                bo._longitude = position.Longitude.ToString();
                bo._speed = position.Speed.ToString();
                bo._loc_datetime = System.DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss tt");
                bo._battery_per = Get_Battery_Percentage().ToString();

                if (new MyCommon_BLL().isInternetAviable())
                {
                    add = await Get_Address_From_Location(position.Latitude, position.Longitude);

                    bo._country = add._country;
                    bo._division = add._division;
                    bo._district = add._district;
                    bo._thana = add._thana;
                    bo._area = add._area;
                    bo._sub_area = add._sub_area;
                    bo._postal_code = add._postal_code;
                    bo._remark = add._remark;
                    bo._throughfare = add._throughfare;
                    bo._sub_thoroughfare = add._sub_thoroughfare;
                    bo._premises = add._premises;
                }
            }

            catch (Exception ex)
            {
                // After the message is shown, the method still returns bo with whatever was set
                // before the failure.
                new MyMessageForm().Information_Message(_c, ex.Message);
            }
            // Listening was only needed for this fix, so it is stopped to spare the GPS.
            finally { await CrossGeolocator.Current.StopListeningAsync(); }

            return bo;
        }
        /// <summary>
        /// Returns the battery level as a whole percentage; any failure yields 0.
        /// </summary>
        private int Get_Battery_Percentage()
        {
            int ret_value = 0;
            try
            {
                IntentFilter ifilter = new IntentFilter(Intent.ActionBatteryChanged);
                // Registering a null receiver for ACTION_BATTERY_CHANGED registers nothing and
                // returns the last sticky battery intent, which carries the level and scale
                // extras.
                Intent batteryStatus = Application.Context.RegisterReceiver(null, ifilter);
                int level = batteryStatus.GetIntExtra(BatteryManager.ExtraLevel, -1);
                int scale = batteryStatus.GetIntExtra(BatteryManager.ExtraScale, -1);

                // Example: level 45 on scale 50 gives 90.0, floored to 90; because of the floor,
                // 99.9 reports 99 and is never rounded up to 100.
                double batteryPct = level * 100.00 / scale;
                ret_value = new MyCommon_BLL().Convert_Integer_Value(Math.Floor(batteryPct).ToString());
            }
            catch (Exception)
            {
            }
            return ret_value;
        }
        /// <summary>
        /// Reverse geocodes a point into English address parts from up to 5 Geocoder candidates,
        /// merging them rather than relying on one; no candidates, or a failure, leaves every part
        /// and _remark empty.
        /// </summary>
        public async Task<LT_Location_BO> Get_Address_From_Location(double Latitude, double Longitude)
        {
            LT_Location_BO bo = new LT_Location_BO();
            try
            {
                Geocoder geocoder = new Geocoder(Android.App.Application.Context.ApplicationContext, Java.Util.Locale.English);

                var addresses = await geocoder.GetFromLocationAsync(Latitude, Longitude, 5);

                Address address = addresses.FirstOrDefault();

                string dominant_sub_admin = "";
                string country_nm = "";
                string division = "";
                string district = "";
                string thana = "";
                string area = "";
                string sub_area = "";

                try
                {
                    // get most feq Sub_Admin
                    try
                    {
                        // Collects each SubAdminArea longer than one character into a one-column
                        // table, then picks the value seen most often; on a tie the first distinct
                        // value wins, since only a strictly larger count replaces it. Example:
                        // candidates A, B, A give A with count 2.
                        DataTable dt = new DataTable();
                        dt.Columns.Add(new DataColumn("Sub_Admin"));
                        int dt_row_count = 0;
                        for (int i = 0; i < addresses.ToList().Count; i++)
                        {
                            Address ad = addresses.ToList()[i];
                            if (ad.SubAdminArea != null)
                            {
                                if (ad.SubAdminArea.ToString().Length > 1)
                                {
                                    // Rows.Add(1) creates the row with a placeholder in its only
                                    // column, which the next line overwrites with the real value.
                                    dt.Rows.Add(1);
                                    dt.Rows[dt_row_count]["Sub_Admin"] = ad.SubAdminArea;
                                    dt_row_count++;
                                }
                            }
                        }

                        // DataView.ToTable with distinct set to true keeps one row for each
                        // different SubAdminArea value.
                        DataTable dt_distinct = new DataView(dt).ToTable(true, "Sub_Admin");

                        int max_count = 0;
                        int count = 0;

                        for (int dis = 0; dis < dt_distinct.Rows.Count; dis++)
                        {
                            count = 0;
                            for (int main = 0; main < dt.Rows.Count; main++)
                            {
                                if (dt_distinct.Rows[dis][0].ToString() == dt.Rows[main][0].ToString())
                                    count++;
                            }
                            if (count > max_count)
                            {
                                dominant_sub_admin = dt_distinct.Rows[dis][0].ToString();
                                max_count = count;
                            }

                        }
                    }
                    catch (Exception)
                    {
                    }

                    // A candidate feeds the address parts only if its SubAdminArea matches the
                    // dominant one, is missing or too short, or no dominant value was found, so a
                    // result from a neighbouring district cannot mix in its own parts.
                    for (int i = 0; i < addresses.ToList().Count; i++)
                    {
                        Address ad = addresses.ToList()[i];
                        if (ad.SubAdminArea == null || ad.SubAdminArea.ToString().Length <= 1 || dominant_sub_admin == "" || dominant_sub_admin == ad.SubAdminArea.ToString())
                        {
                            if (ad.CountryName != null)
                            {
                                // Country, division and district keep the longest value seen that
                                // is over one character, so division texts X then XYZ leave XYZ;
                                // thana, area and sub_area below keep the first non-null value
                                // instead.
                                if (ad.CountryName.ToString().Length > country_nm.Length && ad.CountryName.ToString().Length > 1) { country_nm = ad.CountryName; }
                            }
                            if (ad.AdminArea != null)
                            {
                                if (ad.AdminArea.ToString().Length > division.Length && ad.AdminArea.ToString().Length > 1) { division = ad.AdminArea; }
                            }
                            if (ad.SubAdminArea != null)
                            {
                                if (ad.SubAdminArea.ToString().Length > district.Length && ad.SubAdminArea.ToString().Length > 1) { district = ad.SubAdminArea; }
                            }
                            if (ad.Locality != null)
                            {
                                if (thana == "")
                                    thana = ad.Locality;
                            }
                            if (ad.SubLocality != null)
                            {
                                if (area == "")
                                    area = ad.SubLocality;
                            }
                            if (ad.FeatureName != null)
                            {
                                if (sub_area == "")
                                    sub_area = ad.FeatureName;
                            }
                        }
                    }
                }
                catch (Exception) { }

                bo._country = country_nm;
                bo._division = division;
                bo._district = district;
                bo._thana = thana;
                bo._area = area;
                bo._sub_area = sub_area;
                // Joins the non-empty parts from finest to coarsest with ", ": sub_area F, empty
                // area, thana T and district D give "F, T, D"; an empty part adds neither text nor
                // separator.
                bo._remark = (sub_area == "" ? "" : sub_area) + (area == "" ? "" : ", " + area) + (thana == "" ? "" : ", " + thana) + (district == "" ? "" : ", " + district) + (division == "" ? "" : ", " + division) + (country_nm == "" ? "" : ", " + country_nm);

            }
            catch (Exception) { }
            return bo;
        }
        private string DisplayAddress(Android.Locations.Address address)
        {
            System.Text.StringBuilder result = new System.Text.StringBuilder();
            try
            {
                if (address != null)
                {
                    for (int i = 0; i <= address.MaxAddressLineIndex; i++)
                    {
                        result.AppendLine(address.GetAddressLine(i));
                    }
                }
            }
            catch (Exception) { }
            return result.ToString();
        }
        /// <summary>
        /// Packs a batch of location records into one XML string for upload: one table row per
        /// record, converted by Get_XmlString_From_DataTable and returned in _full_address of an
        /// otherwise empty record. An empty list still gives a table with all thirteen columns and
        /// no rows.
        /// </summary>
        public LT_Location_BO Get_Location_Object_For_WebService(List<LT_Location_BO> bo_upd_list)
        {
            DataTable dt = new DataTable();

            // Each short column name pairs with one LT_Location_BO field in the loop below; the
            // table and its names go whole to the XML conversion.
            dt.Columns.Add(new DataColumn("la"));
            dt.Columns.Add(new DataColumn("ln"));
            dt.Columns.Add(new DataColumn("cn"));
            dt.Columns.Add(new DataColumn("dv"));
            dt.Columns.Add(new DataColumn("ds"));
            dt.Columns.Add(new DataColumn("th"));
            dt.Columns.Add(new DataColumn("ar"));
            dt.Columns.Add(new DataColumn("sar"));
            dt.Columns.Add(new DataColumn("pc"));
            dt.Columns.Add(new DataColumn("bl"));
            dt.Columns.Add(new DataColumn("sp"));
            dt.Columns.Add(new DataColumn("ld"));
            dt.Columns.Add(new DataColumn("rm"));

            int dt_row_count = 0;
            foreach (LT_Location_BO bo in bo_upd_list)
            {
                // Rows.Add(1) fills the first column with a placeholder that the next assignment
                // overwrites; dt_row_count is the index of the row just added.
                dt.Rows.Add(1);
                dt.Rows[dt_row_count]["la"] = bo._latitude;
                dt.Rows[dt_row_count]["ln"] = bo._longitude;
                dt.Rows[dt_row_count]["cn"] = bo._country;
                dt.Rows[dt_row_count]["dv"] = bo._division;
                dt.Rows[dt_row_count]["ds"] = bo._district;
                dt.Rows[dt_row_count]["th"] = bo._thana;
                dt.Rows[dt_row_count]["ar"] = bo._area;
                dt.Rows[dt_row_count]["sar"] = bo._sub_area;
                dt.Rows[dt_row_count]["pc"] = bo._postal_code;
                dt.Rows[dt_row_count]["bl"] = bo._battery_per;
                dt.Rows[dt_row_count]["sp"] = bo._speed;
                dt.Rows[dt_row_count]["ld"] = bo._loc_datetime;
                dt.Rows[dt_row_count]["rm"] = bo._remark;

                dt_row_count++;
            }
            // The conversion receives a copy of the table, not dt itself.
            return new LT_Location_BO { _full_address = new MyCommon_BLL().Get_XmlString_From_DataTable(dt.Copy()) };
        }
        /// <summary>
        /// Returns true only when isGpsEnabled already reports GPS on; otherwise it opens the
        /// system location settings screen and returns false at once, without waiting for the user,
        /// so callers must check again later. Any failure also returns false.
        /// </summary>
        public bool Is_Location_Service_ON(Android.Content.Context _context)
        {
            try
            {
                if (!isGpsEnabled(_context))
                {
                    try
                    {
                        Intent intent = new Intent(Android.Provider.Settings.ActionLocationSourceSettings);
                        // Android requires NewTask when an activity is started from a context that
                        // is not an activity, such as the application context.
                        intent.SetFlags(ActivityFlags.NewTask);
                        _context.StartActivity(intent);
                        return false;
                    }
                    catch (Exception)
                    {
                        return false;
                    }
                }
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Decides from system settings whether GPS location is on; a missing setting or any error
        /// counts as off.
        /// </summary>
        public bool isGpsEnabled(Android.Content.Context context)
        {
            try
            {
                if (Android.OS.Build.VERSION.SdkInt < BuildVersionCodes.Kitkat)
                {
                    // Before KitKat the allowed providers are a comma-separated list, so GPS
                    // counts as on when that list names gps.
                    string provider = Android.Provider.Settings.Secure.GetString(context.ContentResolver, Android.Provider.Settings.Secure.LocationProvidersAllowed);
                    return !Android.Text.TextUtils.IsEmpty(provider) && provider.Contains("gps");
                }
                else
                {
                    int locationMode;
                    try
                    {
                        // From KitKat on, the single location mode setting is read; if it is
                        // missing, SettingNotFoundException is caught and the result is off.
                        locationMode = Android.Provider.Settings.Secure.GetInt(context.ContentResolver, Android.Provider.Settings.Secure.LocationMode);
                    }
                    catch (Android.Provider.Settings.SettingNotFoundException)
                    {
                        return false;
                    }

                    // Only a mode equal to 3 returns true; every other value, 0 included, returns
                    // false.
                    return (locationMode != 0 && locationMode == 3);
                }
            }
            catch (Exception)
            {
            }
            return false;
        }
        /// <summary>
        /// Great-circle distance by the spherical law of cosines, rounded to 2 decimals: unit K
        /// gives kilometres, N nautical miles and any other char statute miles. Identical points
        /// return 0 directly.
        /// </summary>
        public double distance(double lat1, double lon1, double lat2, double lon2, char unit)
        {
            double ret_dist = 0;
            try
            {
                if (lat1 == lat2 && lon1 == lon2)
                {
                    return 0;
                }
                else
                {
                    double theta = lon1 - lon2;

                    // Cosine of the central angle between the two points, from both latitudes and
                    // the longitude difference theta.
                    double dist = Math.Sin(deg2rad(lat1)) * Math.Sin(deg2rad(lat2)) + Math.Cos(deg2rad(lat1)) * Math.Cos(deg2rad(lat2)) * Math.Cos(deg2rad(theta));

                    // Floating rounding can push dist slightly above 1 for very close points; it is
                    // capped at 1 so Acos gives 0 there instead of NaN.
                    dist = Math.Acos(Math.Min(dist, 1));
                    dist = rad2deg(dist);
                    // One degree of arc is 60 nautical miles at 1.1515 statute miles each.
                    // Example: (0,0) to (0,1) is 1 degree, 69.09 miles, 111.19 for K and 60.0 for
                    // N after rounding.
                    dist = dist * 60 * 1.1515;
                    if (unit == 'K')
                    {
                        dist = dist * 1.609344;
                    }
                    else if (unit == 'N')
                    {
                        dist = dist * 0.8684;
                    }
                    ret_dist = Math.Round(dist, 2);
                }
            }
            catch (Exception)
            {
                // On any exception the method returns 0, the value set before the calculation.
                return ret_dist;
            }
            return ret_dist;
        }
        /// <summary>
        /// Converts degrees to radians because Math.Sin and Math.Cos take radians; rad2deg below is
        /// its inverse.
        /// </summary>
        private double deg2rad(double deg)
        {
            return (deg * Math.PI / 180.0);
        }
        private double rad2deg(double rad)
        {
            return (rad / Math.PI * 180.0);
        }
    }


}
