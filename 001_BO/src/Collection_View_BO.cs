/*
 * Flat row of display strings for a collection listing. Every field starts empty, so an unset
 * column shows as blank rather than null.
 */
namespace BO
{
    public class Collection_View_BO
    {
        public string _ref = "";
        public string _dt = "";
        public string _dtt = "";
        public string _loc= "";
        public string _nm = "";
        public string _pnm= "";
        public string _amt= "";
        public string _rpt = "";
        public string _unm= "";
        public string _st = "";

    }
} 
