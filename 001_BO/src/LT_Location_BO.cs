/*
 * Holds one location fix: coordinates, a breakdown of the address, battery and speed readings, a
 * timestamp, a mode and an optional image. Everything except the procedure option is text, so
 * battery and speed need parsing before use.
 */
namespace BO
{
    public class LT_Location_BO
    {
        public string _user_id { get; set; }
        public string _latitude { get; set; }
        public string _longitude { get; set; }
        public string _country { get; set; }
        public string _division { get; set; }
        public string _district { get; set; }
        public string _thana { get; set; }
        public string _area { get; set; }
        public string _sub_area { get; set; }
        public string _postal_code { get; set; }
        public string _premises { get; set; }
        public string _throughfare { get; set; }
        public string _sub_thoroughfare { get; set; }
        public string _remark { get; set; }
        public string _full_address { get; set; }
        public string _battery_per { get; set; }
        public string _speed { get; set; }
        public string _loc_datetime { get; set; }
        /// <summary>
        /// _Proc_Option is an int, so it reads as 0 when not set, unlike the strings, which start
        /// null.
        /// </summary>
        public int _Proc_Option { get; set; }
        public string _data_mode { get; set; }
        /// <summary>
        /// The image starts null, and stays null when no picture comes with the fix.
        /// </summary>
        public byte[] _img_byte = null;
    }
}
