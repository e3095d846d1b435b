namespace BO
{
    /// <summary>
    /// Tour record; the date and location are plain text.
    /// </summary>
    public class LT_Tour_BO
    {
        //Master Properties
        public string _cc { get; set; }
        /// <summary>
        /// Ref no for Tour
        /// </summary>
        public string _ref { get; set; }
        /// <summary>
        /// date
        /// </summary>
        public string _tdt { get; set; }
        /// <summary>
        /// Location for tour
        /// </summary>
        public string _tloc { get; set; }
        /// <summary>
        /// description
        /// </summary>
        public string _desc { get; set; }

        /// <summary>
        /// These filter fields repeat those of LT_Basic_BO, and all of them start null.
        /// </summary>
        public string _fed { get; set; }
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
