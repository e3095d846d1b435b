/*
 * Fills a visit row from each LT_Visit_BO: customer, date, purpose and feedback behind labels,
 * plus the reference on its own. The layout is inflated only when no recycled view is passed in,
 * and every text view is found and set again on each call.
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
    /// Adapter for customer visit rows. Every field is set on each bind, so recycled rows need no
    /// reset.
    /// </summary>
    public class LT_Adapter_Listview_Customer_Visit : ArrayAdapter
    {
        //global values
        Context _context;
        List<LT_Visit_BO> _list;
        int resource;
        LayoutInflater inflater;
        int Option;
        public LT_Adapter_Listview_Customer_Visit(Context _context, int resource, List<LT_Visit_BO> _list, int Option) : base(_context, resource, _list)
        {
            this._context = _context;
            this.resource = resource;
            this._list = _list;
            this.Option = Option;
        }
        public override long GetItemId(int position)
        {
            return position;
        }
        /// <summary>
        /// Counts the adapter's own list, which is the same object given to the base class.
        /// </summary>
        public override int Count
        {
            get { return _list.Count; }
        }
        public override View GetView(int position, View _view, ViewGroup parent)
        {
            LT_Visit_BO s = _list[position];
            if (inflater == null)
            {
                // The inflater is looked up once and kept for later rows.
                inflater = (LayoutInflater)_context.GetSystemService(Context.LayoutInflaterService);
            }
            // A recycled row is used as it stands. All five texts are overwritten below, so
            // nothing of the earlier visit stays.
            if (_view == null)
            {
                _view = inflater.Inflate(resource, parent, false);
            }

            _view.FindViewById<TextView>(Resource.Id.txt_title).Text = "Customer : " + s._cnm;
            _view.FindViewById<TextView>(Resource.Id.txt_date).Text = "Date : " + s._vdt;
            _view.FindViewById<TextView>(Resource.Id.txt_desc).Text = "Purpose : " + s._desc;
            _view.FindViewById<TextView>(Resource.Id.txt_feedback).Text = "Feedback : " + s._fed;
            _view.FindViewById<TextView>(Resource.Id.txt_ref).Text = s._ref;

            return _view;
        }
    }
}
