/*
 * Records one error's user, screen, function, message and time, all as nullable text.
 */
namespace BO
{
    public class Error_BO
    {
        public string _uid { get; set; }
        public string _ui_name { get; set; }
        public string _fn_name { get; set; }
        public string _err { get; set; }
        public string _err_time { get; set; }
    }
}
