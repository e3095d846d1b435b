/*
 * Shows sales target rows with the location, customer and total amount of each
 * Sales_Target_Customer_BO. A ViewHolder caches the three text views on the row's tag, and each
 * bind plays the fadein animation.
 */
using System;
using System.Collections.Generic;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using BO;

namespace ERP
{
    public class OR_Adapter_Sales_Target : ArrayAdapter
    {
        Context _context;
        /// <summary>
        /// Kept alongside the base adapter's list; Count and GetView both read this one.
        /// </summary>
        List<Sales_Target_Customer_BO> salesTarget_list;
        private int resource;
        LayoutInflater inflater;
        int Option;

        public OR_Adapter_Sales_Target(Context context, int resource, List<Sales_Target_Customer_BO> _list, int Option)
            : base(context, resource, _list)
        {
            _context = context;
            this.resource = resource;
            salesTarget_list = _list;
            this.Option = Option;
        }
        public override long GetItemId(int position)
        {
            return position;
        }
        public override int Count
        {
            get { return salesTarget_list.Count; }
        }
        /// <summary>
        /// Holds one row's text views; as a Java.Lang.Object it can be stored as a view tag.
        /// </summary>
        private class ViewHolder : Java.Lang.Object
        {
            public TextView _cust;
            public TextView _loc;
            public TextView _amount;
        }
        public override View GetView(int position, View _view, ViewGroup parent)
        {
            ViewHolder holder = null;
            if (inflater == null)
            {
                inflater = (LayoutInflater)_context.GetSystemService(Context.LayoutInflaterService);
            }

            if (_view == null)
            {
                _view = inflater.Inflate(resource, parent, false);
                holder = new ViewHolder();
                holder._loc = _view.FindViewById<TextView>(Resource.Id.LOrder_Ho_Txt_Location);
                holder._cust = _view.FindViewById<TextView>(Resource.Id.LOrder_Ho_Txt_cust);
                holder._amount = _view.FindViewById<TextView>(Resource.Id.LOrder_Ho_Txt_Amt);
                // Written and read under the same resource id key; the holder is built only for
                // newly inflated rows.
                _view.SetTag(Resource.Id.LOrder_Ho_Txt_Ref_No, holder);
            }
            holder = (ViewHolder)_view.GetTag(Resource.Id.LOrder_Ho_Txt_Ref_No);
            Sales_Target_Customer_BO target = salesTarget_list[position];

            holder._loc.Text = "Location : " + target._location_nm;
            holder._cust.Text = "Customer : " + target._customer_nm;
            // The amount string is converted by Convert_Decimal_Value and formatted with N2, which
            // gives two decimal places.
            holder._amount.Text = "Amount : " + new MyCommon_BLL().Convert_Decimal_Value(target._total_amt).ToString("N2");

            // The fade-in runs on every bind, recycled rows included.
            _view.StartAnimation(Android.Views.Animations.AnimationUtils.LoadAnimation(_context, Resource.Animation.fadein));
            return _view;
        }
    }
}
