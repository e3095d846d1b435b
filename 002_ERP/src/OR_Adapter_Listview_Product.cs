/*
 * Binds products to order rows that show rate, discount, net rate and subtotal, with plus, minus,
 * add-to-cart and quantity controls. The adapter does not change quantities itself: it tags each
 * control with the product id and forwards clicks to the _plus_button, _minus_button and
 * _textview_click events. _mode picks the cash or the credit discount column, and an _option above
 * 1 turns the row into a read-only view of quantity and subtotal. Tapping the product picture
 * downloads a second image and shows it in a dialog.
 */
using System;
using System.Collections.Generic;
using System.Net;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using ERP;
using FFImageLoading.Views;

namespace ERP
{
    public class OR_Adapter_Listview_Product : ArrayAdapter
    {
        private Context _context;
        private List<BO.OR_Product_BO> _lists;

        private int resource;
        private LayoutInflater inflater;
        int _option;
        int _mode;
        public event EventHandler _plus_button;
        public event EventHandler _minus_button;
        public event EventHandler _textview_click;

        public OR_Adapter_Listview_Product(Context context, int resource, List<BO.OR_Product_BO> Products, int Option, int _mode) : base(context, resource, Products)
        {
            _context = context;
            this.resource = resource;
            _lists = Products;
            _option = Option;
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

            ViewHolder _vh = null;
            if (inflater == null)
            {
                inflater = (LayoutInflater)_context.GetSystemService(Context.LayoutInflaterService);
            }
            if (_view == null)
            {
                _view = inflater.Inflate(resource, parent, false);
                _vh = new ViewHolder();
                _vh.tv_prdid = _view.FindViewById<TextView>(Resource.Id._prd_id);
                _vh.tv_name = _view.FindViewById<TextView>(Resource.Id._name);
                _vh.tv_type_name = _view.FindViewById<TextView>(Resource.Id._typenm);
                _vh.et_order_qty = _view.FindViewById<TextView>(Resource.Id._order_qty);
                _vh.tv_sales_price = _view.FindViewById<TextView>(Resource.Id._salesprice);
                _vh.tv_discount = _view.FindViewById<TextView>(Resource.Id._discnt);
                _vh.tv_net_sales_rate = _view.FindViewById<TextView>(Resource.Id._net_sales_rate);
                _vh.tv_subtotal_amt = _view.FindViewById<TextView>(Resource.Id._subtotal_amt);

                _vh.btn_plus = _view.FindViewById<Button>(Resource.Id._plus_button);
                _vh.btn_minus = _view.FindViewById<Button>(Resource.Id._minus_button);
                _vh.btn_addto_cart = _view.FindViewById<Button>(Resource.Id._add_to_cart);


                _view.SetTag(Resource.Id._prd_id, _vh);
            }
            // Read back for both fresh and recycled rows; the holder was attached when the row was
            // first inflated.
            _vh = (ViewHolder)_view.GetTag(Resource.Id._prd_id);
            BO.OR_Product_BO _bo = _lists[position];
            _vh.tv_prdid.Text = _bo._pid;
            _vh.tv_name.Text = "Name : " + _bo._pnm;
            _vh.tv_type_name.Text = "Type : " + _bo._tnm;
            _vh.tv_sales_price.Text = "Rate : " + _bo._rate.ToString("N2");
            _vh.et_order_qty.Text = _bo._qty.ToString();

            // Discount per unit: with _mode 1 the cash percentage is used, otherwise the credit
            // percentage, and _dis_per is used when that percentage is 0. Example: rate 200,
            // _dis_cash 0 and _dis_per 5 give round(200 × 5 / 100, 2) = 10.00.
            decimal _discnt_rate = 0;
            if (_mode == 1)
            {
                _discnt_rate = Math.Round((_bo._rate * ((_bo._dis_cash == 0) ? _bo._dis_per : _bo._dis_cash)) / 100, 2);
                _vh.tv_discount.Text = "Dis(%): " + _bo._dis_cash.ToString() + ", Amount: " + _discnt_rate.ToString();
            }
            else
            {
                _discnt_rate = Math.Round((_bo._rate * ((_bo._dis_credit == 0) ? _bo._dis_per : _bo._dis_credit)) / 100, 2);
                _vh.tv_discount.Text = "Dis(%): " + _bo._dis_credit.ToString() + ", Amount: " + _discnt_rate.ToString();
            }
            // Continuing the example, the net rate is 200 − 10 = 190.00, and with quantity 3 the
            // subtotal is round(190 × 3, 2) = 570.00; N2 shows both with digit grouping and two
            // decimals.
            _vh.tv_net_sales_rate.Text = "Net Rate : " + Math.Round(_bo._rate - _discnt_rate, 2).ToString("N2");
            _vh.tv_subtotal_amt.Text = "Sub Total Amount : " + Math.Round(((_bo._rate - _discnt_rate) * _bo._qty), 2).ToString("N2");

            try
            {
                // A zero quantity shows only the add-to-cart button; a positive one shows plus,
                // minus, quantity and subtotal instead. A negative quantity matches neither
                // branch, so the row keeps the visibilities it last had.
                if (_bo._qty == 0)
                {
                    _vh.btn_plus.Visibility = ViewStates.Gone;
                    _vh.et_order_qty.Visibility = ViewStates.Gone;
                    _vh.btn_minus.Visibility = ViewStates.Gone;
                    _vh.tv_subtotal_amt.Visibility = ViewStates.Gone;
                    _vh.btn_addto_cart.Visibility = ViewStates.Visible;

                }
                else if (_bo._qty > 0)
                {
                    _vh.btn_plus.Visibility = ViewStates.Visible;
                    _vh.et_order_qty.Visibility = ViewStates.Visible;
                    _vh.btn_minus.Visibility = ViewStates.Visible;
                    _vh.tv_subtotal_amt.Visibility = ViewStates.Visible;
                    _vh.btn_addto_cart.Visibility = ViewStates.Gone;
                }

                try
                {
                    // Each control's Tag carries the product id as a string so the subscriber can
                    // tell which product was clicked; it is rewritten on every bind because
                    // recycled rows change product.
                    _vh.btn_plus.Tag = _bo._pid.ToString();
                    // Removing before adding keeps one handler per control on recycled rows.
                    // Add-to-cart raises the same _plus_button event as plus, so the first add and
                    // later increments reach one handler.
                    _vh.btn_plus.Click -= _plus_button;
                    _vh.btn_plus.Click += _plus_button;

                    _vh.btn_addto_cart.Tag = _bo._pid.ToString();
                    _vh.btn_addto_cart.Click -= _plus_button;
                    _vh.btn_addto_cart.Click += _plus_button;

                    _vh.btn_minus.Tag = _bo._pid.ToString();
                    _vh.btn_minus.Click -= _minus_button;
                    _vh.btn_minus.Click += _minus_button;

                    _vh.et_order_qty.Tag = _bo._pid.ToString();
                    _vh.et_order_qty.Click -= _textview_click;
                    _vh.et_order_qty.Click += _textview_click;
                }
                catch (System.Exception ex)
                {
                }

                // Runs after the quantity branches and so overrides them: only the quantity and
                // the subtotal stay visible, and none of the buttons are shown.
                if (_option > 1)
                {

                    _vh.et_order_qty.Text = _bo._qty.ToString();
                    _vh.btn_plus.Visibility = ViewStates.Gone;
                    _vh.et_order_qty.Visibility = ViewStates.Visible;
                    _vh.btn_minus.Visibility = ViewStates.Gone;
                    _vh.tv_subtotal_amt.Visibility = ViewStates.Visible;
                    _vh.btn_addto_cart.Visibility = ViewStates.Gone;
                }
            }
            catch (System.Exception ex)
            {

            }

            try
            {
                // The picture's Tag holds the position as an int, which ImageView_Clicked reads
                // back to find the product; detaching first makes one tap open one dialog on a
                // recycled row.
                _view.FindViewById<ImageViewAsync>(Resource.Id._image1).Tag = position;
                _view.FindViewById<ImageViewAsync>(Resource.Id._image1).Click -= ImageView_Clicked;
                _view.FindViewById<ImageViewAsync>(Resource.Id._image1).Click += ImageView_Clicked;

                // The row picture and the zoom dialog take their URLs from two different
                // MyCommon_BLL methods.
                string _url = new MyCommon_BLL().Get_Product_Image(_bo._pid);
                new ImageHelper().Load_Image(_url, _view.FindViewById<ImageViewAsync>(Resource.Id._image1));
            }
            catch (System.Exception ex)
            {

            }
            return _view;
        }

