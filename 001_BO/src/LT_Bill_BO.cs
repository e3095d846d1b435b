namespace BO
{
    /// <summary>
    /// Bill header with filter fields; amounts and dates are strings, and the image stays null
    /// until set.
    /// </summary>
    public class LT_Bill_BO
    {
        public string _cc { get; set; }
        //Master Properties
        /// <summary>
        /// Ref no for bill
        /// </summary>
        public string _ref { get; set; }
        /// <summary>
        /// Bill date
        /// </summary>
        public string _bdt { get; set; }//Date
        /// <summary>
        /// Bill type code
        /// </summary>
        public string _btpc { get; set; }
        /// <summary>
        /// Bill type name
        /// </summary>
        public string _btpn { get; set; }
        /// <summary>
        /// Bill description
        /// </summary>
        public string _bdesc { get; set; }
        /// <summary>
        /// Bill amount
        /// </summary>
        public string _bamt { get; set; }

        /// <summary>
        /// The filter fields below repeat those in LT_Basic_BO without inheriting it.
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
        public byte[] _img_byte = null;
    }
} 
