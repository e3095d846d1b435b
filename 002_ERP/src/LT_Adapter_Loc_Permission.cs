/*
 * Lists locations with a checkbox each, for editing which locations a user may access. Each
 * checkbox writes straight back into the _has_access flag of the matching record in _list, so the
 * caller reads the edited list afterwards. Views are found once per inflated row and cached in a
 * ViewHolder stored on the row under the txt_id key. The department views in the layout are hidden
 * on every row.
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
    public class LT_Adapter_Loc_Permission : ArrayAdapter
    {
        //global values
        Context _context;
        List<LT_User_Location_BO> _list;
        int resource;
        LayoutInflater inflater;
        int Option;
        public LT_Adapter_Loc_Permission(Context context, int resource, List<LT_User_Location_BO> _list, int Option) : base(context, resource, _list)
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
            if (inflater == null)
            {
                inflater = (LayoutInflater)_context.GetSystemService(Context.LayoutInflaterService);
            }
            // View lookups happen only when a row is inflated; a recycled row already carries its
            // holder.
            if (_view == null)
            {
                _view = inflater.Inflate(resource, parent, false);
                holder = new ViewHolder();
                holder._loc_id = _view.FindViewById<TextView>(Resource.Id.txt_loc_id);
                holder._loc_name = _view.FindViewById<TextView>(Resource.Id.txt_loc_name);
                holder._dept_id = _view.FindViewById<TextView>(Resource.Id.txt_dept_id);
                holder._dept_name = _view.FindViewById<TextView>(Resource.Id.txt_dept_name);
                holder._checkbox = _view.FindViewById<CheckBox>(Resource.Id.checkbox);                
                // A keyed tag is used, and the holder must be a Java object to be stored this way.
                _view.SetTag(Resource.Id.txt_id, holder);
            }
            // Read back on both paths, so fresh and recycled rows continue the same way.
            holder = (ViewHolder)_view.GetTag(Resource.Id.txt_id);           
            LT_User_Location_BO s = _list[position];
            holder._loc_id.Text = s._uni_id;
            holder._loc_name.Text = s._name;
            holder._dept_id.Visibility = Android.Views.ViewStates.Gone;
            holder._dept_name.Visibility = Android.Views.ViewStates.Gone;
            //update true or false
            holder._checkbox.Checked = s._has_access;
            // Checked was just set from the record, so the box shows the stored flag for this row;
            // the position in Tag lets the handler find that record.
            holder._checkbox.Tag = position;
            // Removing first keeps a single handler on a recycled checkbox; Click fires only on a
            // user tap, so setting Checked in GetView does not write back to the list.
            holder._checkbox.Click -= CheckBox_Checked_Changed;
            holder._checkbox.Click += CheckBox_Checked_Changed;
            return _view;
        }
        /// <summary>
        /// Copies the box's new state into the record at the tagged position; ticking the box at
        /// position 3 sets _list[3]._has_access to true.
        /// </summary>
        private void CheckBox_Checked_Changed(object sender, EventArgs e)
        {
            CheckBox checkbox = sender as CheckBox;
            int position = (Int32)(checkbox.Tag);
            _list[position]._has_access = checkbox.Checked;
            checkbox.Checked = _list[position]._has_access;
        }
        /// <summary>
        /// Holds one row's views; it derives from Java.Lang.Object because SetTag stores Java
        /// objects.
        /// </summary>
        private class ViewHolder : ObjectType
        {           
            public TextView _loc_id;
            public TextView _loc_name;
            public TextView _dept_id;
            public TextView _dept_name;
            public TextView _loc;
            public CheckBox _checkbox;
        }
    }
}
