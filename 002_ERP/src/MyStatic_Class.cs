/*
 * Holds process-wide settings and cached data as static fields: service endpoints, date formats,
 * ad identifiers, and lists of users, products and access rights, plus the sales order being
 * built. All initialisers run once, when the class is first touched. Any caller can replace or
 * mutate every non-readonly field, and nothing locks them.
 */
using Android.Locations;
using BO;
using System.Collections.Generic;

namespace ERP
{
    public static class MyStatic_Class
    {                      
        /// <summary>
        /// Reads ERP_SERVICE_URL once, at class load; only when it is unset (null) does the
        /// built-in endpoint apply, so changing the variable later has no effect.
        /// </summary>
        public static string _WebService_URL = System.Environment.GetEnvironmentVariable("ERP_SERVICE_URL") ?? "https://ws.tracker.example/LORVARA.svc/";
        public static string _UserImage_URL = "http://files.tracker.example/app/user_image/";
        public static string _UserImage_FTP = "ftp://203.0.113.10/";
        public static string _base_image_url = "http://files.tracker.example/app/";
        public static bool _IsTrail = true;
        public static string _Trail_String = "";
        public static List<LT_User_Basic_BO> _lt_user_basic_all = new List<LT_User_Basic_BO>();
        public static Sales_BO _sales_order = new Sales_BO();
        public static List<OR_Product_BO> _list_product_active_pbo = new List<OR_Product_BO>();
        public static List<OR_Product_BO> _list_product_pbo = new List<OR_Product_BO>();
        public static string Default_Xml_String = "<root />";
        public static string _Device_Mobile_Number = "";
        public static string _Report_Name = "PG_Report";
        public static int _User_Group_Code = 2;
        public static string _Initial_Message = "";
        public static string _Date_Format = "yyyy-MM-dd";
        /// <summary>
        /// hh is the 12-hour clock with tt for AM/PM, so 14:05:09 formats as 02:05:09 PM.
        /// </summary>
        public static string _DateTime_Format = "yyyy-MM-dd hh:mm:ss tt";
        
        public static string _Apps_Link = "https://play.google.com/store/apps/details?id=com.example.tracker";
        /// <summary>
        /// Only this field and the next two are readonly.
        /// </summary>
        public static readonly string _notification_channel_id = "tracker_channel";
        public static readonly int _notfication_id = 100;
        public static readonly int _list_view_row = 100;
        public static string _Ad_AppID = "YOUR_ADMOB_APP_ID";
        public static string _Ad_InterstitialID = "";

        public static string _Ad_BannerID = "YOUR_ADMOB_BANNER_ID";

        public static List<User_Access_BO> _User_Access_List = new List<User_Access_BO>();
        public static List<Master_BO> _User_Group_List = new List<Master_BO>();
        public static List<Master_BO> _Module_List = new List<Master_BO>();
        public static List<Master_BO> _Profile_List = new List<Master_BO>();
        public static List<User_Access_BO> _Menu_List = new List<User_Access_BO>();
        /// <summary>
        /// Stays null until some caller stores a token.
        /// </summary>
        public static string _firebaseToken = null;
    }
}
