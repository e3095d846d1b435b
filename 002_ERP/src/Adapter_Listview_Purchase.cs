/*
 * Binds a list of Billing_BO records to the rows of a list view. The constructor stores the
 * context, the row layout id and the list, and GetView fills one row per position from the
 * matching record, putting fixed labels in front of the package name and the description. A row
 * view passed back by the list view is reused rather than inflated again, and the inflater is
 * fetched once, on the first bind.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Net;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using BO;

namespace ERP
{
    public class Adapter_Listview_Purchase : ArrayAdapter
    {
        Context c;
        List<Billing_BO> _lists;
        private int resource;
        LayoutInflater inflater;
        int Option;

        public event EventHandler ItemButtonClick;

        public Adapter_Listview_Purchase(Context context, int resource, List<Billing_BO> _lists, int Option)
            : base(context, resource, _lists)
        {
            c = context;
            this.resource = resource;
            this._lists = _lists;
            this.Option = Option;
        }

        /// <summary>
        /// The row id is the position itself, so a record's id changes when items are inserted
        /// before it or the list is reordered.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }

        /// <summary>
        /// Counts the list held by this adapter, and GetView indexes the same list, so the two stay
        /// in step.
        /// </summary>
        public override int Count
        {
            get { return _lists.Count; }
        }

        public override View GetView(int position, View _view, ViewGroup parent)
        {
            Billing_BO orderR = _lists[position];

            if (inflater == null)
            {
                inflater = (LayoutInflater)c.GetSystemService(Context.LayoutInflaterService);
            }

            if (_view == null)
            {
                _view = inflater.Inflate(resource, parent, false);
            }

            _view.FindViewById<TextView>(Resource.Id.Dlist_task_txt_no_day).Text = orderR._no_officer;
            _view.FindViewById<TextView>(Resource.Id.Dlist_task_txt_dt).Text = orderR._module_name;
            _view.FindViewById<TextView>(Resource.Id.LDList_Vw_txt_Name).Text = "Package : " + orderR._name;
            _view.FindViewById<TextView>(Resource.Id.LDList_Vw_txt_Desc).Text = "Description : " + orderR._desc;
            // The amount block is shown only for a record whose amount is not the empty string; a
            // null amount also passes this test and is shown.
            if (orderR._amount != "")
            {
                _view.FindViewById<LinearLayout>(Resource.Id.lnrLayout3).Visibility = ViewStates.Visible;
                _view.FindViewById<TextView>(Resource.Id.LOrder_Ho_Txt_Amt_Type).Text = orderR._amount_type;
                _view.FindViewById<TextView>(Resource.Id.LOrder_Ho_Txt_Amt).Text = orderR._amount;
            }
            return _view;
        }
    }
}
