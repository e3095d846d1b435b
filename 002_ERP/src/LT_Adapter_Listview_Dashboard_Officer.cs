/*
 * Shows dashboard officer records in a list view, one row per LT_Dashboard_Detail_BO, and lets
 * each row's check box write its state back into that record's _ha flag. A row view is inflated
 * once and its child views are cached in a ViewHolder stored as a view tag, so recycled rows skip
 * the lookups. The constructor reads the current user's own info from the local database. Its _cc
 * value is passed with each record's _id to build the photo URL that ImageHelper loads into the
 * row.
 */
using ERP;
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Net;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Plugin.CurrentActivity;
using BO;

namespace ERP
{
    public class LT_Adapter_Listview_Dashboard_Officer : ArrayAdapter
    {
        Context _context;
        List<LT_Dashboard_Detail_BO> _list;
        private int resource;
        LayoutInflater inflater;
        string Option;

        LT_User_Access_BO _me = new LT_User_Access_BO();

        public LT_Adapter_Listview_Dashboard_Officer(Context _context, int resource, List<LT_Dashboard_Detail_BO> _list, string Option)
            : base(_context, resource, _list)
        {
            this._context = _context;
            this.resource = resource;
            this._list = _list;
            this.Option = Option;

            _me = new DataBase().LT_User_Own_Info_Select();
        }

        #region - - - - - - View Holder - - - - - - 

        /// <summary>
        /// Caches the child views of one row; it derives from Java.Lang.Object so it can be stored
        /// on the Android view with SetTag.
        /// </summary>
        private class ViewHolder : Java.Lang.Object
        {
            public TextView _name;
            public TextView _desig;
            public TextView _dept;
            public TextView _loc;
            public TextView _address;
            public TextView _mobile;
            public TextView _time;
            public FFImageLoading.Views.ImageViewAsync _user_image;
            public CheckBox _checkbox;
        }
        #endregion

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
            ViewHolder holder = null;
            if (inflater == null)
            {
                inflater = (LayoutInflater)_context.GetSystemService(Context.LayoutInflaterService);
            }
            if (_view == null)
            {
                _view = inflater.Inflate(resource, parent, false);
                holder = new ViewHolder();
                holder._name = _view.FindViewById<TextView>(Resource.Id.LDList_Vw_txt_Name);
                holder._desig = _view.FindViewById<TextView>(Resource.Id.LDList_Vw_txt_Desig);
                holder._dept = _view.FindViewById<TextView>(Resource.Id.LDList_Vw_txt_Dep);
                holder._loc = _view.FindViewById<TextView>(Resource.Id.LDList_Vw_txt_Loc);
                holder._address = _view.FindViewById<TextView>(Resource.Id.LOrder_Ho_Txt_Add);
                holder._mobile = _view.FindViewById<TextView>(Resource.Id.LDList_Vw_txt_Mobile);
                holder._time = _view.FindViewById<TextView>(Resource.Id.LDList_Vw_txt_Last_Time);
                holder._checkbox = _view.FindViewById<CheckBox>(Resource.Id.Dlist_task_ckhk_status);
                holder._user_image = _view.FindViewById<FFImageLoading.Views.ImageViewAsync>(Resource.Id.Dlist_task_Img);
                // The holder is stored with a resource id as the tag key, and the read below must
                // use the same key.
                _view.SetTag(Resource.Id.LOrder_Ho_Txt_Cheq, holder);
            }

            // Runs for both new and recycled rows, so every bind below works through the cached
            // views.
            holder = (ViewHolder)_view.GetTag(Resource.Id.LOrder_Ho_Txt_Cheq);

            LT_Dashboard_Detail_BO _profile = _list[position];

            holder._name.Text = _profile._nm + " | " + _profile._id;
            holder._desig.Text = _profile._dg;
            holder._dept.Text = _profile._dp;
            holder._loc.Text = _profile._lo;
            holder._address.Text = "Address : " + _profile._ad;
            holder._mobile.Text = _profile._mo;
            holder._time.Text = "Last Time : " + _profile._tm;
            holder._checkbox.Checked = _profile._ha;
            // The position stored in the tag lets the shared click handler find the record to
            // update, because a recycled check box moves between positions.
            holder._checkbox.Tag = position;

            // Removing before adding leaves one handler on a recycled check box instead of adding
            // one more on each bind.
            holder._checkbox.Click -= CheckBox_Checked_Changed;
            holder._checkbox.Click += CheckBox_Checked_Changed;

            // A failure while building the URL or loading the photo is caught and ignored, so the
            // row is still returned with its text filled.
            try
            {
                string user_image_url = new MyCommon_BLL().Get_User_Image_URL_UserId(_profile._id, _me._cc);
                new ImageHelper().Load_Image(user_image_url, holder._user_image);
            }
            catch { }

            return _view;
        }

        /// <summary>
        /// Copies the check box's new state into the record at the tagged position, so GetView
        /// restores that state when the row is recycled and bound again.
        /// </summary>
        private void CheckBox_Checked_Changed(object sender, EventArgs e)
        {
            CheckBox checkBox = sender as CheckBox;
            int position = (int)checkBox.Tag;
            _list[position]._ha = checkBox.Checked;
            checkBox.Checked = _list[position]._ha;
        }

    }
}
