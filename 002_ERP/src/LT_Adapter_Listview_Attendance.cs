/*
 * Binds each attendance record to a list row showing date, designation, in and out punch times,
 * duration, addresses and home distances, plus photo thumbnails when the signed-in user's access
 * record allows them. The constructor reads that access record once from the local database, and
 * GetView uses it for every row. Tapping an in or out photo area runs an async handler. The
 * handler reads the row position back from the view's Tag, downloads the full image for that punch
 * reference and shows it in a dialog with a close button. GetView must set the Tag and subscribe
 * the handlers before a tap can be handled.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Locations;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using BO;
using Java.IO;
using Java.Lang;
using ObjectType = Java.Lang.Object;
namespace ERP
{
    public class LT_Adapter_Listview_Attendance : ArrayAdapter
    {
        //global values
        Context _context;
        /// <summary>
        /// Backing list, also handed to the base ArrayAdapter; Count and GetView index into it, and
        /// the click handlers look records up in it by the position stored in each layout's Tag.
        /// </summary>
        List<LT_User_Attendance_BO> _list;
        int resource;
        LayoutInflater inflater;
        int Option;
        /// <summary>
        /// Replaced in the constructor by the user's own info from the local database; its image
        /// flag decides whether the photo areas are wired up.
        /// </summary>
        LT_User_Access_BO _me = new LT_User_Access_BO();
        public LT_Adapter_Listview_Attendance(Context _context, int resource, List<LT_User_Attendance_BO> _list, int Option) : base(_context, resource, _list)
        {
            this._context = _context;
            this.resource = resource;
            this._list = _list;
            this.Option = Option;
            _me = new DataBase().LT_User_Own_Info_Select();
        }
        /// <summary>
        /// Returns the position itself, so an id names wherever a row currently sits, not a record.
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
            LT_User_Attendance_BO s = _list[position];
            // The inflater is fetched on first use and kept for later rows.
            if (inflater == null)
            {
                inflater = (LayoutInflater)_context.GetSystemService(Context.LayoutInflaterService);
            }
            // A recycled row view is reused as is, which is why every text below is written on
            // each call and a punch half is overwritten when its reference is missing.
            if (_view == null)
            {
                _view = inflater.Inflate(resource, parent, false);
            }
            _view.FindViewById<TextView>(Resource.Id.txt_title).Text = "Date : " + s._dt;
            _view.FindViewById<TextView>(Resource.Id.txt_desig).Text = s._dnm;
            _view.FindViewById<TextView>(Resource.Id.txt_punch_1).Text = "IN : " + s._i;
            _view.FindViewById<TextView>(Resource.Id.txt_punch_2).Text = "OUT : " + s._o;
            _view.FindViewById<TextView>(Resource.Id.txt_duration).Text = "Duration : " + s._dur;
            _view.FindViewById<TextView>(Resource.Id.txt_in_address).Text = "In Address : " + s._ia;
            _view.FindViewById<TextView>(Resource.Id.txt_out_address).Text = "Out Address : " + s._oa;
            _view.FindViewById<TextView>(Resource.Id.txt_in_distance).Text = "Home Distance : " + s._in_distance + " KM";
            _view.FindViewById<TextView>(Resource.Id.txt_out_distance).Text = "Home Distance : " + s._out_distance + " KM";
            // for if only In or out
            if (s._ref_in == "")
            {
                // An empty in reference replaces the IN text set above with a notice and blanks
                // the in address and distance, so a record with only an out punch shows only its
                // out half.
                _view.FindViewById<TextView>(Resource.Id.txt_punch_1).Text = ("No In Attendance Found.");       
                _view.FindViewById<TextView>(Resource.Id.txt_in_address).Text = "";
                _view.FindViewById<TextView>(Resource.Id.txt_in_distance).Text = "";
            }
            if (s._ref_out == "")
            {
                // Same rule for the out half when the out reference is empty.
                _view.FindViewById<TextView>(Resource.Id.txt_punch_2).Text = ("No Out Attendance Found.");                
                _view.FindViewById<TextView>(Resource.Id.txt_out_address).Text = "";
                _view.FindViewById<TextView>(Resource.Id.txt_out_distance).Text = "";
            }

            // When the access flag is "0" both image views are hidden and no click handlers are
            // attached, so photos cannot be opened from this row.
            if (_me._attendance_image == "0")
            {
                _view.FindViewById<FFImageLoading.Views.ImageViewAsync>(Resource.Id.image_in).Visibility = Android.Views.ViewStates.Gone;
                _view.FindViewById<FFImageLoading.Views.ImageViewAsync>(Resource.Id.image_out).Visibility = Android.Views.ViewStates.Gone;
            }
            else
            {
                try
                {
                    // The row position goes into the Tag so the click handler can find this record
                    // in _list.
                    _view.FindViewById<Android.Widget.LinearLayout>(Resource.Id.id_in_layout_select).Tag = position;
                    // Removing before adding keeps one subscription per layout; a recycled view
                    // passes through here again, and without the removal one tap would run the
                    // handler once per earlier binding and open several dialogs.
                    _view.FindViewById<Android.Widget.LinearLayout>(Resource.Id.id_in_layout_select).Click -= Layout_IN_Clicked;
                    _view.FindViewById<Android.Widget.LinearLayout>(Resource.Id.id_in_layout_select).Click += Layout_IN_Clicked;
                    _view.FindViewById<Android.Widget.LinearLayout>(Resource.Id.id_out_layout_select).Tag = position;
                    _view.FindViewById<Android.Widget.LinearLayout>(Resource.Id.id_out_layout_select).Click -= Layout_OUT_Clicked;
                    _view.FindViewById<Android.Widget.LinearLayout>(Resource.Id.id_out_layout_select).Click += Layout_OUT_Clicked;       
                    // Thumbnails are requested from URLs built from the in and out references; any
                    // exception while building or loading is swallowed, and the texts set above
                    // remain.
                    new ImageHelper().Load_Image(new MyCommon_BLL().Get_Attendance_Image_URL(s._ref_in), _view.FindViewById<FFImageLoading.Views.ImageViewAsync>(Resource.Id.image_in));
                    new ImageHelper().Load_Image(new MyCommon_BLL().Get_Attendance_Image_URL(s._ref_out), _view.FindViewById<FFImageLoading.Views.ImageViewAsync>(Resource.Id.image_out));
                }
                catch (System.Exception e)
                {
                }
            }
            return _view;
        }
        /// <summary>
        /// Downloads the in photo without blocking the UI thread, then shows it in a dialog. A
        /// failed download or decode leaves the dialog unopened because the catch swallows it.
        /// </summary>
        private async void Layout_IN_Clicked(object sender, EventArgs e)
        {
            try
            {
                // The sender is the tapped in layout, whose Tag holds the row position set in
                // GetView.
                int position = (Int32)(sender as LinearLayout).Tag;
                LT_User_Attendance_BO s = _list[position];
                Bitmap bitmap = null;
                string url_in = new MyCommon_BLL().Get_Attendance_Image_URL(s._ref_in);
                using (WebClient webClient = new WebClient())
                {
                    // Awaiting the download hands control back to the UI loop; the rest of the
                    // handler runs after the bytes arrive.
                    byte[] bytes = await webClient.DownloadDataTaskAsync(url_in);
                    // An empty response leaves bitmap null, and the dialog still opens with an
                    // empty image view.
                    if (bytes != null && bytes.Length > 0)
                    {
                        bitmap = BitmapFactory.DecodeByteArray(bytes, 0, bytes.Length);
                    }
                }
                var fullscreen = new Android.App.AlertDialog.Builder(_context);
                // The dialog layout is inflated from the application context with no parent, then
                // given to the builder.
                View view = Android.App.Application.Context.GetSystemService(Context.LayoutInflaterService).JavaCast<LayoutInflater>().Inflate(Resource.Layout.full_screen_image, null);
                view.FindViewById<Android.Widget.ImageView>(Resource.Id.full_screen_image).SetImageBitmap(bitmap);
                var btn = view.FindViewById<Android.Widget.Button>(Resource.Id.button_close);
                fullscreen.SetView(view);
                Android.App.AlertDialog alert = fullscreen.Create();
                alert.Show();
                // The close button is wired after Show and dismisses only this dialog instance.
                btn.Click += delegate
                {
                    alert.Dismiss();
                };
            }
            catch (System.Exception ex)
            {

            }
        }
        /// <summary>
        /// Same steps as Layout_IN_Clicked for the out punch: Tag lookup, download and dialog, with
        /// the URL built from the out reference.
        /// </summary>
        private async void Layout_OUT_Clicked(object sender, EventArgs e)
        {
            try
            {
                int position = (Int32)(sender as LinearLayout).Tag;
                LT_User_Attendance_BO s = _list[position];
                Bitmap bitmap = null;
                string url_out = new MyCommon_BLL().Get_Attendance_Image_URL(s._ref_out);
                using (WebClient webClient = new WebClient())
                {
                    byte[] bytes = await webClient.DownloadDataTaskAsync(url_out);
                    if (bytes != null && bytes.Length > 0)
                    {
                        bitmap = BitmapFactory.DecodeByteArray(bytes, 0, bytes.Length);
                    }
                }
                var fullscreen = new Android.App.AlertDialog.Builder(_context);
                View view = Android.App.Application.Context.GetSystemService(Context.LayoutInflaterService).JavaCast<LayoutInflater>().Inflate(Resource.Layout.full_screen_image, null);
                view.FindViewById<Android.Widget.ImageView>(Resource.Id.full_screen_image).SetImageBitmap(bitmap);
                var btn = view.FindViewById<Android.Widget.Button>(Resource.Id.button_close);
                fullscreen.SetView(view);
                Android.App.AlertDialog alert = fullscreen.Create();
                alert.Show();
                btn.Click += delegate
                {
                    alert.Dismiss();
                };
            }
            catch (System.Exception ex)
            {

            }
        }
    }
}
