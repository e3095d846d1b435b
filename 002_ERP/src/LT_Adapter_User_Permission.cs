/*
 * Shows users as rows with a checkbox and keeps each checkbox's state in the user record's _ha
 * flag, so ticks survive row recycling. GetView caches the row's child views in a ViewHolder
 * stored on the row, fills them from the record at that position and puts the position in the
 * checkbox Tag. The click handler reads that Tag to find which record to update, so the caller can
 * read the selection from the list it passed in.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using BO;
using ERP;
using FFImageLoading.Views;
using Java.Lang;

namespace ERP
{
public class LT_Adapter_User_Permission : ArrayAdapter
{
    private Context _context;
    private List<LT_User_Basic_BO> _list;

    private int resource;
    private LayoutInflater inflater;
    int Option;
    LT_User_Access_BO _me = new LT_User_Access_BO();

    public LT_Adapter_User_Permission(Context _context, int resource, List<LT_User_Basic_BO> _list, int Option) : base(_context, resource, _list)
    {
        this._context = _context;
        this.resource = resource;
        this._list = _list;
        this.Option = Option;
        _me = new DataBase().LT_User_Own_Info_Select();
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
        ViewHolder _vh = null;
        if (inflater == null)
        {
            inflater = (LayoutInflater)_context.GetSystemService(Context.LayoutInflaterService);
        }
        if (_view == null)
        {
            _view = inflater.Inflate(resource, parent, false);
            _vh = new ViewHolder();
            _vh._user_id = _view.FindViewById<TextView>(Resource.Id._user_id);
            _vh._name = _view.FindViewById<TextView>(Resource.Id._name);
            _vh._desig = _view.FindViewById<TextView>(Resource.Id._desig);
            _vh._dept = _view.FindViewById<TextView>(Resource.Id._dept);
            _vh._checkbox = _view.FindViewById<CheckBox>(Resource.Id._checkbox1);
            _vh._user_image = _view.FindViewById<ImageViewAsync>(Resource.Id._user_image);
            // The holder is keyed by a resource id, and it subclasses Java.Lang.Object because a
            // view tag must be a Java object.
            _view.SetTag(Resource.Id._user_id, _vh);
        }
        // Read back for both new and recycled rows; a recycled row already carries the holder set
        // when it was inflated.
        _vh = (ViewHolder)_view.GetTag(Resource.Id._user_id);

        LT_User_Basic_BO _bo = _list[position];

        _vh._user_id.Text = _bo._id;
        _vh._name.Text = _bo._nm;
        _vh._desig.Text = _bo._dgn;
        _vh._dept.Text = _bo._dtn;
        _vh._checkbox.Checked = _bo._ha;
        _vh._checkbox.Tag = position;
        // Removing before adding keeps exactly one handler on a recycled checkbox; otherwise each
        // reuse would add another.
        _vh._checkbox.Click -= CheckBox_Checked_Changed;
        _vh._checkbox.Click += CheckBox_Checked_Changed;

        try
        {
            string _url = new MyCommon_BLL().Get_User_Image_URL_UserId(_bo._id, _me._cc);
            new ImageHelper().Load_Image(_url, _vh._user_image);
        }
        catch (System.Exception ex)
        {

        }
        return _view;
    }

    private void CheckBox_Checked_Changed(object sender, System.EventArgs e)
    {
        CheckBox _cb = sender as CheckBox;
        int pos = (int)_cb.Tag;

        // The position comes from the Tag set in GetView, so a recycled checkbox writes to the
        // record it now shows.
        _list[pos]._ha = _cb.Checked;
        _cb.Checked = _list[pos]._ha;
    }

    private class ViewHolder : Java.Lang.Object
    {
        public TextView _user_id;
        public TextView _name;
        public TextView _desig;
        public TextView _dept;
        public ImageViewAsync _user_image;
        public CheckBox _checkbox;
    }
}
}
