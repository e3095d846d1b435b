namespace BO
{
    /// <summary>
    /// GPS-off period for a user; start, end and duration are all text.
    /// </summary>
    public class LT_GPS_Info_BO
    {
        //User Info
        public string _uid { get; set; }
        /// <summary>
        /// Off settings time
        /// </summary>
        public string _st { get; set; }
        /// <summary>
        /// On settings time
        /// </summary>
        public string _et { get; set; }
        /// <summary>
        /// Duration of GPS Off
        /// </summary>
        public string _dur { get; set; }
        /// <summary>
        /// _op starts null like the other properties.
        /// </summary>
        public string _op { get; set; }
    }

}
