/*
 * Task record with two nullable properties, then text fields that start empty, an _xml payload
 * string and a _ha flag that starts false.
 */
namespace BO
{
    public class LT_Task_BO
    {
        public string _tb { get; set; }
        public string _id { get; set; }

        public string _sid = "";
        public string _rfn = "";
        public string _td = "";
        public string _tm = "";
        public string _fm = "";
        public string _fd = "";
        public string _cc = "";
        public string _xml = "";
        public string _op = "";
        public bool _ha = false;
        public string _snm = "";
        public string _sdg = "";
        public string _sde = "";
        public string _slo = "";
    }

}
