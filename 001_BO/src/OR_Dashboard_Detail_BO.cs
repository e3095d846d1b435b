/*
 * Per-person row for the order dashboard. The sales, target, collection and percentage values are
 * text that starts empty, and _ha starts false.
 */
namespace BO
{
    public class OR_Dashboard_Detail_BO
    {
        public string _id = "";
        public string _nm = "";
        public string _dg = "";
        public string _loc = "";
        public string _mob = "";
        public string _sal = "";
        public string _tar = "";
        public string _col = "";
        public string _per = "";
        public bool _ha = false;

    }
} 
