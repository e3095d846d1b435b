/*
 * Binds each staff location record to a list row showing name, designation, department, location
 * name, address, battery level, speed and tracking time, and loads the staff member's photo. The
 * constructor reads the signed-in user's own info once from the local database. Its _cc value is
 * combined with each row's user id to build the photo URL. Rows are inflated once and reused, and
 * every text is rewritten on each bind.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Locations;
using Android.Views;
using Android.Widget;
using BO;
using Java.IO;
using Java.Lang;
using ObjectType = Java.Lang.Object;
namespace ERP
{
    public class LT_Adapter_Listview_CurrLoc : ArrayAdapter
    {
        //global values
        Context _context;
        List<LT_User_Location_Info_BO> _list;
        int resource;
        LayoutInflater inflater;
        int Option;
        /// <summary>
        /// Filled in the constructor; only _cc is read from it, when building photo URLs.
        /// </summary>
        LT_User_Access_BO _me = new LT_User_Access_BO();
        public LT_Adapter_Listview_CurrLoc(Context _context, int resource, List<LT_User_Location_Info_BO> _list, int Option) : base(_context, resource, _list)
        {
            this._context = _context;
            this.resource = resource;
            this._list = _list;
            this.Option = Option;
            _me = new DataBase().LT_User_Own_Info_Select();
        }
        /// <summary>
        /// Ids are row positions, not record keys.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }
        public override int Count
        {
            get { return _list.Count; }
        }
        public override View GetView(int position, View _view, ViewGroup parent)
        {
            LT_User_Location_Info_BO s = _list[position];
            if (inflater == null)
            {
                inflater = (LayoutInflater)_context.GetSystemService(Context.LayoutInflaterService);
            }
            if (_view == null)
            {
                // Only a missing row is inflated; a recycled one keeps its layout and has its
                // texts overwritten below.
                _view = inflater.Inflate(resource, parent, false);
            }
      
            _view.FindViewById<TextView>(Resource.Id.txt_staff_name).Text = s._full_name;            
            _view.FindViewById<TextView>(Resource.Id.txt_staff_desig).Text = s._desig_name;
            _view.FindViewById<TextView>(Resource.Id.txt_staff_dept).Text = s._dept_name;
            _view.FindViewById<TextView>(Resource.Id.txt_staff_loc).Text = s._loc_name;
            _view.FindViewById<TextView>(Resource.Id.txt_add).Text = "Address : " + s._add;
            // The battery value gets a trailing percent sign, so 57 is shown as "Battery Level :
            // 57%".
            _view.FindViewById<TextView>(Resource.Id.Loc_battery).Text = ("Battery Level : " + s._bat)+ "%";
            _view.FindViewById<TextView>(Resource.Id.Loc_speed).Text = "Speed : " + s._spd + " (Km)";
            _view.FindViewById<TextView>(Resource.Id.Loc_time_Tracking).Text = "Tracking Time : " + s._time;         

            // A failure while building the URL or starting the load is swallowed, and the row is
            // still returned with its texts set.
            try
            {
                FFImageLoading.Views.ImageViewAsync _img = _view.FindViewById<FFImageLoading.Views.ImageViewAsync>(Resource.Id.imgv_so);
                string url = new MyCommon_BLL().Get_User_Image_URL_UserId(s._user_id, _me._cc);
                new ImageHelper().Load_Image(url, _img);
            }
            catch (System.Exception ex)
            {
                
            }

            return _view;
        }        
    }
}
