/*
 * Theme settings for a company: three colours, an app name, a date and image bytes, plus user and
 * option fields that start at "0".
 */
namespace BO
{
    public class Theme_BO
    {
        public string _c_code { get; set; }
        public string _user_id = "0";
        public string _option = "0";

        public string _top_color { get; set; }
        public string _bottom_color { get; set; }
        public string _menu_color { get; set; }
        public string _app_name { get; set; }
        public string _date { get; set; }
        public byte[] _img_byte { get; set; }
    }
}
