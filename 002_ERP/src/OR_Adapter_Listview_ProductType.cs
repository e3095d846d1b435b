/*
 * Lists Master_BO product types, one row per record, showing its name, its code and a status line.
 * A row view passed in is reused, and its text views are looked up again on each bind.
 */
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Net;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using BO;
using Android.Graphics;
using Plugin.CurrentActivity;

namespace ERP
{
    public class OR_Adapter_Listview_ProductType : ArrayAdapter
    {
        Context c;
        List<Master_BO> _lists;
        private int resource;
        LayoutInflater inflater;
        int Option;

        public OR_Adapter_Listview_ProductType(Context context, int resource, List<Master_BO> _lists, int Option)
            : base(context, resource, _lists)
        {
            c = context;
            this.resource = resource;
            this._lists = _lists;
            this.Option = Option;
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override int Count
        {
            get { return _lists.Count; }
        }
        public override View GetView(int position, View _view, ViewGroup parent)
        {
            // Any exception while binding is caught and the view is returned as it stands. That is
            // null if the failure came before the row was inflated and no view was passed in.
            try
            {
                Master_BO productType = _lists[position];
                if (inflater == null)
                {
                    inflater = (LayoutInflater)c.GetSystemService(Context.LayoutInflaterService);
                }
                if (_view == null)
                {
                    _view = inflater.Inflate(resource, parent, false);
                }

                _view.FindViewById<TextView>(Resource.Id.LDList_Vw_txt_Type_Name).Text = productType._Name;
                // Only a _Status_Desc of exactly "A" reads Active; any other value, including null
                // or a lower-case a, reads Inactive.
                _view.FindViewById<TextView>(Resource.Id.LOrder_Ho_Txt_Status).Text = "Status : " + (productType._Status_Desc == "A" ? "Active" : "Inactive");
                _view.FindViewById<TextView>(Resource.Id.LDList_Vw_txt_rowid).Text = productType._Code;
            }
            catch { }
            return _view;
        }
    }
}
