/*
 * Lists LT_Task_BO tasks in a list view and shows or hides parts of each row depending on the
 * Option string passed to the constructor. That string is compared against names of
 * MyEnum.LT_Activity_Options. Each row caches its child views in a ViewHolder tag, and a check box
 * click writes back into the record's _ha flag through the tagged position. The constructor loads
 * the current user's info from the local database. Its _uid decides whether a task in
 * task_single_own mode counts as the user's own, and its _cc is used to build each task's photo
 * URL.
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
using System.Threading.Tasks;
using BO;

namespace ERP
{
    public class LT_Adapter_Listview_Dashboard_Task : ArrayAdapter
    {
        Context _context;
        List<LT_Task_BO> _list;
        private int resource;
        LayoutInflater inflater;
        string Option;

        LT_User_Access_BO _me = new LT_User_Access_BO();

        public LT_Adapter_Listview_Dashboard_Task(Context _context, int resource, List<LT_Task_BO> _list, string Option)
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
        /// Holds one row's child views; as a Java.Lang.Object it can be attached with SetTag and
        /// read back on recycled rows.
        /// </summary>
        private class ViewHolder : Java.Lang.Object
        {
            public TextView _name;
            public TextView _desig;
            public TextView _dept;
            public TextView _loc;
            public TextView _task;
            public TextView _feedback;
            public TextView _assign_by;
            public TextView _time;
            public FFImageLoading.Views.ImageViewAsync _user_image;
            public CheckBox _checkbox;
            public LinearLayout _lout_user;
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
                holder._task = _view.FindViewById<TextView>(Resource.Id.Dlist_task_txt_task_z);
                holder._feedback = _view.FindViewById<TextView>(Resource.Id.Dlist_task_txt_feedback);
                holder._assign_by = _view.FindViewById<TextView>(Resource.Id.LDList_Vw_txt_Onthe);
                holder._time = _view.FindViewById<TextView>(Resource.Id.LDList_Vw_txt_Time);
                holder._checkbox = _view.FindViewById<CheckBox>(Resource.Id.Dlist_task_ckhk_status);
                holder._user_image = _view.FindViewById<FFImageLoading.Views.ImageViewAsync>(Resource.Id.Dlist_task_Img);
                holder._lout_user = _view.FindViewById<LinearLayout>(Resource.Id.lnrLayout4);
                // Written and read under the same resource id key; the holder is built only for a
                // newly inflated row.
                _view.SetTag(Resource.Id.LOrder_Ho_Txt_Cheq, holder);
            }

            holder = (ViewHolder)_view.GetTag(Resource.Id.LOrder_Ho_Txt_Cheq);

            LT_Task_BO task = _list[position];
            // These are reset to visible first because a recycled row may still have them hidden
            // from an earlier bind.
            holder._lout_user.Visibility = ViewStates.Visible;
            holder._feedback.Visibility = ViewStates.Visible;
            holder._assign_by.Visibility = ViewStates.Visible;

            // Own mode applies only when the task's _sid equals the current user's _uid. For
            // another user's task in own mode, neither branch runs and the general fill below is
            // used. Because own mode is not assign mode, that general fill also runs after this
            // branch and sets the texts again, but the views hidden here stay hidden.
            if (Option == MyEnum.LT_Activity_Options.task_single_own.ToString() && task._sid == _me._uid)
            {
                holder._lout_user.Visibility = ViewStates.Gone;
                holder._feedback.Visibility = ViewStates.Gone;
                holder._assign_by.Visibility = ViewStates.Gone;
                holder._task.Text = "Task : " + task._tm;
                holder._time.Text = "Time : " + task._td;
            }
            else if (Option == MyEnum.LT_Activity_Options.task_single_assign.ToString())
            {
                // In assign mode the user block is hidden and the task, feedback, assigned-by and
                // time texts are filled. The check box and the photo are not bound in this mode.
                holder._lout_user.Visibility = ViewStates.Gone;
                holder._task.Text = "Task : " + task._tm;
                holder._feedback.Text = "Feedback : " + task._fm;
                holder._assign_by.Text = "Assigned By : " + task._tb;
                holder._time.Text = "Time : " + task._td;

                if (task._fm == "")
                {
                    holder._feedback.Visibility = ViewStates.Gone;
                }
            }

            // In assign mode, feedback and assigned-by are always hidden, even after the branch
            // above filled them.
            if (Option == MyEnum.LT_Activity_Options.task_single_assign.ToString())
            {
                holder._feedback.Visibility = ViewStates.Gone;
                holder._assign_by.Visibility = ViewStates.Gone;
            }
            else
            {
                // Reached in every mode except assign, own mode included, so these texts overwrite
                // any set above without changing which views are hidden.
                holder._name.Text = task._snm;
                holder._desig.Text = task._sdg;
                holder._dept.Text = task._sde;
                holder._loc.Text = task._slo;
                holder._task.Text = "Task : " + task._tm;
                holder._feedback.Text = "Feedback : " + task._fm;
                holder._assign_by.Text = "Assigned By : " + task._tb;
                holder._time.Text = "Time : " + task._td;
                holder._checkbox.Checked = task._ha;
                // The tag carries the position for the shared click handler, since a recycled
                // check box may serve a different record.
                holder._checkbox.Tag = position;

                // Unsubscribing and then subscribing keeps one handler on a reused row instead of
                // adding another on each bind.
                holder._checkbox.Click -= CheckBox_Checked_Changed;
                holder._checkbox.Click += CheckBox_Checked_Changed;

                // Feedback was made visible at the top of the bind, so only an empty one is hidden.
                if (task._fm == "")
                {
                    holder._feedback.Visibility = ViewStates.Gone;
                }

                // Errors from building or loading the photo URL are swallowed, so the row is still
                // returned.
                try
                {
                    // The photo URL is built from the task's _id together with the user's _cc.
                    string user_image_url = new MyCommon_BLL().Get_User_Image_URL_UserId(task._id, _me._cc);
                    new ImageHelper().Load_Image(user_image_url, holder._user_image);
                }
                catch { }
            }

            return _view;
        }

        /// <summary>
        /// Writes the check box's state into the record at the tagged position, so GetView restores
        /// it when the row is bound again.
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
