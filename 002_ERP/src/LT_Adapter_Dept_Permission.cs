/*
 * Shows one row per LT_User_Location_BO with its department code, its name and an access check
 * box, and keeps each box and its item in step. GetView inflates a row only when no recycled view
 * is given, keeps the row's three views in a ViewHolder tagged on the row, and rebinds every field
 * from the item at that position. The row position is stored on the check box, so one shared click
 * handler can write the box's new state into the right item.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Views;
using Android.Widget;
using BO;
using ObjectType = Java.Lang.Object;
namespace ERP
{
    /// <summary>
    /// Adapter for department access check boxes. Ticking a box writes straight into the list item,
    /// and the caller reads the changed list back.
    /// </summary>
    public class LT_Adapter_Dept_Permission : ArrayAdapter
    {
        //global values
        Context _context;
        /// <summary>
        /// This is the same list object handed to the base adapter, so changes made here are seen
        /// by whoever else holds it.
        /// </summary>
        List<LT_User_Location_BO> _list;
        int resource;
        LayoutInflater inflater;
        int Option;
        public LT_Adapter_Dept_Permission(Context context, int resource, List<LT_User_Location_BO> _list, int Option) : base(context, resource, _list)
        {
            this._context = context;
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
            ViewHolder holder = null;
            // The inflater is fetched once, on the first bind, and reused for later rows.
            if (inflater == null)
            {
                inflater = (LayoutInflater)_context.GetSystemService(Context.LayoutInflaterService);
            }
            if (_view == null)
            {
                _view = inflater.Inflate(resource, parent, false);
                holder = new ViewHolder();
                holder._dept_id = _view.FindViewById<TextView>(Resource.Id.txt_dept_id);
                holder._dept_name = _view.FindViewById<TextView>(Resource.Id.txt_dept_name);
                holder._checkbox = _view.FindViewById<CheckBox>(Resource.Id.checkbox);
                _view.SetTag(Resource.Id.txt_id, holder);
            }
            // The holder is read back from the tag for new and recycled rows alike, so the tag key
            // must match the one used in SetTag above.
            holder = (ViewHolder)_view.GetTag(Resource.Id.txt_id);
            LT_User_Location_BO s = _list[position];
            holder._dept_id.Text = s._dept_uni_code;
            holder._dept_name.Text = s._dept_name;
            holder._checkbox.Checked = s._has_access;
            holder._checkbox.Tag = position;
            // Removing the handler before adding it keeps a recycled box from collecting a second
            // handler. The Tag set just above points the handler at the current position.
            holder._checkbox.Click -= CheckBox_Checked_Changed;
            holder._checkbox.Click += CheckBox_Checked_Changed;
            return _view;
        }
        private void CheckBox_Checked_Changed(object sender, EventArgs e)
        {
            CheckBox checkbox = sender as CheckBox;
            // Click fires after the box has toggled, so Checked already holds the new state.
            int position = (Int32)(checkbox.Tag);
            _list[position]._has_access = checkbox.Checked;
        }
        private class ViewHolder : ObjectType
        {
            public TextView _dept_id;
            public TextView _dept_name;
            public CheckBox _checkbox;
        }
    }
}
