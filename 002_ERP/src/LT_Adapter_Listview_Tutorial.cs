/*
 * Lists App_Tutorial_BO items as rows of title, module name behind a "Module : " label, and
 * description. GetView inflates the row layout only when no recycled view is passed and sets all
 * three texts each time, so recycled rows carry nothing over.
 */
using System.Collections.Generic;
using Android.Content;
using Android.Views;
using Android.Widget;
using BO;

namespace ERP
{
    /// <summary>
    /// Adapter for the app tutorial rows: title, module and description.
    /// </summary>
    public class LT_Adapter_Listview_Tutorial : ArrayAdapter
    {
        //global values
        Context _context;
        List<App_Tutorial_BO> _list;
        int resource;
        LayoutInflater inflater;
        int Option;
        /// <summary>
        /// The list is kept both here and in the base adapter; Count and GetView read this
        /// reference.
        /// </summary>
        public LT_Adapter_Listview_Tutorial(Context _context, int resource, List<App_Tutorial_BO> _list, int Option) : base(_context, resource, _list)
        {
            this._context = _context;
            this.resource = resource;
            this._list = _list;
            this.Option = Option;
        }
        public override long GetItemId(int position)
        {
            // The position serves as the item id, so ids follow list order rather than the items
            // themselves.
            return position;
        }
        public override int Count
        {
            get { return _list.Count; }
        }
        public override View GetView(int position, View _view, ViewGroup parent)
        {
            App_Tutorial_BO s = _list[position];
            if (inflater == null)
            {
                inflater = (LayoutInflater)_context.GetSystemService(Context.LayoutInflaterService);
            }
            if (_view == null)
            {
                _view = inflater.Inflate(resource, parent, false);
            }

            _view.FindViewById<TextView>(Resource.Id.txt_title).Text = s._title;
            _view.FindViewById<TextView>(Resource.Id.txt_module).Text = "Module : " + s._module_name;
            _view.FindViewById<TextView>(Resource.Id.txt_desc).Text = s._desc;

            return _view;
        }
    }
}
