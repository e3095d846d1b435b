namespace BO
{
    /// <summary>
    /// Extends the customer record, so a visit carries every customer field as well.
    /// </summary>
    public class LT_Visit_BO : LT_Customer_BO
    {
        //Master Properties
        public string _vdt { get; set; }
        public string _desc { get; set; }
        public string _fed { get; set; }
        public string _add { get; set; }

        /// <summary>
        /// Follow up action
        /// </summary>
        public string _fol { get; set; }

        /// <summary>
        /// Follow up action date
        /// </summary>
        public string _fdt { get; set; }

        public string _frd { get; set; }
        public string _tod { get; set; }
        public string _dept { get; set; }
        public string _loc { get; set; }
        public string _suid { get; set; }

        //Close visit time
        public string _endt { get; set; }

        /// <summary>
        /// _amt starts as "0" and _vtc as "1", while _vtn starts empty.
        /// </summary>
        public string _amt = "0";
        public string _vtc = "1";
        public string _vtn = "";

        //End visit time
        public string _vlat{ get; set; }
        public string _vlng { get; set; }
    }
} 
