/*
 * Carries one collection entry's text fields, followed by the filter fields used to list entries.
 * The amount is held as a string, so parsing and checking fall to the code that reads it. Every
 * property starts null.
 */
namespace BO
{
    public class LT_Collection_BO
    {
        public string _cc { get; set; }
        public string _ref { get; set; }
        public string _bdt { get; set; }
        public string _desc { get; set; }
        public string _amt { get; set; }

        public string _frd { get; set; }
        public string _tod { get; set; }
        public string _dept { get; set; }
        public string _loc { get; set; }
        public string _suid { get; set; }
        public string _uid { get; set; }
        public string _eby { get; set; }
        public string _op { get; set; }
    }
}
