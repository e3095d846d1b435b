/*
 * Binds a user's task records to list rows showing date, status, task, feedback date and feedback.
 * Whether the status text contains "Pending" decides the row's look. Pending rows hide both
 * feedback lines and color the status purple; other rows show them and color it blue. Visibility
 * and color are set in both branches, so a recycled view matches the record it now shows.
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
    public class LT_Adapter_Listview_Task_Feedback : ArrayAdapter
    {
        //global values
        Context _context;
        /// <summary>
        /// Read by Count and GetView by position.
        /// </summary>
        List<LT_Task_View_BO> _list;
        int resource;
        LayoutInflater inflater;
        int Option;
        public LT_Adapter_Listview_Task_Feedback(Context _context, int resource, List<LT_Task_View_BO> _list, int Option) : base(_context, resource, _list)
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
            LT_Task_View_BO s = _list[position];
            if (inflater == null)
            {
                inflater = (LayoutInflater)_context.GetSystemService(Context.LayoutInflaterService);
            }
            if (_view == null)
            {
                _view = inflater.Inflate(resource, parent, false);
            }
            _view.FindViewById<TextView>(Resource.Id.txt_td).Text = "Date : " + s._td;
            _view.FindViewById<TextView>(Resource.Id.txt_st).Text = "Status : " + s._st;
            _view.FindViewById<TextView>(Resource.Id.txt_tm).Text = "Task : " + s._tm;
            _view.FindViewById<TextView>(Resource.Id.txt_fd).Text = "Feedback Date : " + s._fd;
            // The feedback texts are filled even for pending rows and are then hidden below.
            _view.FindViewById<TextView>(Resource.Id.txt_fm).Text = "Feedback : " + s._fm;

            // The test is a case-sensitive substring match, so "Pending Review" counts as pending
            // but "pending" does not; a null status would throw here.
            if (s._st.Contains("Pending"))
            {
                _view.FindViewById<TextView>(Resource.Id.txt_fd).Visibility = Android.Views.ViewStates.Gone;
                _view.FindViewById<TextView>(Resource.Id.txt_fm).Visibility = Android.Views.ViewStates.Gone;
                _view.FindViewById<TextView>(Resource.Id.txt_st).SetTextColor(Android.Graphics.Color.ParseColor("#cc00ff"));

            }
            else
            {
                // Shown again explicitly because a recycled row may come from a pending record.
                _view.FindViewById<TextView>(Resource.Id.txt_fd).Visibility = Android.Views.ViewStates.Visible;
                _view.FindViewById<TextView>(Resource.Id.txt_fm).Visibility = Android.Views.ViewStates.Visible;
                _view.FindViewById<TextView>(Resource.Id.txt_st).SetTextColor(Android.Graphics.Color.ParseColor("#0066ff"));
            }

            return _view;
        }
    }
}
