/*
 * Base set of filter strings shared by the dashboard summaries: a range, department, location,
 * users and three option slots. Every property is a string and is null until set.
 */
namespace BO
{
    public class LT_Basic_BO
    {
        public string _cc { get; set; }
        public string _frd { get; set; }
        public string _tod { get; set; }
        public string _dept { get; set; }
        public string _loc { get; set; }
        public string _suid { get; set; }
        public string _uid { get; set; }
        public string _eby { get; set; }
        public string _op { get; set; }
        public string _op1 { get; set; }
        public string _op2 { get; set; }
    }
} 
