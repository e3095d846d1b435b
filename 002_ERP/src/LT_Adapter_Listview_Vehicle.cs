/*
 * Shows LT_Vehicle_BO readings with their date, distance and start and end values. When the
 * current user's _meter_image setting is not "0", each row also loads a start meter photo and an
 * end meter photo. Tapping the start or end photo area downloads that photo again with WebClient,
 * decodes it to a Bitmap and shows it in an alert dialog with a close button. Both the row and the
 * dialog get the photo URL from MyCommon_BLL.Get_Vehicle_Image_URL, using the reading's _ref_s or
 * _ref_e. The row position reaches the click handlers through the layout's Tag.
 */
using ERP;
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Net;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Plugin.CurrentActivity;
using System.Net;
using BO;

namespace ERP
{
    public class LT_Adapter_Listview_Vehicle : ArrayAdapter
    {
        Context _context;
        List<LT_Vehicle_BO> _list;
        private int resource;
        LayoutInflater inflater;
        int Option;

        /// <summary>
        /// Replaced in the constructor by the user info read from the local database; GetView reads
        /// its _meter_image value.
        /// </summary>
        LT_User_Access_BO _me = new LT_User_Access_BO();

        public LT_Adapter_Listview_Vehicle(Context _context, int resource, List<LT_Vehicle_BO> _list, int Option)
            : base(_context, resource, _list)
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

        /// <summary>
        /// Every child view is looked up with FindViewById on each bind, because this adapter keeps
        /// no holder.
        /// </summary>
        public override View GetView(int position, View _view, ViewGroup parent)
        {
            LT_Vehicle_BO reading = _list[position];

            if (inflater == null)
            {
                inflater = (LayoutInflater)_context.GetSystemService(Context.LayoutInflaterService);
            }
            if (_view == null)
            {
                _view = inflater.Inflate(resource, parent, false);
            }
            _view.FindViewById<TextView>(Resource.Id.LOrder_Ho_Txt_Date).Text = "Date : " + reading._bdt;
            _view.FindViewById<TextView>(Resource.Id.LDList_Vw_txt_Dist).Text = "Distance : " + reading._dist;
            _view.FindViewById<TextView>(Resource.Id.Dlist_task_txt_start).Text = reading._bst;
            _view.FindViewById<TextView>(Resource.Id.Dlist_task_txt_end).Text = reading._bend;

            // An empty start reference replaces the start value just written with a placeholder;
            // the end value is checked the same way below.
            if (reading._ref_s == "")
            {
                _view.FindViewById<TextView>(Resource.Id.Dlist_task_txt_start).Text = "No Reading Found.";
            }
            if (reading._ref_e == "")
            {
                _view.FindViewById<TextView>(Resource.Id.Dlist_task_txt_end).Text = "No Reading Found.";
            }

            // Because _me is read once in the constructor, every row of this adapter takes the
            // same branch. With meter photos turned off, only the two photo views are hidden and
            // no click handlers are attached, so tapping the photo areas does nothing.
            if (_me._meter_image == "0")
            {
                _view.FindViewById<FFImageLoading.Views.ImageViewAsync>(Resource.Id.Dlist_task_INImg).Visibility = ViewStates.Gone;
                _view.FindViewById<FFImageLoading.Views.ImageViewAsync>(Resource.Id.Dlist_task_OUTImg).Visibility = ViewStates.Gone;
            }
            else
            {
                try
                {
                    // The position is stored on each layout so the click handler can find the
                    // right reading after the row has been recycled.
                    _view.FindViewById<LinearLayout>(Resource.Id.lnrLayout1in).Tag = position;

                    // Unsubscribing before subscribing leaves exactly one handler on a reused
                    // layout.
                    _view.FindViewById<LinearLayout>(Resource.Id.lnrLayout1in).Click -= Layout_IN_Clicked;
                    _view.FindViewById<LinearLayout>(Resource.Id.lnrLayout1in).Click += Layout_IN_Clicked;

                    _view.FindViewById<LinearLayout>(Resource.Id.lnrLayout1OUt).Tag = position;

                    _view.FindViewById<LinearLayout>(Resource.Id.lnrLayout1OUt).Click -= Layout_OUT_Clicked;
                    _view.FindViewById<LinearLayout>(Resource.Id.lnrLayout1OUt).Click += Layout_OUT_Clicked;

                    // Loads the start photo from _ref_s and the end photo from _ref_e. An
                    // exception in the first call also skips the second, and the row is returned
                    // without the photos.
                    new ImageHelper().Load_Image(new MyCommon_BLL().Get_Vehicle_Image_URL(reading._ref_s), _view.FindViewById<FFImageLoading.Views.ImageViewAsync>(Resource.Id.Dlist_task_INImg));
                    new ImageHelper().Load_Image(new MyCommon_BLL().Get_Vehicle_Image_URL(reading._ref_e), _view.FindViewById<FFImageLoading.Views.ImageViewAsync>(Resource.Id.Dlist_task_OUTImg));
                }
                catch { }
            }

            return _view;
        }

