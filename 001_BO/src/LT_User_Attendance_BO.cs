/*
 * Attendance row for one day. The in and out values, date, day, duration and addresses are
 * nullable properties; the reference, user and distance fields start empty.
 */
namespace BO
{
    public class LT_User_Attendance_BO
    {
        //Record Properties
        public string _i { get; set; }
        public string _o { get; set; }
        public string _dt { get; set; }
        public string _dnm { get; set; }
        public string _dur { get; set; }
        public string _ia { get; set; }
        public string _oa { get; set; }
        public string _ref_in = "";
        public string _ref_out = "";

        //User Info
        public string _nm = "";
        public string _dg = "";
        public string _dp = "";
        public string _ln = "";
        public string _uid = "";
        /// <summary>
        /// Distances are text that starts empty, so they need parsing before any comparison.
        /// </summary>
        public string _in_distance = "";
        public string _out_distance = "";
        public string _in_rmk = "";
        public string _out_rmk = "";
    }

}
