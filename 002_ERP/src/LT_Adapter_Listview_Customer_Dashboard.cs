/*
 * Binds a list of OR_Dashboard_Detail_BO rows to an Android list, with one inflated row layout per
 * item. GetView reuses recycled rows through a ViewHolder stored as a keyed view tag, so the four
 * TextView lookups run only when a row is first inflated. Each call then fills the labels from the
 * item at that position.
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
    public class LT_Adapter_Listview_Customer_Dashboard : ArrayAdapter
    {
        Context _context;
        List<OR_Dashboard_Detail_BO> _lists;

        readonly int resource;
        LayoutInflater inflater;
        public event EventHandler ItemButtonClick;
        int Option;
        public LT_Adapter_Listview_Customer_Dashboard(Context context, int resource, List<OR_Dashboard_Detail_BO> _lists, int Option) : base(context, resource, _lists)
        {
            this._context = context;
            this.resource = resource;
            this._lists = _lists;
            this.Option = Option;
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

            // The inflater is fetched from the context on the first bind and kept for every later
            // row.
            if (inflater == null)
            {
                inflater = (LayoutInflater)_context.GetSystemService(Service.LayoutInflaterService);
            }
            if (_view == null)
            {
                _view = inflater.Inflate(resource, parent, false);
                v_h_ = new ViewHolder();
                v_h_._name = _view.FindViewById<TextView>(Resource.Id.p_customer_name);
                v_h_._address = _view.FindViewById<TextView>(Resource.Id.customer_address);
                v_h_._location = _view.FindViewById<TextView>(Resource.Id.dg);
                v_h_._amount = _view.FindViewById<TextView>(Resource.Id._amount);
                // SetTag with a key needs a Java object as its value, which is why ViewHolder
                // derives from Java.Lang.Object. A recycled row already carries its holder under
                // this key, so the GetTag below serves both new and reused rows.
                _view.SetTag(Resource.Id.holder, v_h_);
            }
            v_h_ = (ViewHolder)_view.GetTag(Resource.Id.holder);

            OR_Dashboard_Detail_BO _ft = _lists[position];

            v_h_._name.Text = "Customer : " + _ft._id; ;
            v_h_._address.Text = "Address : " + _ft._nm;
            v_h_._location.Text = "Location : " + _ft._dg;
            // N2 formats with group separators and two decimals in the current culture, so a
            // converted value of 1234.5 shows as 1,234.50 under en-US.
            v_h_._amount.Text = "Sales Amount : " + new MyCommon_BLL().Convert_Decimal_Value(_ft._sal).ToString("N2");
            return _view;
        }
        /// <summary>
        /// Holds the row's child views so a recycled row is not searched again by id.
        /// </summary>
        private class ViewHolder : Java.Lang.Object
        {
            public TextView _name;
            public TextView _address;
            public TextView _location;
            public TextView _amount;
        }
    }
}
