/*
 * Binds task records to list rows showing date, status, assigner, task and reference. Here the
 * _xml field is displayed as the status text and also tested to pick its color: purple when it
 * contains "Pending", blue otherwise.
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
using System.Linq;
using ObjectType = Java.Lang.Object;
namespace ERP
{
    public class LT_Adapter_Listview_Task_Feedback_Search : ArrayAdapter
    {
        //global values
        Context _context;
        List<LT_Task_BO> _list;
        int resource;
        LayoutInflater inflater;
        int Option;
        public LT_Adapter_Listview_Task_Feedback_Search(Context _context, int resource, List<LT_Task_BO> _list, int Option) : base(_context, resource, _list)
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

            LT_Task_BO s = _list[position];
            if (inflater == null)
            {
                inflater = (LayoutInflater)_context.GetSystemService(Context.LayoutInflaterService);
            }
            if (_view == null)
            {
                _view = inflater.Inflate(resource, parent, false);
            }
            _view.FindViewById<TextView>(Resource.Id.txt_title).Text =  "Date : " + s._td;
            _view.FindViewById<TextView>(Resource.Id.txt_st).Text = "Status : " + s._xml;
            _view.FindViewById<TextView>(Resource.Id.txt_belt).Text = "Assigned By : " + s._tb;
            _view.FindViewById<TextView>(Resource.Id.txt_tm).Text = "Task : " + s._tm;
            _view.FindViewById<TextView>(Resource.Id.txt_date_to).Text = s._rfn;
            // The color is chosen on every bind, so "Pending" gives #cc00ff and "Completed" gives
            // #0066ff, and a recycled view never keeps the previous row's color; the match is
            // case-sensitive.
            _view.FindViewById<TextView>(Resource.Id.txt_st).SetTextColor((s._xml.Contains("Pending")) ? Android.Graphics.Color.ParseColor("#cc00ff") : Android.Graphics.Color.ParseColor("#0066ff"));
            return _view;
        }
    }
}
