/*
 * Binds travel expense records to list rows showing date, amount, address, purpose, transport
 * mode, traveller and the record's unique id. Each bind rewrites all seven texts on a fresh or
 * recycled row view, and the inflater is fetched once and cached.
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
    public class LT_Adapter_Listview_Travelling : ArrayAdapter
    {
        //global values
        Context _context;
        /// <summary>
        /// Count and GetView read this list, and positions index into it directly.
        /// </summary>
        List<LT_Travelling_BO> _list;
        int resource;
        LayoutInflater inflater;
        int Option;
        public LT_Adapter_Listview_Travelling(Context _context, int resource, List<LT_Travelling_BO> _list, int Option) : base(_context, resource, _list)
        {
            this._context = _context;
            this.resource = resource;
            this._list = _list;
            this.Option = Option;
        }
        /// <summary>
        /// Ids are row positions.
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
            LT_Travelling_BO s = _list[position];
            if (inflater == null)
            {
                inflater = (LayoutInflater)_context.GetSystemService(Context.LayoutInflaterService);
            }
            if (_view == null)
            {
                // Only a missing row is inflated; a recycled one is reused with its texts
                // overwritten below.
                _view = inflater.Inflate(resource, parent, false);
            }

            _view.FindViewById<TextView>(Resource.Id.txt_title).Text = "Date : " + s._dt;
            _view.FindViewById<TextView>(Resource.Id.txt_desc).Text = "Amount : " + s._amt;
            _view.FindViewById<TextView>(Resource.Id.txt_add).Text = "Address : " + s._add;
            _view.FindViewById<TextView>(Resource.Id.txt_pur).Text = "Purpose : " + s._pur;
            _view.FindViewById<TextView>(Resource.Id.txt_mode).Text = "Transport : " + s._tns;
            _view.FindViewById<TextView>(Resource.Id.txt_by).Text = "Travel By : " + s._eby;
            // The txt_add_date view receives _uni_id, without a label.
            _view.FindViewById<TextView>(Resource.Id.txt_add_date).Text = s._uni_id;

            return _view;
        }     
    }
}
