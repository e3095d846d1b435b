/*
 * Binds per-staff feedback records for a task to list rows showing name, designation, department,
 * location, mobile number, feedback and feedback date, plus the staff photo. An empty feedback
 * message turns the date line into a purple Pending status and hides the feedback line. Otherwise
 * the date line is blue and the feedback is shown. The constructor reads the signed-in user's info
 * once from the local database. Its _cc is combined with each row's staff id to build photo URLs.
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
    public class LT_Adapter_Listview_Task_Status : ArrayAdapter
    {
        //global values
        Context _context;
        List<LT_Task_Feedback_BO> _list;
        int resource;
        LayoutInflater inflater;
        int Option;
        public event EventHandler ItemButtonClick;
        /// <summary>
        /// Replaced in the constructor; its _cc is the only part read, when building photo URLs.
        /// </summary>
        LT_User_Access_BO _me = new LT_User_Access_BO();
        public LT_Adapter_Listview_Task_Status(Context _context, int resource, List<LT_Task_Feedback_BO> _list, int Option) : base(_context, resource, _list)
        {
            this._context = _context;
            this.resource = resource;
            this._list = _list;
            this.Option = Option;
            _me = new DataBase().LT_User_Own_Info_Select();
        }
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
            LT_Task_Feedback_BO s = _list[position];
            if (inflater == null)
            {
                inflater = (LayoutInflater)_context.GetSystemService(Context.LayoutInflaterService);
            }
            if (_view == null)
            {
                _view = inflater.Inflate(resource, parent, false);
            }
        
            _view.FindViewById<TextView>(Resource.Id.txt_staff_name).Text =  s._nm ;            
            _view.FindViewById<TextView>(Resource.Id.txt_staff_desig).Text = s._dgn;
            _view.FindViewById<TextView>(Resource.Id.txt_staff_dept).Text = s._dtn;
            _view.FindViewById<TextView>(Resource.Id.txt_staff_loc).Text =  s._ln;
            _view.FindViewById<TextView>(Resource.Id.txt_staff_mob).Text = s._mob;
            _view.FindViewById<TextView>(Resource.Id.txt_fm).Text = "Feedback : " + s._fm;
            _view.FindViewById<TextView>(Resource.Id.txt_fd).Text = "Feedback Date : " + s._fd;
            // Only an exactly empty string counts as pending; whitespace-only feedback is shown as
            // received.
            if (s._fm == "")
            {
                _view.FindViewById<TextView>(Resource.Id.txt_fm).Visibility = Android.Views.ViewStates.Gone;
                // Overwrites the feedback date text set above, so a pending row shows a status in
                // place of a date.
                _view.FindViewById<TextView>(Resource.Id.txt_fd).Text = "Feedback Status : " + "Pending";
                _view.FindViewById<TextView>(Resource.Id.txt_fd).SetTextColor(Android.Graphics.Color.ParseColor("#cc00ff"));
            }
            else
            {
                // Blue here replaces a purple that a recycled pending row may have left; the date
                // text was already rewritten above.
                _view.FindViewById<TextView>(Resource.Id.txt_fd).SetTextColor(Android.Graphics.Color.ParseColor("#0066ff"));
                _view.FindViewById<TextView>(Resource.Id.txt_fm).Visibility = Android.Views.ViewStates.Visible;
            }

            // Photo errors are swallowed so the row is still returned with its texts.
            try
            {
                string url = new MyCommon_BLL().Get_User_Image_URL_UserId(s._sid, _me._cc);
                new ImageHelper().Load_Image(url, _view.FindViewById<FFImageLoading.Views.ImageViewAsync>(Resource.Id.imgv_so));
            }
            catch (System.Exception ex)
            {
            }

            return _view;
        }
    }
}
