/*
 * Binds task records to list rows showing date, task text and reference, plus a second line whose
 * meaning depends on Option. With any Option other than 2, that line shows _xml as an officer
 * count. With Option 2, the same field is read as a boolean through Convert_Bool_Value and shown
 * as Done in blue or Pending in purple.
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
    public class LT_Adapter_Listview_Task_Assign_Search : ArrayAdapter
    {
        //global values
        Context _context;
        List<LT_Task_BO> _list;
        int resource;
        LayoutInflater inflater;
        /// <summary>
        /// Chooses the row mode tested in GetView; the value 2 turns the officer line into a status
        /// line.
        /// </summary>
        int Option;
        public LT_Adapter_Listview_Task_Assign_Search(Context _context, int resource, List<LT_Task_BO> _list, int Option) : base(_context, resource, _list)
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
            LT_Task_BO s = _list[position];
            if (inflater == null)
            {
                inflater = (LayoutInflater)_context.GetSystemService(Context.LayoutInflaterService);
            }
            if (_view == null)
            {
                _view = inflater.Inflate(resource, parent, false);
            }
            _view.FindViewById<TextView>(Resource.Id.txt_title).Text = "Date : " + s._td;          
            // Set first as an officer count; with Option 2 this text is replaced below.
            _view.FindViewById<TextView>(Resource.Id.txt_bay).Text = "Total Officer(s) : " + s._xml;          
            _view.FindViewById<TextView>(Resource.Id.txt_tm).Text = "Task : " + s._tm;
            _view.FindViewById<TextView>(Resource.Id.txt_date_to).Text = s._rfn;

            if (Option == 2)
            {
                // A value that Convert_Bool_Value treats as true yields "Status : Done" in blue;
                // any other value yields "Status : Pending" in purple.
                if (new MyCommon_BLL().Convert_Bool_Value(s._xml))
                {
                    _view.FindViewById<TextView>(Resource.Id.txt_bay).Text = "Status : Done";
                    _view.FindViewById<TextView>(Resource.Id.txt_bay).SetTextColor(Android.Graphics.Color.ParseColor("#0066ff"));
                }
                else
                {
                    _view.FindViewById<TextView>(Resource.Id.txt_bay).Text = "Status : Pending";
                    _view.FindViewById<TextView>(Resource.Id.txt_bay).SetTextColor(Android.Graphics.Color.ParseColor("#cc00ff"));
                }
            }            
            return _view;
        }
    }
}
