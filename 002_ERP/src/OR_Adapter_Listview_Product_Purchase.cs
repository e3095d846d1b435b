/*
 * Renders purchase lines from OR_Product_BO items, each row showing name, type, rate, quantity and
 * a computed line amount. GetView inflates a row only when no recycled one is passed in, and it
 * looks up every TextView on each call.
 */
using System;
using System.Collections.Generic;

using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using BO;
namespace ERP
{
    public class OR_Adapter_Listview_Product_Purchase : ArrayAdapter
    {

        Context c;
        List<OR_Product_BO> Products;
        readonly int resource;
        LayoutInflater inflater;
        int Option;

        public OR_Adapter_Listview_Product_Purchase(Context context, int resource, List<OR_Product_BO> Products, int Option) : base(context, resource, Products)
        {
            this.c = context;
            this.resource = resource;
            this.Products = Products;
            this.Option = Option;
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override int Count
        {
            get { return Products.Count; }
        }
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            OR_Product_BO _ft = Products[position];

            if (inflater == null)
            {
                inflater = (LayoutInflater)c.GetSystemService(Service.LayoutInflaterService);
            }
            if (convertView == null)
            {
                convertView = inflater.Inflate(resource, parent, false);
            }
            convertView.FindViewById<TextView>(Resource.Id.name).Text = "Name : " + _ft._pnm;
            convertView.FindViewById<TextView>(Resource.Id.Type).Text = "Type : " + _ft._tnm;
            convertView.FindViewById<TextView>(Resource.Id.rate).Text = "Rate : " + _ft._rate.ToString(); ;
            convertView.FindViewById<TextView>(Resource.Id.unit).Text = "Qty: " + _ft._qty.ToString();
            // The line amount is rate times quantity, rounded to two places and then formatted N2.
            // For example, a rate of 2.333 and a quantity of 3 give 6.999, which rounds to 7 and
            // shows as 7.00.
            convertView.FindViewById<TextView>(Resource.Id.amtt).Text = System.Math.Round(_ft._rate * _ft._qty, 2).ToString("N2");
            return convertView;
        }
    }
}
