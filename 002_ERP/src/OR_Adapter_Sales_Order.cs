/*
 * Binds sales orders to list rows, each showing id, order date, location, customer, orderer,
 * amount and status, plus invoice and delivery dates for some statuses. GetView caches child views
 * in a ViewHolder stored on the row. It resets the status colour and the date texts, then sets
 * them again according to the status string. Every bound row, new or recycled, plays the fade-in
 * animation.
 */
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using ERP;

namespace ERP
{
public class OR_Adapter_Sales_Order : ArrayAdapter
{
    private Context _context;
    private List<BO.Sales_Order_View_BO> salesOrder_list;

    private int resource;
    private LayoutInflater inflater;
    int Option;

    public OR_Adapter_Sales_Order(Context context, int resource, List<BO.Sales_Order_View_BO> _list, int Option) : base(context, resource, _list)
    {
        _context = context;
        this.resource = resource;
        salesOrder_list = _list;
        this.Option = Option;
    }
    /// <summary>
    /// The row id is just its position, so ids shift when the list changes.
    /// </summary>
    public override long GetItemId(int position)
    {
        return position;
    }
    public override int Count
    {
        get { return salesOrder_list.Count; }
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
            _vh._sales_id = _view.FindViewById<TextView>(Resource.Id._sales_id);
            _vh._order_date = _view.FindViewById<TextView>(Resource.Id._order_date);
            _vh._inv_date = _view.FindViewById<TextView>(Resource.Id._inv_date);
            _vh._del_date = _view.FindViewById<TextView>(Resource.Id._del_date);
            _vh._loc = _view.FindViewById<TextView>(Resource.Id._location1);
            _vh._cust = _view.FindViewById<TextView>(Resource.Id._customer);
            _vh._amount = _view.FindViewById<TextView>(Resource.Id._amount);
            _vh._status = _view.FindViewById<TextView>(Resource.Id._status);
            _vh._order_by = _view.FindViewById<TextView>(Resource.Id._order_by);
            // The holder subclasses Java.Lang.Object because view tags must be Java objects; the
            // resource id is only the key.
            _view.SetTag(Resource.Id._sales_id, _vh);
        }
        _vh = (ViewHolder)_view.GetTag(Resource.Id._sales_id);
        BO.Sales_Order_View_BO _bo = salesOrder_list[position];
        _vh._sales_id.Text = "Sales ID : " + _bo._sid;
        _vh._order_date.Text = "Order Date : " + _bo._odt;
        _vh._loc.Text = "Location : " + _bo._loc;
        _vh._cust.Text = "Customer : " + _bo._cnm;
        _vh._order_by.Text = "Order By : " + _bo._oby;

        // The value from Convert_Decimal_Value is formatted with N2, which adds digit grouping and
        // two decimals per the current culture, e.g. 1234.5 becomes 1,234.50 under an English
        // culture.
        _vh._amount.Text = "Amount : " + new MyCommon_BLL().Convert_Decimal_Value(_bo._amt).ToString("N2");
        _vh._status.Text = "Status : " + _bo._st.ToString();

        // Status "2" shows the invoice date and status "3" also shows the delivery date. The
        // colour and both dates are cleared first, so a recycled row keeps nothing of its
        // previous order.
        _vh._status.SetTextColor(Color.ParseColor("#000000"));
        _vh._inv_date.Text = "";
        _vh._del_date.Text = "";
        // Status is compared as a string. Values other than "2", "3" and "4" keep the default
        // colour and blank dates set above.
        if (_bo._st == "2")
        {
            _vh._status.SetTextColor(Color.ParseColor("#0099ff"));
            _vh._inv_date.Text = "Invoice Date : " + _bo._idt;
            _vh._inv_date.Visibility = ViewStates.Visible;
        }
        else if (_bo._st == "3")
        {
            _vh._status.SetTextColor(Color.ParseColor("#0022ff"));
            _vh._inv_date.Text = "Invoice Date : " + _bo._idt;
            _vh._del_date.Text = "Delivery Date : " + _bo._ddt;
            _vh._inv_date.Visibility = ViewStates.Visible;
            _vh._del_date.Visibility = ViewStates.Visible;
        }
        else if (_bo._st == "4")
        {
            // Status "4" only changes the colour; both dates stay blank.
            _vh._status.SetTextColor(Color.ParseColor("#ff6699"));

        }
        // Loaded on each call and started on the row itself, so scrolling back to a row replays
        // the fade.
        Animation animation = AnimationUtils.LoadAnimation(_context, Resource.Animation.fade_in);
        _view.StartAnimation(animation);
        return _view;
    }
    /// <summary>
    /// Holds the row's nine text views so each bind skips the FindViewById lookups.
    /// </summary>
    private class ViewHolder : Java.Lang.Object
    {
        public TextView _sales_id;
        public TextView _order_date;
        public TextView _inv_date;
        public TextView _del_date;
        public TextView _cust;
        public TextView _loc;
        public TextView _status;
        public TextView _order_by;
        public TextView _amount;
    }
}
}
