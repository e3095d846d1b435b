/*
 * Shows each LT_Notification_BO as a row of date, subject and message. A layout is inflated only
 * when no recycled view is given, and all three texts are set on every bind.
 */
using System.Collections.Generic;
using Android.Content;
using Android.Views;
using Android.Widget;
using BO;
namespace ERP
{
    /// <summary>
    /// Adapter for notification rows: date, subject and message; a new one is marked so.
    /// </summary>
    public class LT_Adapter_Listview_Notification : ArrayAdapter
    {
        //global values
        Context _context;
        List<LT_Notification_BO> _list;
        int resource;
        LayoutInflater inflater;
        int Option;
        public LT_Adapter_Listview_Notification(Context _context, int resource, List<LT_Notification_BO> _list, int Option) : base(_context, resource, _list)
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
        public override int Count
        {
            get { return _list.Count; }
        }
        public override View GetView(int position, View _view, ViewGroup parent)
        {
            LT_Notification_BO s = _list[position];
            if (inflater == null)
            {
                // Created on the first bind and reused for every later row.
                inflater = (LayoutInflater)_context.GetSystemService(Context.LayoutInflaterService);
            }
            if (_view == null)
            {
                _view = inflater.Inflate(resource, parent, false);
            }

            // Only a _new value of exactly "1" adds the marker. For example, "1" gives the date
            // followed by two spaces and "(New)", while "0", null or any other value gives the
            // date alone.
            _view.FindViewById<TextView>(Resource.Id.txt_date).Text = s._dt + (s._new == "1" ? "  (New)" : "");
            _view.FindViewById<TextView>(Resource.Id.txt_title).Text = s._sub;
            _view.FindViewById<TextView>(Resource.Id.txt_desc).Text = s._mes;

            return _view;
        }
    }
}
