/*
 * Binds a list of user records to list-view rows for the calling screen, filling six text fields
 * and a photo in each row. The constructor reads the signed-in user's own record from the local
 * database once. Each GetView call then combines that record's _cc value with the row's user id to
 * build the photo URL. A row is inflated only when the list view offers no view to reuse.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Views;
using Android.Widget;
using BO;
using ERP;
using FFImageLoading.Views;

namespace ERP
{
public class LT_Adapter_User_For_Call : ArrayAdapter
{
    private Context _context;
    private List<LT_User_Basic_BO> _list;

    private int resource;
    private LayoutInflater inflater;
    int Option;
    LT_User_Access_BO _me = new LT_User_Access_BO();
    public LT_Adapter_User_For_Call(Context _context, int resource, List<LT_User_Basic_BO> _list, int Option) : base(_context, resource, _list)
    {
        this._context = _context;
        this.resource = resource;
        this._list = _list;
        this.Option = Option;
        // Loaded once per adapter; every row's photo URL depends on this record.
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

    public override View GetView(int position, View convertView, ViewGroup parent)
    {
        LT_User_Basic_BO _bo = _list[position];
        if (inflater == null)
        {
            inflater = (LayoutInflater)_context.GetSystemService(Context.LayoutInflaterService);
        }
        if (convertView == null)
        {
            convertView = inflater.Inflate(resource, parent, false);
        }

        convertView.FindViewById<TextView>(Resource.Id._user_id).Text = _bo._id;
        convertView.FindViewById<TextView>(Resource.Id._name).Text = _bo._nm;
        convertView.FindViewById<TextView>(Resource.Id._desig).Text = _bo._dgn;
        convertView.FindViewById<TextView>(Resource.Id._dept).Text = _bo._dtn;
        convertView.FindViewById<TextView>(Resource.Id._location).Text = _bo._ln;
        convertView.FindViewById<TextView>(Resource.Id._phone).Text = _bo._lc;

        string _url = new MyCommon_BLL().Get_User_Image_URL_UserId(_bo._id, _me._cc);
        // An exception from loading the photo is caught, so the row is still returned with its
        // text filled in.
        try
        {
            new ImageHelper().Load_Image(_url, convertView.FindViewById<ImageViewAsync>(Resource.Id._user_image));
        }
        catch (Exception ex)
        {

        }
        return convertView;
    }
}
}
