/*
 * Shows LT_Customer_View_BO items as rows of customer name, address and location, each behind a
 * label. GetView inflates the layout only when no recycled view comes in and caches the three text
 * views in a ViewHolder stored on the row under Resource.Id.holder. It fills them from the item at
 * the given position on every call, so a reused row never keeps an earlier customer's text.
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
    /// <summary>
    /// Adapter that binds short customer rows (name, address, location) to one customer layout.
    /// </summary>
    public class LT_Adapter_Listview_Customer_Short : ArrayAdapter
    {
        Context _context;
        List<LT_Customer_View_BO> _lists;

        /// <summary>
        /// This layout id is passed to the base adapter too, and it is read-only, so every row uses
        /// the same layout.
        /// </summary>
        readonly int resource;
        LayoutInflater inflater;
        int Option;
        public LT_Adapter_Listview_Customer_Short(Context context, int resource, List<LT_Customer_View_BO> _lists, int Option) : base(context, resource, _lists)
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
                v_h_._name = _view.FindViewById<TextView>(Resource.Id.p_customer_name);
                v_h_._address = _view.FindViewById<TextView>(Resource.Id.customer_address);
                v_h_._location = _view.FindViewById<TextView>(Resource.Id.customer_location);
                _view.SetTag(Resource.Id.holder, v_h_);
            }
            // The holder is taken from the tag whether the row was just inflated or recycled, so
            // both paths bind the same way.
            v_h_ = (ViewHolder)_view.GetTag(Resource.Id.holder);

            LT_Customer_View_BO _ft = _lists[position];

            v_h_._name.Text = "Customer : " + _ft._cnm;
            v_h_._address.Text = "Address : " + _ft._cad;
            v_h_._location.Text = "Location : " + _ft._lnm;
            return _view;
        }
        /// <summary>
        /// Extends Java.Lang.Object because SetTag stores only Java objects.
        /// </summary>
        private class ViewHolder : Java.Lang.Object
        {
            public TextView _name;
            public TextView _address;
            public TextView _location;
        }
    }
}
