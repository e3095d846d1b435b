/*
 * Full user record built on LT_User_Basic_BO's id, name and flag fields, adding contact,
 * organisation, status and password strings. _op is an int that starts at 0, and the image bytes
 * start null.
 */
namespace BO
{
    public class LT_User_BO: LT_User_Basic_BO
    {
        public string _eby { get; set; }
        public string _cc { get; set; }
        public string _pwd { get; set; }
        public string _fn { get; set; }
        public string _doj { get; set; }
        public string _em { get; set; }
        public string _mob { get; set; }
        public string _dept { get; set; }
        public string _loc { get; set; }
        public string _des { get; set; }
        public string _st { get; set; }
        public int _op { get; set; } = 0;
        public byte[] _img_byte = null;
    }
}
