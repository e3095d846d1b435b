/*
 * Lists users found by a search, each with a checkbox so that several can be chosen for
 * assignment; the choice lives in each record's _ha flag. The constructor loads the signed-in
 * user's record from the local database, and its _cc value goes into every photo URL. GetView
 * reuses cached child views through a ViewHolder kept as a tag on the row. It refreshes all five
 * text fields and the checkbox from the record and tags the checkbox with its position for the
 * click handler.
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
public class LT_Adapter_User_Search_Assign : ArrayAdapter
{
    private Context _context;
    private List<LT_User_Basic_BO> _list;

    private int resource;
    private LayoutInflater inflater;
    int Option;
    LT_User_Access_BO _me = new LT_User_Access_BO();
    public LT_Adapter_User_Search_Assign(Context _context, int resource, List<LT_User_Basic_BO> _list, int Option) : base(_context, resource, _list)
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

            _vh._userid = _view.FindViewById<TextView>(Resource.Id._user_id);
            _vh._name = _view.FindViewById<TextView>(Resource.Id._name);
            _vh._desig = _view.FindViewById<TextView>(Resource.Id._desig);
            _vh._dept = _view.FindViewById<TextView>(Resource.Id._dept);
            _vh._loc = _view.FindViewById<TextView>(Resource.Id._location);
            _vh._checkbox = _view.FindViewById<CheckBox>(Resource.Id._checkbox1);
            _vh._user_image = _view.FindViewById<ImageViewAsync>(Resource.Id._user_image);

            // A view tag must be a Java object, hence the holder's Java.Lang.Object base; the
            // resource id only serves as the key.
            _view.SetTag(Resource.Id._user_id, _vh);
        }
        _vh = (ViewHolder)_view.GetTag(Resource.Id._user_id);
        LT_User_Basic_BO _bo = _list[position];
        _vh._userid.Text = _bo._id;
        _vh._name.Text = _bo._nm;
        _vh._desig.Text = _bo._dgn;
        _vh._dept.Text = _bo._dtn;
        _vh._loc.Text = _bo._ln;
        // Checked is reset from the record on every bind, since a recycled row would otherwise
        // keep the tick of the user it showed before.
        _vh._checkbox.Checked = _bo._ha;
        _vh._checkbox.Tag = position;
        // Detaching first means a reused checkbox never holds the handler twice.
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

        // Tag holds the row's position, so the click updates the record now bound to this
        // checkbox.
        _list[pos]._ha = _cb.Checked;
        _cb.Checked = _list[pos]._ha;
    }

    private class ViewHolder : Java.Lang.Object
    {
        public TextView _userid;
        public TextView _name;
        public TextView _desig;
        public TextView _dept;
        public TextView _loc;
        public ImageViewAsync _user_image;
        public CheckBox _checkbox;
    }
}
}
