/*
 * Binds support requests to list rows showing reference, support date and message, and feedback
 * date and message. A row's status comes from the feedback message. A blank message after trimming
 * means Pending in purple with the feedback lines hidden; any other message means Received in blue
 * with them shown. Both branches set visibility explicitly, so a recycled view carries no state
 * over from the row it showed before.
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
    public class LT_Adapter_Listview_Support_Search : ArrayAdapter
    {
        //global values
        Context _context;
        List<LT_Support_BO> _list;
        int resource;
        LayoutInflater inflater;
        int Option;
        public LT_Adapter_Listview_Support_Search(Context _context, int resource, List<LT_Support_BO> _list, int Option) : base(_context, resource, _list)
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
            LT_Support_BO s = _list[position];
            if (inflater == null)
            {
                inflater = (LayoutInflater)_context.GetSystemService(Context.LayoutInflaterService);
            }
            if (_view == null)
            {
                _view = inflater.Inflate(resource, parent, false);
            }

            _view.FindViewById<TextView>(Resource.Id.txt_date_to).Text = " : " + s._rfn;
            _view.FindViewById<TextView>(Resource.Id.txt_support_title).Text = "Support Date : " + s._sd;
            _view.FindViewById<TextView>(Resource.Id.txt_support_description).Text = "Support Message : " + s._sm;
            _view.FindViewById<TextView>(Resource.Id.txt_feedback_date).Text = "Feedback Date : " + s._fd;
            _view.FindViewById<TextView>(Resource.Id.txt_feedback_description).Text = "Feedback Message  :" + s._fm;
            // Trim makes whitespace-only feedback such as "  " count as none; the message must not
            // be null, since Trim is called on it.
            if (s._fm.Trim() == "")
            {
                // Pending rows show the status in purple and hide the feedback date and message.
                _view.FindViewById<TextView>(Resource.Id.txt_st).Text = "Status : Pending";
                _view.FindViewById<TextView>(Resource.Id.txt_st).SetTextColor(Android.Graphics.Color.ParseColor("#cc00ff"));
                _view.FindViewById<TextView>(Resource.Id.txt_feedback_date).Visibility = Android.Views.ViewStates.Gone;
                _view.FindViewById<TextView>(Resource.Id.txt_feedback_description).Visibility = Android.Views.ViewStates.Gone;
            }
            else
            {
                // Visible is set again here because a recycled view may have had these lines
                // hidden by a pending row.
                _view.FindViewById<TextView>(Resource.Id.txt_st).Text = "Status : Received";
                _view.FindViewById<TextView>(Resource.Id.txt_st).SetTextColor(Android.Graphics.Color.ParseColor("#0066ff"));
                _view.FindViewById<TextView>(Resource.Id.txt_feedback_date).Visibility = Android.Views.ViewStates.Visible;
                _view.FindViewById<TextView>(Resource.Id.txt_feedback_description).Visibility = Android.Views.ViewStates.Visible;
            }
            return _view;
        }
    }
}
