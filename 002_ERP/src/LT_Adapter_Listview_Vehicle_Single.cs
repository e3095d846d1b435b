/*
 * Lists LT_Vehicle_BO entries, each with a reference, a date, a meter reading and a thumbnail
 * photo that opens the full photo in a dialog when tapped. The integer option fixed at
 * construction chooses between the start fields (_bst, _ref_s) and the end fields (_bend, _ref_e).
 * A value of 2 selects the end fields in both GetView and the click handler, and any other value
 * selects the start fields. The user's own record, read once from the local DataBase, decides
 * through its _meter_image value whether the photo area is shown.
 */
using System;
using System.Collections.Generic;
using System.Net;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using BO;

namespace ERP
{
    public class LT_Adapter_Listview_Vehicle_Single : ArrayAdapter
    {
        Context _context;
        List<BO.LT_Vehicle_BO> _lists;

        readonly int resource;
        LayoutInflater inflater;
        int _Option;

        public event EventHandler ItemButtonClick;
        /// <summary>
        /// Overwritten in the constructor with the stored user record, and GetView reads its
        /// _meter_image value.
        /// </summary>
        BO.LT_User_Access_BO _me = new BO.LT_User_Access_BO();

        public LT_Adapter_Listview_Vehicle_Single(Context context, int resource, List<LT_Vehicle_BO> _lists, int Option) : base(context, resource, _lists)
        {
            this._context = context;
            this.resource = resource;
            this._lists = _lists;
            this._Option = Option;
            _me = new DataBase().LT_User_Own_Info_Select();
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override int Count
        {
            get { return _lists.Count; }
        }
        public override View GetView(int position, View _view, ViewGroup parent)
        {
            BO.LT_Vehicle_BO _ft = _lists[position];

            if (inflater == null)
            {
                inflater = (LayoutInflater)_context.GetSystemService(Service.LayoutInflaterService);
            }
            if (_view == null)
            {
                _view = inflater.Inflate(resource, parent, false);
            }

            // There is no view holder here, so each FindViewById runs on every bind.
            _view.FindViewById<TextView>(Resource.Id.tv_ref).Text = _ft._ref;
            _view.FindViewById<TextView>(Resource.Id._date).Text = "Date : " + _ft._bdt;
            // The start reading is written first and then overwritten for option 2, so option 2
            // shows _bend and every other option shows _bst.
            _view.FindViewById<TextView>(Resource.Id._reading).Text = "Meter Reading : " + _ft._bst;
            if (_Option == 2)
            {
                _view.FindViewById<TextView>(Resource.Id._reading).Text = "Meter Reading : " + _ft._bend;
            }
            // Only the exact string "0" hides the whole photo layout. Any other value, including
            // null, takes the else branch and loads the image.
            if (_me._meter_image == "0")
            {
                _view.FindViewById<LinearLayout>(Resource.Id.layout_50).Visibility = ViewStates.Gone;
            }
            else
            {
                // Any exception while wiring the click or starting the load is dropped, so the row
                // is still returned.
                try
                {
                    // The row position in the tag lets Layout_IN_Clicked find the item. The
                    // handler is removed before it is added, so a recycled row keeps a single
                    // subscription.
                    _view.FindViewById<FFImageLoading.Views.ImageViewAsync>(Resource.Id.img_1).Tag = position;
                    _view.FindViewById<FFImageLoading.Views.ImageViewAsync>(Resource.Id.img_1).Click -= Layout_IN_Clicked;
                    _view.FindViewById<FFImageLoading.Views.ImageViewAsync>(Resource.Id.img_1).Click += Layout_IN_Clicked;
                    // As in the click handler, only option 2 uses the end image.
                    if (_Option != 2)
                    {
                        new ImageHelper().Load_Image(new MyCommon_BLL().Get_Vehicle_Image_URL(_ft._ref_s), _view.FindViewById<FFImageLoading.Views.ImageViewAsync>(Resource.Id.img_1));
                    }
                    else
                    {
                        new ImageHelper().Load_Image(new MyCommon_BLL().Get_Vehicle_Image_URL(_ft._ref_e), _view.FindViewById<FFImageLoading.Views.ImageViewAsync>(Resource.Id.img_1));
                    }
                }
                catch (Exception) { }
            }
            return _view;
        }

        /// <summary>
        /// Opens the full-size photo in a dialog. The bytes are downloaded without blocking the UI
        /// thread, and the dialog opens when they arrive.
        /// </summary>
        async void Layout_IN_Clicked(object sender, EventArgs e)
        {
            // A failure in the download, or anywhere before Show, is caught here and no dialog
            // appears.
            try
            {

                // Reads the position tagged in GetView. The start-photo URL is built first and
                // then replaced for option 2.
                int position = (int)((FFImageLoading.Views.ImageViewAsync)sender).Tag;
                BO.LT_Vehicle_BO _ft = _lists[position];
                Bitmap imageBitmap = null;
                string _img = new MyCommon_BLL().Get_Vehicle_Image_URL(_ft._ref_s);
                if (_Option == 2)
                {
                    _img = new MyCommon_BLL().Get_Vehicle_Image_URL(_ft._ref_e);
                }
                // The WebClient is disposed once the awaited download completes or throws.
                using (WebClient webClient = new WebClient())
                {
                    var imageBytes = await webClient.DownloadDataTaskAsync(new System.Uri(_img));
                    // An empty or null result leaves imageBitmap null, and the dialog then shows
                    // an empty image.
                    if (imageBytes != null && imageBytes.Length > 0)
                    {
                        imageBitmap = BitmapFactory.DecodeByteArray(imageBytes, 0, imageBytes.Length);
                    }
                }
                AlertDialog.Builder dialogBuilder = new AlertDialog.Builder(_context);
                // The inflater comes from the application context, while the dialog itself is
                // built on the adapter's context.
                LayoutInflater factory = Android.App.Application.Context.GetSystemService(Android.Content.Context.LayoutInflaterService) as LayoutInflater;

                var view = factory.Inflate(Resource.Layout.ProductImage, null);
                view.FindViewById<ImageView>(Resource.Id.product_image).SetImageBitmap(imageBitmap);
                Button b1 = view.FindViewById<Button>(Resource.Id.Button1);
                dialogBuilder.SetView(view);
                AlertDialog dialog = dialogBuilder.Create();
                dialog.Show();

                // The close button dismisses the dialog.
                b1.Click += (s, ar) =>
                {
                    dialog.Dismiss();
                };
            }
            catch (Exception) { }
        }
    }
}
