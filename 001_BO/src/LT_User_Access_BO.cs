/*
 * Carries a user's sign-in and session state: app, admin and backend identities, credentials,
 * schedule strings, admin flags, device details, menu and permission flags, images, a token, a
 * message and two lists. The flags are text, so checks must compare strings. Among the properties,
 * only _op is numeric, and it starts at 0. The two lists are created with the object, so callers
 * can add to them or loop over them right away.
 */
using System.Collections.Generic;

namespace BO
{
    public class LT_User_Access_BO
    {
        /// <summary>
        /// == Admin User ID
        /// </summary>
        public string _admin_uid { get; set; }
        /// <summary>
        /// == Apps User ID
        /// </summary>
        public string _uid { get; set; }
        /// <summary>
        /// == Backend User ID
        /// </summary>
        public string _uid_Backend { get; set; }
        /// <summary>
        /// == App Users Full Name
        /// </summary>
        public string _name { get; set; }
        public string _cc { get; set; }
        /// <summary>
        /// == Company code used for the backend database.
        /// </summary>
        public string _cc_Backend { get; set; }
        public string _pwd { get; set; }
        public string _fn { get; set; }
        public string _st { get; set; }
        public string _et { get; set; }
        public string _int { get; set; }
        public string _empid { get; set; }
        public string _login_date { get; set; }
        public string _isadmin { get; set; }
        public string _is_sup_admin { get; set; }
        public string _attendance_found { get; set; }
        public string _is_need_trace { get; set; }
        /// <summary>
        /// Unlike LT_User_BO's string-based siblings, this option is an int with a default of 0.
        /// </summary>
        public int _op { get; set; } = 0;

        //Device info
        public string _os { get; set; }
        public string _model { get; set; }
        public string _manufacturer { get; set; }
        public string _device_id { get; set; }

        //Message
        public string _isvalid_user { get; set; }

        //Menu 
        public string _has_access_mm { get; set; }
        public string _has_vd_mm { get; set; }

        public string _som_date { get; set; }

        //new menu
        public string _coll_permission { get; set; }
        public string _invoice_permission { get; set; }
        public string _delivery_permission { get; set; }

        /// <summary>
        /// The user image is raw bytes, while the attendance, customer and meter images are held as
        /// strings.
        /// </summary>
        public byte[] _user_image { get; set; }
        public string _attendance_image { get; set; }

        public string _customer_image { get; set; }

        public string _meter_image {get;set;}

        /// <summary>
        /// _token starts as an empty string, while the other text members start null.
        /// </summary>
        public string _token = "";
        public string _message { get; set; }
        /// <summary>
        /// Both lists hold types from this namespace and start empty when the object is built.
        /// </summary>
        public List<Master_BO> _list_master = new List<Master_BO>();
        public List<OR_Product_BO> _list_product = new List<OR_Product_BO>();

    }
}