        /// <summary>
        /// Finds the row through the position in the sender's Tag and passes that product's id and
        /// the trimmed text to the local database's cart update. Any exception ends the handler
        /// without a message.
        /// </summary>
        public void Et_order_qty_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            try
            {
                EditText _et = sender as EditText;
                int pos1 = (int)_et.Tag;

            BO.OR_Product_BO _bo_1 = _lists[pos1];
                new DataBase().Product_BO_Update_Cart_Items(_bo_1._pid, _et.Text.Trim());


            }
            catch (System.Exception)
            {
            }
        }
        /// <summary>
        /// Downloads the full-size image and shows it in a dialog. The download is awaited, so it
        /// does not block the UI thread.
        /// </summary>
        private async void ImageView_Clicked(object sender, EventArgs e)
        {
            try
            {

                ImageViewAsync _img = sender as ImageViewAsync;
                int pos = (int)_img.Tag;
                BO.OR_Product_BO _bo = _lists[pos];
                string _full_img_url = new MyCommon_BLL().Get_Product_Image_URL(_bo._pid);

                Bitmap bitmap = null;
                using (WebClient webClient = new WebClient())
                {
                    var imageBytes = await webClient.DownloadDataTaskAsync(_full_img_url);
                    // An empty or missing download leaves bitmap null, and the dialog still opens
                    // with an empty image view.
                    if (imageBytes != null && imageBytes.Length > 0)
                    {
                        bitmap = BitmapFactory.DecodeByteArray(imageBytes, 0, imageBytes.Length);
                    }
                }
                AlertDialog.Builder _dialog = new AlertDialog.Builder(_context);
                // Inflated without a parent because SetView makes the dialog its container.
                var _view = ((LayoutInflater)Android.App.Application.Context.GetSystemService(Context.LayoutInflaterService)).Inflate(Resource.Layout.imagezoom, null);
                ImageView _image = _view.FindViewById<ImageView>(Resource.Id._image);
                _image.SetImageBitmap(bitmap);

                Button _ok = _view.FindViewById<Button>(Resource.Id._ok_button);
                _dialog.SetView(_view);
                AlertDialog _aldlg = _dialog.Create();
                _aldlg.Show();

                // The OK handler is attached after Show; it dismisses the dialog.
                _ok.Click += (object sender1, EventArgs e1) =>
                {
                    _aldlg.Dismiss();
                };
            }
            catch (System.Exception ex)
            {

            }
        }
        /// <summary>
        /// Subclasses Java.Lang.Object so it can be stored as a view tag. et_order_qty is a
        /// TextView here, so the quantity is shown rather than typed, and taps on it go to
        /// _textview_click.
        /// </summary>
        private class ViewHolder : Java.Lang.Object
        {
            public TextView tv_prdid;
            public TextView tv_name;
            public TextView tv_type_name;
            public TextView tv_sales_price;
            public TextView tv_discount;
            public TextView tv_net_sales_rate;
            public TextView et_order_qty;
            public TextView tv_subtotal_amt;
            public Button btn_plus;
            public Button btn_minus;
            public Button btn_addto_cart;
        }
    }
}
