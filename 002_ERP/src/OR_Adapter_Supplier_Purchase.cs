/*
 * Binds supplier purchase records to list rows, showing the reference, date, supplier name,
 * warehouse and amount. The first bind of a row inflates the layout and caches its five text views
 * in a ViewHolder tag. Later binds of the same view only reset the texts.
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
    public class OR_Adapter_Supplier_Purchase : ArrayAdapter
    {
        Context _context;
        List<Purchase_BO> _list;
        private int resource;
        LayoutInflater inflater;
        int Option;

        public OR_Adapter_Supplier_Purchase(Context context, int resource, List<Purchase_BO> _list, int Option)
            : base(context, resource, _list)
        {
            _context = context;
            this.resource = resource;
            this._list = _list;
            this.Option = Option;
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
        /// Wraps the stored context; GetView gets the inflater through it once, on the first bind.
        /// </summary>
        public Context Context1 { get => _context; set => _context = value; }

        public override View GetView(int position, View _view, ViewGroup parent)
        {
            ViewHolder holder = null;
            if (inflater == null)
            {
                inflater = (LayoutInflater)Context1.GetSystemService(Context.LayoutInflaterService);
            }

            if (_view == null)
            {
                _view = inflater.Inflate(resource, parent, false);
                holder = new ViewHolder();
                holder._refno = _view.FindViewById<TextView>(Resource.Id.LOrder_Ho_Txt_Ref_No);
                holder._date = _view.FindViewById<TextView>(Resource.Id.LOrder_Ho_Txt_Date);
                holder._name = _view.FindViewById<TextView>(Resource.Id.LOrder_Ho_Txt_Sup);
                holder._amt = _view.FindViewById<TextView>(Resource.Id.LOrder_Ho_Txt_Amt);
                holder._wh = _view.FindViewById<TextView>(Resource.Id.LOrder_Ho_Txt_WH);
                // The holder is stored with a resource id as the tag key, and the same id is used
                // to read it back below.
                _view.SetTag(Resource.Id.LOrder_Ho_Txt_Ref_No, holder);
            }
            // Reached for every row, so new and recycled views are bound the same way.
            holder = (ViewHolder)_view.GetTag(Resource.Id.LOrder_Ho_Txt_Ref_No);
            Purchase_BO purchase = _list[position];

            holder._refno.Text = "Ref. No. : " + purchase._ref;
            holder._date.Text = "Date : " + purchase._date;
            holder._name.Text = "Name : " + purchase._snm;
            holder._wh.Text = "Warehouse : " + purchase._wh_nm;
            // Convert_Decimal_Value turns the _amount string into a number, and N2 prints it with
            // two decimals, for example 2500 as 2,500.00 under an English culture.
            holder._amt.Text = "Amount : " + new MyCommon_BLL().Convert_Decimal_Value(purchase._amount).ToString("N2");

            return _view;
        }
        /// <summary>
        /// Holds the five text views of one row; it derives from Java.Lang.Object so it can be
        /// attached as a view tag.
        /// </summary>
        private class ViewHolder : Java.Lang.Object
        {
            public TextView _refno;
            public TextView _date;
            public TextView _name;
            public TextView _amt;
            public TextView _wh;
        }
    }
}
