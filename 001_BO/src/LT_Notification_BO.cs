/*
 * Notification record plus the user, XML and option fields used to request notifications. All are
 * nullable strings, including the _new flag.
 */
namespace BO
{
    public class LT_Notification_BO
    {
        //Record Properties
        public string _cc { get; set; }
        public string _dt { get; set; }
        public string _sub { get; set; }
        public string _mes { get; set; }
        public string _new { get; set; }

        //User Info
        public string _uid { get; set; }
        public string _xml { get; set; }
        public string _fr { get; set; }
        public string _op { get; set; }
    }
}
