/*
 * Binds OR_Supplier_BO items to rows showing supplier id, amount, name, address, contact number
 * and contact person. GetView inflates a row only when no recycled one is passed in and caches its
 * six TextViews in a ViewHolder tagged under Resource.Id.tv_ref. Every call overwrites all six
 * texts from the item at that position, so nothing from a row's earlier item remains.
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
    public class LT_Adapter_Listview_Supplier_Opening : ArrayAdapter
    {
        Context _context;
        List<OR_Supplier_BO> _lists;
        readonly int resource;
        LayoutInflater inflater;
        int Option;
        public LT_Adapter_Listview_Supplier_Opening(Context context, int resource, List<OR_Supplier_BO> _lists, int Option) : base(context, resource, _lists)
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
            if (inflater == null)
            {
                inflater = (LayoutInflater)_context.GetSystemService(Service.LayoutInflaterService);
            }
            if (_view == null)
            {
                _view = inflater.Inflate(resource, parent, false);
                v_h_ = new ViewHolder();

                v_h_.tv_ref = _view.FindViewById<TextView>(Resource.Id.tv_ref);
                v_h_.tv_amount = _view.FindViewById<TextView>(Resource.Id._amount);
                v_h_.tv_name = _view.FindViewById<TextView>(Resource.Id.p_customer_name);
                v_h_.tv_address = _view.FindViewById<TextView>(Resource.Id.customer_address);
                v_h_.tv_number = _view.FindViewById<TextView>(Resource.Id.customer_number);
                v_h_.tv_person = _view.FindViewById<TextView>(Resource.Id.customer_person);

                // A keyed tag needs a resource id as its key and a Java object as its value, which
                // is why ViewHolder has a Java.Lang.Object base. The GetTag below uses the same
                // key.
                _view.SetTag(Resource.Id.tv_ref, v_h_);
            }
            v_h_ = (ViewHolder)_view.GetTag(Resource.Id.tv_ref);

            OR_Supplier_BO _ft = _lists[position];
            v_h_.tv_ref.Text = _ft._sid;
            // _amt is assigned directly, with no label or number formatting.
            v_h_.tv_amount.Text = _ft._amt;
            v_h_.tv_name.Text = "Name : " + _ft._snm;
            v_h_.tv_address.Text = "Address : " + _ft._add;
            v_h_.tv_number.Text = "Contact Number : " + _ft._mob;
            v_h_.tv_person.Text = "Contact Person : " + _ft._pnm;
            return _view;
        }

        /// <summary>
        /// Caches the six TextViews found when the row is inflated.
        /// </summary>
        private class ViewHolder : Java.Lang.Object
        {
            public TextView tv_ref;
            public TextView tv_amount;
            public TextView tv_name;
            public TextView tv_address;
            public TextView tv_number;
            public TextView tv_person;
        }
    }
}
