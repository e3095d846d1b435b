/*
 * Binds OR_Product_BO items to order rows with plus, minus and add-to-cart buttons, a quantity
 * field and a product thumbnail. The buttons and quantity field do no work of their own. GetView
 * tags each of them with the product's _pid and attaches whatever handlers callers subscribed to
 * _plus_button, _minus_button and _textview_click, so the subscribing screen decides what a press
 * does. An option above 1 hides the buttons and leaves only the quantity shown. Tapping the
 * thumbnail downloads the full product image and shows it in a dialog.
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
    public class OR_Adapter_Listview_Product_Target : ArrayAdapter
    {
        Context _context;
        List<OR_Product_BO> _lists;
        readonly int resource;
        LayoutInflater inflater;
        int _option;
        int _mode;
        /// <summary>
        /// Subscribers must be added before rows are bound, because GetView attaches the delegate
        /// the event holds at that moment. A handler added later reaches only rows bound after it
        /// was added.
        /// </summary>
        public event EventHandler _plus_button;
        public event EventHandler _minus_button;
        public event EventHandler _textview_click;
        public OR_Adapter_Listview_Product_Target(Context context, int resource, List<OR_Product_BO> Products, int Option, int _mode) : base(context, resource, Products)
        {
            this._context = context;
            this.resource = resource;
            this._lists = Products;
            this._option = Option;
            this._mode = _mode;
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
            ViewHolder v_h_ = null;
            if (inflater == null)
            {
                inflater = (LayoutInflater)_context.GetSystemService(Service.LayoutInflaterService);
            }

            if (_view == null)
            {
                _view = inflater.Inflate(resource, parent, false);
                v_h_ = new ViewHolder();
                v_h_.tv_prdid = _view.FindViewById<TextView>(Resource.Id.tv_prdid);
                v_h_.tv_name = _view.FindViewById<TextView>(Resource.Id.p_customer_name);
                v_h_.tv_type_name = _view.FindViewById<TextView>(Resource.Id.Type);
                v_h_.et_order_qty = _view.FindViewById<TextView>(Resource.Id.etOrderQty);
                v_h_.tv_sales_price = _view.FindViewById<TextView>(Resource.Id.p_price);
                v_h_.btn_plus = _view.FindViewById<Button>(Resource.Id.btn_Plus);
                v_h_.btn_minus = _view.FindViewById<Button>(Resource.Id.btn_Minus);
                v_h_.btn_addto_cart = _view.FindViewById<Button>(Resource.Id.btn_addto_cart);
                _view.SetTag(Resource.Id.tv_prdid, v_h_);
            }
            // The key matches the SetTag call above, so both fresh and recycled rows yield their
            // holder.
            v_h_ = (ViewHolder)_view.GetTag(Resource.Id.tv_prdid);

            OR_Product_BO _ft = _lists[position];
            v_h_.tv_prdid.Text = _ft._pid;
            v_h_.tv_name.Text = "Name : " + _ft._pnm;
            v_h_.tv_type_name.Text = "Type : " + _ft._tnm;
            // The rate is formatted N2, so 12.5 shows as Rate : 12.50.
            v_h_.tv_sales_price.Text = "Rate : " + _ft._rate.ToString("N2");
            v_h_.et_order_qty.Text = _ft._qty.ToString();

            try
            {
                try
                {

                    // Each tag carries the product id as a string, which a subscriber can read
                    // from the sender to find the product. The plus and add-to-cart buttons both
                    // raise _plus_button.
                    v_h_.btn_plus.Tag = _ft._pid.ToString();
                    // Each -= removes the delegate added at an earlier bind, so a recycled row
                    // never holds two copies of the same handler.
                    v_h_.btn_plus.Click -= _plus_button;
                    v_h_.btn_plus.Click += _plus_button;

                    v_h_.btn_addto_cart.Tag = _ft._pid.ToString();
                    v_h_.btn_addto_cart.Click -= _plus_button;
                    v_h_.btn_addto_cart.Click += _plus_button;

                    v_h_.btn_minus.Tag = _ft._pid.ToString();
                    v_h_.btn_minus.Click -= _minus_button;
                    v_h_.btn_minus.Click += _minus_button;

                    v_h_.et_order_qty.Tag = _ft._pid.ToString();
                    v_h_.et_order_qty.Click -= _textview_click;
                    v_h_.et_order_qty.Click += _textview_click;
                }
                catch (Exception) { }

                // Options above 1 hide the three buttons and make the quantity field visible. For
                // an option of 1 or below, nothing here changes visibility.
                if (_option > 1)
                {
                    v_h_.et_order_qty.Text = _ft._qty.ToString();
                    v_h_.btn_plus.Visibility = ViewStates.Gone;
                    v_h_.et_order_qty.Visibility = ViewStates.Visible;
                    v_h_.btn_minus.Visibility = ViewStates.Gone;
                    v_h_.btn_addto_cart.Visibility = ViewStates.Gone;
                }
            }
            catch (Exception) { }
            try
            {
                // The position in the image tag lets ImageView_Clicked find the item. The
                // thumbnail comes from Get_Product_Image, while the click handler uses
                // Get_Product_Image_URL.
                _view.FindViewById<FFImageLoading.Views.ImageViewAsync>(Resource.Id.p_image).Tag = position;
                _view.FindViewById<FFImageLoading.Views.ImageViewAsync>(Resource.Id.p_image).Click -= ImageView_Clicked;
                _view.FindViewById<FFImageLoading.Views.ImageViewAsync>(Resource.Id.p_image).Click += ImageView_Clicked;
                new ImageHelper().Load_Image(new MyCommon_BLL().Get_Product_Image(_ft._pid), _view.FindViewById<FFImageLoading.Views.ImageViewAsync>(Resource.Id.p_image));
            }
            catch (Exception) { }

            return _view;
        }

        /// <summary>
        /// Takes the row position from the sender's Tag and passes that product's id and the
        /// trimmed field text to DataBase.Product_BO_Update_Cart_Items. Any exception in the lookup
        /// or the update is caught and ignored.
        /// </summary>
        public void Et_order_qty_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            try
            {
                EditText _et = sender as EditText;
                int position = (int)_et.Tag;

                BO.OR_Product_BO _ft = _lists[position];

                new DataBase().Product_BO_Update_Cart_Items(_ft._pid, _et.Text.Trim());
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Downloads the full product image without blocking the UI thread and shows it in a
        /// dialog. A null bitmap shows an empty image.
        /// </summary>
        private async void ImageView_Clicked(object sender, EventArgs e)
        {
            // A failure in the download, or anywhere before Show, is caught here and no dialog
            // appears.
            try
            {

                int position = (int)((FFImageLoading.Views.ImageViewAsync)sender).Tag;
                BO.OR_Product_BO _ft = _lists[position];
                Bitmap imageBitmap = null;
                string _img = new MyCommon_BLL().Get_Product_Image_URL(_ft._pid);
                // The WebClient is disposed once the awaited download completes or throws.
                using (WebClient webClient = new WebClient())
                {
                    var imageBytes = await webClient.DownloadDataTaskAsync(new System.Uri(_img));
                    if (imageBytes != null && imageBytes.Length > 0)
                    {
                        imageBitmap = BitmapFactory.DecodeByteArray(imageBytes, 0, imageBytes.Length);
                    }
                }
                AlertDialog.Builder dialogBuilder = new AlertDialog.Builder(_context);
                // The layout is inflated with the application context's inflater, while the dialog
                // uses the adapter's context.
                LayoutInflater factory = Android.App.Application.Context.GetSystemService(Android.Content.Context.LayoutInflaterService) as LayoutInflater;

                var view = factory.Inflate(Resource.Layout.ProductImage, null);
                view.FindViewById<ImageView>(Resource.Id.product_image).SetImageBitmap(imageBitmap);
                Button b1 = view.FindViewById<Button>(Resource.Id.Button1);
                dialogBuilder.SetView(view);
                AlertDialog dialog = dialogBuilder.Create();
                dialog.Show();

                // The close button is wired after Show, and its handler only dismisses this
                // dialog.
                b1.Click += (s, ar) =>
                {
                    dialog.Dismiss();
                };

            }
            catch (Exception) { }
        }

        /// <summary>
        /// Caches the eight child views found when a row is inflated, stored under the
        /// Resource.Id.tv_prdid tag key.
        /// </summary>
        private class ViewHolder : Java.Lang.Object
        {
            public TextView tv_prdid;
            public TextView tv_name;
            public TextView tv_type_name;
            public TextView tv_sales_price;
            public TextView et_order_qty;
            public Button btn_plus;
            public Button btn_minus;
            public Button btn_addto_cart;

        }
    }
}
