/*
 * Binds OR_Product_BO items to list rows showing product id, quantity, name, type and unit. Rows
 * are recycled, and a ViewHolder saved on each row under the Resource.Id.tv_prdid tag key lets
 * GetView skip the five child view lookups once a row has been inflated. Each call then writes the
 * item at that position into the cached views.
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
    public class LT_Adapter_Listview_Product_Opening : ArrayAdapter
    {
        Context _context;
        List<OR_Product_BO> _lists;

        readonly int resource;
        LayoutInflater inflater;
        int Option;

        public LT_Adapter_Listview_Product_Opening(Context context, int resource, List<OR_Product_BO> _lists, int Option) : base(context, resource, _lists)
        {
            this._context = context;
            this.resource = resource;
            this._lists = _lists;
            this.Option = Option;
        }

        /// <summary>
        /// Ids are just positions, so they shift when items are inserted into or removed from the
        /// list.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }

        /// <summary>
        /// Reads the same list given to the base adapter, so changes to that list show up in Count
        /// once the adapter is notified.
        /// </summary>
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

                v_h_.tv_prdid = _view.FindViewById<TextView>(Resource.Id.tv_prdid);
                v_h_.tv_qty = _view.FindViewById<TextView>(Resource.Id.p_qty);
                v_h_.tv_name = _view.FindViewById<TextView>(Resource.Id.p_customer_name);
                v_h_.tv_type = _view.FindViewById<TextView>(Resource.Id.p_type_name);
                v_h_.tv_unit = _view.FindViewById<TextView>(Resource.Id.p_unit_name);

                // Android requires a resource id as the key for a keyed tag. The GetTag call below
                // must use this same key.
                _view.SetTag(Resource.Id.tv_prdid, v_h_);
            }
            v_h_ = (ViewHolder)_view.GetTag(Resource.Id.tv_prdid);


            OR_Product_BO _ft = _lists[position];


            v_h_.tv_prdid.Text = _ft._pid;
            // _qty is written without a label or formatting, so a quantity of 5 shows as 5.
            v_h_.tv_qty.Text = _ft._qty.ToString();
            v_h_.tv_name.Text = "Name : " + _ft._pnm;
            v_h_.tv_type.Text = "Type : " + _ft._tnm;
            v_h_.tv_unit.Text = "Unit : " + _ft._unm;
            return _view;
        }

        /// <summary>
        /// Caches the five TextViews found when the row is inflated.
        /// </summary>
        private class ViewHolder : Java.Lang.Object
        {
            public TextView tv_prdid;
            public TextView tv_qty;
            public TextView tv_name;
            public TextView tv_type;
            public TextView tv_unit;
        }
    }
}
