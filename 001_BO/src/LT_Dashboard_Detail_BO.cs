/*
 * One person row in a dashboard drill-down. It has short text fields that start empty and a flag,
 * _ha, that starts false.
 */
namespace BO
{
    public class LT_Dashboard_Detail_BO
    {
        public string _id = "";
        public string _nm = "";
        public string _dp = "";
        public string _dg = "";
        public string _lo = "";
        public string _mo = "";
        public string _ad = "";
        public string _tm = "";
        public bool _ha = false;
    }
} 
