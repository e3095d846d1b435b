/*
 * Shows dashboard rows for a list of OR_Dashboard_Detail_BO items. A string option, fixed at
 * construction, picks which label and figure each row's amount line carries. The constructor also
 * reads the signed-in user's record once from the local DataBase, and its _cc value goes into
 * every row's image URL. GetView fills recycled rows through a ViewHolder. The check box click
 * handler writes the checked state back into the item's _ha field, which GetView reads on the next
 * bind, so the state survives row recycling.
 */
using System;
using System.Collections.Generic;

using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;

using BO;

namespace ERP
{
    public class LT_Adapter_Listview_Dashboard_Ordering_Officer : ArrayAdapter
    {
        Context _context;
        List<OR_Dashboard_Detail_BO> _list;
        readonly int resource;
        LayoutInflater inflater;
        private string _option;
        /// <summary>
        /// Replaced in the constructor by the record that LT_User_Own_Info_Select returns.
        /// </summary>
        BO.LT_User_Access_BO _me = new BO.LT_User_Access_BO();

        public LT_Adapter_Listview_Dashboard_Ordering_Officer(Context _context, int resource, List<OR_Dashboard_Detail_BO> _list, string Option) : base(_context, resource, _list)
        {
            this._context = _context;
            this.resource = resource;
            this._list = _list;
            this._option = Option;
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
            ViewHolder v_h_ = null;

            if (inflater == null)
            {
                inflater = (LayoutInflater)_context.GetSystemService(Service.LayoutInflaterService);
            }
            if (_view == null)
            {
                _view = inflater.Inflate(resource, parent, false);
                v_h_ = new ViewHolder();
                v_h_._name = _view.FindViewById<TextView>(Resource.Id.p_customer_name);
                v_h_._desig = _view.FindViewById<TextView>(Resource.Id.desig);
                v_h_._loc = _view.FindViewById<TextView>(Resource.Id.loat_name);
                v_h_._mobile = _view.FindViewById<TextView>(Resource.Id.mobile_no);
                v_h_._amount = _view.FindViewById<TextView>(Resource.Id._amount);
                v_h_._checkbox = _view.FindViewById<CheckBox>(Resource.Id.checkBox1);
                v_h_._user_image = _view.FindViewById<FFImageLoading.Views.ImageViewAsync>(Resource.Id.user_image);

                // The holder is stored under Resource.Id.layout_id, and the GetTag below must use
                // the same key to get it back.
                _view.SetTag(Resource.Id.layout_id, v_h_);
            }
            v_h_ = (ViewHolder)_view.GetTag(Resource.Id.layout_id);

            OR_Dashboard_Detail_BO _ft = _list[position];
            v_h_._name.Text = _ft._nm + " | " + _ft._id;
            v_h_._desig.Text = _ft._dg;
            v_h_._loc.Text = _ft._loc;
            v_h_._mobile.Text = _ft._mob;
            // _option is compared with each enum member's integer value written as a string, so
            // the caller must pass that number as text. An option matching no branch leaves the
            // amount text untouched, keeping whatever the layout or an earlier bind put there.
            if (_option == ((int)MyEnum.Dashboard_OR.sales).ToString())
            {
                v_h_._amount.Text = "Sales Amount : " + new MyCommon_BLL().Convert_Decimal_Value(_ft._sal).ToString("N2");
            }
            else if (_option == ((int)MyEnum.Dashboard_OR.collection).ToString())
            {
                v_h_._amount.Text = "Collection Amount : " + new MyCommon_BLL().Convert_Decimal_Value(_ft._sal).ToString("N2");
            }
            else if (_option == ((int)MyEnum.Dashboard_OR.order).ToString())
            {
                // Count options print _sal as it is, without decimal conversion or N2 formatting.
                v_h_._amount.Text = "Total Order : " + _ft._sal;
            }
            else if (_option == ((int)MyEnum.Dashboard_OR.invoice).ToString())
            {
                v_h_._amount.Text = "Total Invoice: " + _ft._sal;
            }
            else if (_option == ((int)MyEnum.Dashboard_OR.delivery).ToString())
            {
                v_h_._amount.Text = "Total Delivered: " + _ft._sal;
            }
            else if (_option == ((int)MyEnum.Dashboard_OR.cancel).ToString())
            {
                v_h_._amount.Text = "Total Cancelled: " + _ft._sal;
            }
            else if (_option == ((int)MyEnum.Dashboard_OR.coll_qty).ToString())
            {
                v_h_._amount.Text = "Total Collection: " + _ft._sal;
            }
            else if (_option == ((int)MyEnum.Dashboard_OR.coll_verify).ToString())
            {
                v_h_._amount.Text = "Total Verify: " + _ft._sal;
            }
            else if (_option == ((int)MyEnum.Dashboard_OR.coll_decline).ToString())
            {
                v_h_._amount.Text = "Total Declined: " + _ft._sal;
            }
            else if (_option == ((int)MyEnum.Dashboard_OR.target_sales).ToString())
            {
                // The percentage is sales times 100 divided by target, so a target of 2000 and
                // sales of 1500 give 75.00. A target of zero or below prints 0, so the division
                // never runs with a zero divisor. The location line is hidden in this mode.
                v_h_._amount.Text = "Target : " + new MyCommon_BLL().Convert_Decimal_Value(_ft._tar).ToString("N2") + "\n" + "Sales : " + new MyCommon_BLL().Convert_Decimal_Value(_ft._sal).ToString("N2") + ", (%) : " + (new MyCommon_BLL().Convert_Decimal_Value(_ft._tar) > 0 ? (new MyCommon_BLL().Convert_Decimal_Value(_ft._sal) * 100 / new MyCommon_BLL().Convert_Decimal_Value(_ft._tar)).ToString("N2") : "0");
                v_h_._loc.Visibility = ViewStates.Gone;
            }
            else if (_option == ((int)MyEnum.Dashboard_OR.od_top_seller).ToString())
            {
                v_h_._amount.Text = "Sales Amount: " + _ft._sal;
            }
            else if (_option == ((int)MyEnum.Dashboard_OR.od_top_collector).ToString())
            {
                v_h_._amount.Text = "Collection Amount: " + _ft._sal;
            }
            else if (_option == ((int)MyEnum.Dashboard_OR.mon_top_seller).ToString())
            {
                v_h_._amount.Text = "Sales Amount: " + _ft._sal;
            }
            else if (_option == ((int)MyEnum.Dashboard_OR.mon_top_collector).ToString())
            {
                v_h_._amount.Text = "Collection Amount: " + _ft._sal;
            }
            else if (_option == ((int)MyEnum.Dashboard_OR.mon_coll_target).ToString())
            {
                v_h_._amount.Text = "Target Amount: " + _ft._sal;
            }
            else if (_option == ((int)MyEnum.Dashboard_OR.mon_coll).ToString())
            {
                v_h_._amount.Text = "Collection Amount: " + _ft._sal;
            }
            else if (_option == ((int)MyEnum.Dashboard_OR.mon_target_vs_col).ToString())
            {
                // This works like the target-versus-sales branch but divides _col by _tar. A
                // target of 500 and a collection of 125 show 25.00.
                v_h_._amount.Text = "Target : " + new MyCommon_BLL().Convert_Decimal_Value(_ft._tar).ToString("N2") + "\n" + "Collection : " + new MyCommon_BLL().Convert_Decimal_Value(_ft._col).ToString("N2") + ", (%) : " + (new MyCommon_BLL().Convert_Decimal_Value(_ft._tar) > 0 ? (new MyCommon_BLL().Convert_Decimal_Value(_ft._col) * 100 / new MyCommon_BLL().Convert_Decimal_Value(_ft._tar)).ToString("N2") : "0");
                v_h_._loc.Visibility = ViewStates.Gone;
            }
            // The check state is restored from the item, and the box is tagged with its row
            // position, which is how the click handler finds the item to update.
            v_h_._checkbox.Checked = _ft._ha;
            v_h_._checkbox.Tag = position;
            // Removing before adding keeps exactly one subscription on a recycled check box.
            // Adding alone would stack one more handler each time the row is rebound.
            v_h_._checkbox.Click -= CheckBox_Checked_Changed;
            v_h_._checkbox.Click += CheckBox_Checked_Changed;

            try
            {
                // Any failure while building the URL or starting the load is caught and ignored,
                // so the row is still returned.
                string user_image_url = new MyCommon_BLL().Get_User_Image_URL_UserId(_ft._id, _me._cc);
                new ImageHelper().Load_Image(user_image_url, v_h_._user_image);
            }
            catch (Exception) { }

            return _view;
        }

        private void CheckBox_Checked_Changed(object sender, EventArgs e)
        {
            CheckBox cb = sender as CheckBox;

            // The tag holds the position set at the row's latest bind, so the write goes to the
            // item this row currently shows.
            int position = (int)cb.Tag;
            _list[position]._ha = cb.Checked;
            cb.Checked = _list[position]._ha;

        }

        /// <summary>
        /// Caches the row's child views, including the async image view and the check box, under
        /// the layout_id tag key.
        /// </summary>
        private class ViewHolder : Java.Lang.Object
        {
            public TextView _name;
            public TextView _desig;
            public TextView _loc;
            public TextView _mobile;
            public TextView _amount;
            public FFImageLoading.Views.ImageViewAsync _user_image;
            public CheckBox _checkbox;

        }
    }
}
