/*
 * Binds supplier payment records to list rows, showing the reference number, date, supplier name,
 * payment mode, entry user, amount and a status line. A new row gets a ViewHolder of cached text
 * views stored as a tag, and a recycled row fetches it back, so each bind only sets texts. The
 * inflater is obtained through the Context1 property on the first bind and kept.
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
    public class OR_Adapter_Supplier_Payment : ArrayAdapter
    {
        Context _context;
        List<Payment_BO> _list;
        private int resource;
        LayoutInflater inflater;
        int Option;

        public OR_Adapter_Supplier_Payment(Context context, int resource, List<Payment_BO> _list, int Option)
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
        /// Property over the stored context. The inflater is fetched through it on the first bind
        /// only, so changing the context later does not change the inflater.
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
                holder._mode = _view.FindViewById<TextView>(Resource.Id.LOrder_Ho_Txt_Mode);
                holder._by = _view.FindViewById<TextView>(Resource.Id.LOrder_Ho_Txt_By);
                holder._amt = _view.FindViewById<TextView>(Resource.Id.LOrder_Ho_Txt_Amt);
                holder._add = _view.FindViewById<TextView>(Resource.Id.LOrder_Ho_Txt_Add);
                // The tag key used here must match the GetTag call below, or the holder read back
                // would be null.
                _view.SetTag(Resource.Id.LOrder_Ho_Txt_Cheq, holder);
            }
            holder = (ViewHolder)_view.GetTag(Resource.Id.LOrder_Ho_Txt_Cheq);
            Payment_BO payment = _list[position];

            holder._refno.Text = "Ref. No. : " + payment._ref_no;
            holder._date.Text = "Date : " + payment._date;
            holder._name.Text = "Name : " + payment._snm;
            holder._mode.Text = "Mode : " + payment._mod_nm;
            holder._by.Text = "Entry By : " + payment._entry_by;
            // The amount text comes from Convert_Decimal_Value applied to the _amt string, then
            // the N2 format, which writes two decimals with group separators.
            holder._amt.Text = "Amount : " + new MyCommon_BLL().Convert_Decimal_Value(payment._amt).ToString("N2");
            // The status line is filled from the record's _add field.
            holder._add.Text = "Status : " + payment._add;

            return _view;
        }
        /// <summary>
        /// Caches one row's text views; it derives from Java.Lang.Object so it can be stored with
        /// SetTag.
        /// </summary>
        private class ViewHolder : Java.Lang.Object
        {
            public TextView _refno;
            public TextView _date;
            public TextView _name;
            public TextView _mode;
            public TextView _by;
            public TextView _amt;
            public TextView _add;
        }
    }
}
