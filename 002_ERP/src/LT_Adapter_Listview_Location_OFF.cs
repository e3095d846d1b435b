/*
 * Binds each GPS-off record to a list row that shows the start time, end time and duration of the
 * period. The adapter keeps its list, layout id and one cached inflater. A recycled row view is
 * reused and its three texts are overwritten.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Locations;
using Android.Views;
using Android.Widget;
using BO;
using Java.IO;
using Java.Lang;
using ObjectType = Java.Lang.Object;
namespace ERP
{
    public class LT_Adapter_Listview_Location_OFF : ArrayAdapter
    {
        //global values
        Context _context;
        /// <summary>
        /// Read by Count and GetView; positions index straight into it.
        /// </summary>
        List<LT_GPS_Info_BO> _list;
        int resource;
        LayoutInflater inflater;
        int Option;
        public LT_Adapter_Listview_Location_OFF(Context _context, int resource, List<LT_GPS_Info_BO> _list, int Option) : base(_context, resource, _list)
        {
            this._context = _context;
            this.resource = resource;
            this._list = _list;
            this.Option = Option;
        }
        /// <summary>
        /// Ids are the row positions.
        /// </summary>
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
            LT_GPS_Info_BO s = _list[position];
            if (inflater == null)
            {
                // Fetched on the first bind and reused for every later row.
                inflater = (LayoutInflater)_context.GetSystemService(Context.LayoutInflaterService);
            }
            if (_view == null)
            {
                // Only a missing row is inflated; a recycled one keeps its layout.
                _view = inflater.Inflate(resource, parent, false);
            }
            _view.FindViewById<TextView>(Resource.Id.txt_time_st).Text = "From : " + s._st;
            _view.FindViewById<TextView>(Resource.Id.txt_time_et).Text = "To   : " + s._et;
            _view.FindViewById<TextView>(Resource.Id.txt_duration).Text = "Duration : " + s._dur;
            return _view;
        }
    }
}
