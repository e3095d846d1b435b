/*
 * Binds user records to list rows showing id, full name, designation and location, with a serial
 * label counted from 1. The department text and the photo view are hidden on every row. The whole
 * bind sits inside a catch-all. An error while filling a row returns the view as far as it got, or
 * a null view if the error came before one was inflated.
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
    public class LT_Adapter_User : ArrayAdapter
    {
        //global values
        Context _context;
        List<LT_User_BO> _list;
        int resource;
        LayoutInflater inflater;
        int Option;
        LT_User_Access_BO _me = new LT_User_Access_BO();
        public LT_Adapter_User(Context _context, int resource, List<LT_User_BO> _list, int Option) : base(_context, resource, _list)
        {
            this._context = _context;
            this.resource = resource;
            this._list = _list;
            this.Option = Option;
            _me = new DataBase().LT_User_Own_Info_Select();
        }
        /// <summary>
        /// Ids are row positions.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }
        public override int Count
        {
            get { return _list.Count; }
        }
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            try
            {
                LT_User_BO s = _list[position];
                if (inflater == null)
                {
                    inflater = (LayoutInflater)_context.GetSystemService(Context.LayoutInflaterService);
                }
                if (convertView == null)
                {
                    // Only a missing row is inflated; a recycled one is reused and rewritten
                    // below.
                    convertView = inflater.Inflate(resource, parent, false);
                }

                convertView.FindViewById<TextView>(Resource.Id.txt_id).Text = s._id;
                convertView.FindViewById<TextView>(Resource.Id.txt_staff_name).Text = s._fn;
                convertView.FindViewById<TextView>(Resource.Id.txt_staff_desig).Text = s._dgn;

                // Department and photo are hidden on each bind, so recycled rows look the same as
                // fresh ones.
                convertView.FindViewById<TextView>(Resource.Id.txt_staff_dept).Visibility = Android.Views.ViewStates.Gone;
                convertView.FindViewById<TextView>(Resource.Id.txt_staff_loc).Text = s._ln;

                convertView.FindViewById<FFImageLoading.Views.ImageViewAsync>(Resource.Id.imgv_so).Visibility = Android.Views.ViewStates.Gone;
                // The serial is position plus one, so position 0 shows "SN-1" and position 9 shows
                // "SN-10".
                convertView.FindViewById<TextView>(Resource.Id.txt_sn).Text = "SN-" + (position+1) ;
            }
            catch (System.Exception ex)
            {
              
            }       
       
            return convertView;

        }

    }
}
