using Android.App;
using Android.Views;
using Android.Widget;
using System;
using System.Collections.Generic;
using Android.Content;

namespace ERP
{
    /// <summary>
    /// Spinner adapter over Master_BO items; each row shows _Name.
    /// </summary>
    public class SpinnerAdapterCommon : BaseAdapter
    {
        readonly Activity _context;
        List<BO.Master_BO> _items;
        public SpinnerAdapterCommon(Activity context, List<BO.Master_BO> listOfItems)
        {
            _context = context;
            _items = listOfItems;
        }

        public override int Count
        {
            get { return _items.Count; }
        }

        /// <summary>
        /// Returns the desired position
        /// </summary>
        /// <param name="position">The desired position</param>
        /// <returns></returns>
        public override Java.Lang.Object GetItem(int position)
        {
            // This returns the index, not the item; use GetItemAtPosition for the Master_BO.
            return position;
        }

        /// <summary>
        /// Gets the object's position 
        /// </summary>
        /// <param name="position">the desired position</param>
        public override long GetItemId(int position)
        {
            return position;
        }

        /// <summary>
        /// Gets an individual view at the desired position
        /// </summary>
        /// <param name="position">the desired viwe position</param>
        /// <param name="convertView">A View of the current item</param>
        /// <param name="parent">parent view</param>
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            //Get the current view or inflate it if null
            var view = convertView ?? _context.LayoutInflater.Inflate(Resource.Layout.spinner, null);
            // _Name.ToString() throws if _Name is null.
            view.FindViewById<TextView>(Resource.Id.textName).Text = _items[position]._Name.ToString();

            return view;
        }
        public BO.Master_BO GetItemAtPosition(int position)
        {
            return _items[position];
        }
    }
}
