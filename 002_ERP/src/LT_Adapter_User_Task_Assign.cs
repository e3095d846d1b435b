/*
 * Shows users as rows, each with an update button whose clicks go to the subscribers of
 * ItemButtonClick. GetView looks up every child view on each call and fills five text fields. It
 * tags the button with the row's user id. It loads the user's photo from a URL built from that id
 * and from the signed-in user's _cc value, which the constructor reads from the local database.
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
public class LT_Adapter_User_Task_Assign : ArrayAdapter
{
    private Context _context;
    private List<LT_User_Basic_BO> _list;

    private int resource;
    private LayoutInflater inflater;

    /// <summary>
    /// Raised with the clicked Button as sender; its Tag holds the user id as a string.
    /// </summary>
    public event EventHandler ItemButtonClick;

    int Option;
    LT_User_Access_BO _me = new LT_User_Access_BO();
    public LT_Adapter_User_Task_Assign(Context _context, int resource, List<LT_User_Basic_BO> _list, int Option) : base(_context, resource, _list)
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
        LT_User_Basic_BO _bo = _list[position];
        if (inflater == null)
        {
            inflater = (LayoutInflater)_context.GetSystemService(Context.LayoutInflaterService);
        }
        if (_view == null)
        {
            _view = inflater.Inflate(resource, parent, false);
        }
        _view.FindViewById<TextView>(Resource.Id._user_id).Text = _bo._id;
        _view.FindViewById<TextView>(Resource.Id._name).Text = _bo._nm;
        _view.FindViewById<TextView>(Resource.Id._desig).Text = _bo._dgn;
        _view.FindViewById<TextView>(Resource.Id._dept).Text = _bo._dtn;
        _view.FindViewById<TextView>(Resource.Id._location).Text = _bo._ln;

        Button btn = _view.FindViewById<Button>(Resource.Id._update_btn);
        btn.Tag = _bo._id.ToString();
        // Detach, then attach, so a recycled row's button raises the event once per click rather
        // than once for each time the row was bound.
        btn.Click -= ItemButtonClick;
        btn.Click += ItemButtonClick;

        try
        {
            string _url = new MyCommon_BLL().Get_User_Image_URL_UserId(_bo._id, _me._cc);
            new ImageHelper().Load_Image(_url, _view.FindViewById<ImageViewAsync>(Resource.Id._user_image));
        }
        catch (System.Exception ex)
        {

        }

        return _view;
    }
}
}
