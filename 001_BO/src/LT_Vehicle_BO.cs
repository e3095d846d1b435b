/*
 * Vehicle trip entry: a master reference with two more reference strings, a date, start and end
 * times and a distance, then list filters, a detail type, an image and person text fields. The
 * properties are nullable strings. The four person fields start empty and the image starts null.
 */
using System;

namespace BO
{
    public class LT_Vehicle_BO
    {
        public string _cc { get; set; }
        //Master Properties
        /// <summary>
        /// Mater Ref No
        /// </summary>
        public string _ref { get; set; }
        public string _ref_s { get; set; }
        public string _ref_e { get; set; }
        public string _bdt { get; set; }//Date
        public string _bst { get; set; }//Start Time
        public string _bend { get; set; }//End Time
        /// <summary>
        /// The distance is text, so any sum or comparison needs parsing first.
        /// </summary>
        public string _dist { get; set; }//Approximate distance

        public string _frd { get; set; }
        public string _tod { get; set; }
        public string _dept { get; set; }
        public string _loc { get; set; }
        public string _suid { get; set; }
        public string _uid { get; set; }
        public string _eby { get; set; }
        public string _op { get; set; }

        //Detail properties
        public string _type { get; set; }//Task Type
        public byte[] _img_byte = null;

        public string _nm = "";
        public string _dg = "";
        public string _dp = "";
        public string _ln = "";
    }
}
