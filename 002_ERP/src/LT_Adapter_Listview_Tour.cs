/*
 * Binds LT_Tour_BO items to rows showing the reference, then the tour date, place and description
 * after fixed labels. A new row is inflated only when the list view hands in no recycled one, and
 * all four texts are set on each bind.
 */
using System.Collections.Generic;
using Android.Content;
using Android.Views;
using Android.Widget;
using BO;
namespace ERP
{
    /// <summary>
    /// Adapter for tour plan rows. Every field is set on each bind, so recycled rows need no reset.
    /// </summary>
    public class LT_Adapter_Listview_Tour : ArrayAdapter
    {
        //global values
        Context _context;
        List<LT_Tour_BO> _list;
        int resource;
        LayoutInflater inflater;
        int Option;
        public LT_Adapter_Listview_Tour(Context _context, int resource, List<LT_Tour_BO> _list, int Option) : base(_context, resource, _list)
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
            LT_Tour_BO s = _list[position];
            if (inflater == null)
            {
                // The inflater comes from the context on first use and is kept in the field.
                inflater = (LayoutInflater)_context.GetSystemService(Context.LayoutInflaterService);
            }
            if (_view == null)
            {
                _view = inflater.Inflate(resource, parent, false);
            }

            _view.FindViewById<TextView>(Resource.Id.txt_ref).Text = s._ref;
            _view.FindViewById<TextView>(Resource.Id.txt_title).Text = "Date : " + s._tdt;
            // _tloc fills the Place line. Each labelled line is the label plus the value, so an
            // empty value leaves the label showing.
            _view.FindViewById<TextView>(Resource.Id.txt_place).Text = "Place : " + s._tloc;
            _view.FindViewById<TextView>(Resource.Id.txt_desc).Text = "Description : " + s._desc;

            return _view;
        }
    }
}
