/*
 * Fills supplier rows from OR_Supplier_BO items without a view holder. GetView inflates a row only
 * when no recycled one is passed in, and it looks up each TextView by id on every call. It writes
 * the item's id, a running serial number, the name, address, contact details and status.
 */
using System;
using Android.Content;
using Android.Views;
using Android.Widget;
using System.Collections.Generic;
using BO;
using Android.App;

namespace ERP
{
    public class LT_Adapter_Listview_Supplier : ArrayAdapter
    {
        Context c;
        List<BO.OR_Supplier_BO> _lists;
        readonly int resource;
        LayoutInflater inflater;
        int Option;
        public event EventHandler ItemButtonClick;
        public LT_Adapter_Listview_Supplier(Context context, int resource, List<BO.OR_Supplier_BO> _lists, int Option) : base(context, resource, _lists)
        {
            c = context;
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
            // The item is read before any view work, so a position outside the list throws before
            // a row is inflated.
            OR_Supplier_BO _ft = _lists[position];

            if (inflater == null)
            {
                inflater = (LayoutInflater)c.GetSystemService(Service.LayoutInflaterService);
            }
            if (_view == null)
            {
                _view = inflater.Inflate(resource, parent, false);
            }

            _view.FindViewById<TextView>(Resource.Id.tv_ref).Text = _ft._sid;
            // The serial number is one-based: position 0 shows S.N : 1 and position 9 shows S.N :
            // 10.
            _view.FindViewById<TextView>(Resource.Id.Bank_Name).Text = "S.N : " + (position + 1).ToString();
            _view.FindViewById<TextView>(Resource.Id.p_customer_name).Text = "Name : " + _ft._snm;
            _view.FindViewById<TextView>(Resource.Id.customer_address).Text = "Address : " + _ft._add;
            _view.FindViewById<TextView>(Resource.Id.customer_number).Text = "Contact Number : " + _ft._mob;
            _view.FindViewById<TextView>(Resource.Id.customer_person).Text = "Contact Person : " + _ft._pnm;
            _view.FindViewById<TextView>(Resource.Id.opReport_TranStatus).Text = "Status : " + _ft._st_a;
            return _view;
        }
    }
}
