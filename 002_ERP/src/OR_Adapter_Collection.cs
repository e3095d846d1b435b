/*
 * Fills list rows with collection records: reference, date, location, customer, payment mode,
 * receipt number, collector, amount and a colour-coded status. Each new row caches its text views
 * in a ViewHolder tag, recycled rows reuse them, and every bind plays the fadein animation on the
 * row. The amount string is turned into a number by MyCommon_BLL.Convert_Decimal_Value and written
 * with the N2 format.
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
    public class OR_Adapter_Collection : ArrayAdapter
    {
        Context _context;
        List<Collection_View_BO> _list;
        private int resource;
        LayoutInflater inflater;
        int Option;

        public OR_Adapter_Collection(Context context, int resource, List<Collection_View_BO> _list, int Option)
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
        /// Public access to the stored context. GetView gets the inflater through it on the first
        /// bind, so a value set here before that bind is the one used.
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
                holder._loc = _view.FindViewById<TextView>(Resource.Id.LOrder_Ho_Txt_Loca);
                holder._name = _view.FindViewById<TextView>(Resource.Id.LOrder_Ho_Txt_cust);
                holder._mode = _view.FindViewById<TextView>(Resource.Id.LOrder_Ho_Txt_Mode);
                holder._receipt = _view.FindViewById<TextView>(Resource.Id.LOrder_Ho_Txt_Rec);
                holder._by = _view.FindViewById<TextView>(Resource.Id.LOrder_Ho_Txt_By);
                holder._amt = _view.FindViewById<TextView>(Resource.Id.LOrder_Ho_Txt_Amt);
                holder._st = _view.FindViewById<TextView>(Resource.Id.LOrder_Ho_Txt_Status);
                // The holder is stored under a resource id tag key, and GetTag below reads it with
                // the same key.
                _view.SetTag(Resource.Id.LOrder_Ho_Txt_Cheq, holder);
            }
            // Runs for new and recycled rows alike, so the binding below always goes through the
            // holder.
            holder = (ViewHolder)_view.GetTag(Resource.Id.LOrder_Ho_Txt_Cheq);
            Collection_View_BO collection = _list[position];

            holder._refno.Text = "Ref. No. : " + collection._ref;
            holder._date.Text = "Date : " + collection._dt;
            holder._loc.Text = "Location : " + collection._loc;
            holder._name.Text = "Customer : " + collection._nm;
            holder._mode.Text = "Mode : " + collection._pnm;
            holder._receipt.Text = "Receipt No. : " + collection._rpt;
            holder._by.Text = "Collection By : " + collection._unm;
            // N2 writes two decimals with the current culture's group separators, so a value of
            // 1234.5 appears as 1,234.50 under an English culture.
            holder._amt.Text = "Amount : " + new MyCommon_BLL().Convert_Decimal_Value(collection._amt).ToString("N2");
            holder._st.Text = "Status : " + collection._st;
            // Status "2" and "3" each get their own colour; any other status is shown in black,
            // also on a recycled row that showed another status before.
            holder._st.SetTextColor(Android.Graphics.Color.ParseColor("#000000"));
            if (collection._st == "2")
            {
                holder._st.SetTextColor(Android.Graphics.Color.ParseColor("#0099ff"));
            }
            else if (collection._st == "3")
            {
                holder._st.SetTextColor(Android.Graphics.Color.ParseColor("#ff6699"));
            }

            // The fadein animation starts on every bind, so rows also fade in again when they
            // scroll back into view.
            _view.StartAnimation(Android.Views.Animations.AnimationUtils.LoadAnimation(_context, Resource.Animation.fadein));
            return _view;
        }
        /// <summary>
        /// Holds a row's text views; it derives from Java.Lang.Object so it can be set as a view
        /// tag.
        /// </summary>
        private class ViewHolder : Java.Lang.Object
        {
            public TextView _refno;
            public TextView _date;
            public TextView _name;
            public TextView _loc;
            public TextView _mode;
            public TextView _receipt;
            public TextView _by;
            public TextView _amt;
            public TextView _st;
        }
    }
}