        /// <summary>
        /// Declared async void so it can await the download from a click event. The try block
        /// catches every failure, such as a bad tag or a failed download, and in that case no
        /// dialog is shown.
        /// </summary>
        private async void Layout_IN_Clicked(object sender, EventArgs e)
        {
            try
            {
                int position = (int)(sender as LinearLayout).Tag;
                LT_Vehicle_BO reading = _list[position];

                Bitmap imageBitmap = null;
                string ImageURL = new MyCommon_BLL().Get_Vehicle_Image_URL(reading._ref_s);

                // The download is awaited, so the UI thread is not blocked; the dialog is built
                // back on it when the bytes arrive.
                using (WebClient webClient = new WebClient())
                {
                    byte[] imageBytes = await webClient.DownloadDataTaskAsync(ImageURL);
                    // A null or empty download leaves imageBitmap null, and the dialog still opens
                    // with no picture.
                    if (imageBytes != null && imageBytes.Length > 0)
                    {
                        imageBitmap = BitmapFactory.DecodeByteArray(imageBytes, 0, imageBytes.Length);
                    }
                }

                var dialogBuilder = new AlertDialog.Builder(_context);
                // The dialog layout is inflated through the application context, while the builder
                // uses the adapter's context.
                var inflater = Android.App.Application.Context.GetSystemService(Context.LayoutInflaterService) as LayoutInflater;
                var dialogView = inflater.Inflate(Resource.Layout.Layout_Image_Dialog, null);

                var img_Meter_Picture = dialogView.FindViewById<ImageView>(Resource.Id.row_list_Image_Two);
                img_Meter_Picture.SetImageBitmap(imageBitmap);
                Button btn_Close = dialogView.FindViewById<Button>(Resource.Id.Dlist_task_Btn_Close);

                dialogBuilder.SetView(dialogView);
                AlertDialog dialog = dialogBuilder.Create();
                dialog.Show();

                // The close button dismisses the dialog.
                btn_Close.Click += (object s, EventArgs ev) =>
                {
                    dialog.Dismiss();
                };
            }
            catch { }
        }

        /// <summary>
        /// Follows the same steps as Layout_IN_Clicked, but for the end reading's photo, taken from
        /// _ref_e.
        /// </summary>
        private async void Layout_OUT_Clicked(object sender, EventArgs e)
        {
            try
            {
                int position = (int)(sender as LinearLayout).Tag;
                LT_Vehicle_BO reading = _list[position];

                Bitmap imageBitmap = null;
                string ImageURL = new MyCommon_BLL().Get_Vehicle_Image_URL(reading._ref_e);

                using (WebClient webClient = new WebClient())
                {
                    byte[] imageBytes = await webClient.DownloadDataTaskAsync(ImageURL);
                    if (imageBytes != null && imageBytes.Length > 0)
                    {
                        imageBitmap = BitmapFactory.DecodeByteArray(imageBytes, 0, imageBytes.Length);
                    }
                }

                var dialogBuilder = new AlertDialog.Builder(_context);
                var inflater = Android.App.Application.Context.GetSystemService(Context.LayoutInflaterService) as LayoutInflater;
                var dialogView = inflater.Inflate(Resource.Layout.Layout_Image_Dialog, null);

                var img_Meter_Picture = dialogView.FindViewById<ImageView>(Resource.Id.row_list_Image_Two);
                img_Meter_Picture.SetImageBitmap(imageBitmap);
                Button btn_Close = dialogView.FindViewById<Button>(Resource.Id.Dlist_task_Btn_Close);

                dialogBuilder.SetView(dialogView);
                AlertDialog dialog = dialogBuilder.Create();
                dialog.Show();

                // The dismiss handler is attached after Show; the close button can only be tapped
                // once the dialog is up, so the order does not matter.
                btn_Close.Click += (object s, EventArgs ev) =>
                {
                    dialog.Dismiss();
                };
            }
            catch { }
        }
    }
}
