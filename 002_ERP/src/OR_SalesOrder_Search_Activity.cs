/*
 * Searches the signed-in user's sales orders by date range and hands the chosen order id back to
 * the screen that opened it. On open, both date fields take the login date and the first fetch
 * runs. Each fetch validates the dates, calls the service on a background thread and rebinds the
 * list on the UI thread. Typing in the search box filters _list_all into _list_current, and a tap
 * reads from _list_current. One date-picker callback serves both date fields, told apart by
 * Option.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using BO;
using static Android.Widget.SearchView;

namespace ERP
{
    /// <summary>
    /// Lists the signed-in user's orders in a date range; a tapped row goes back to the order
    /// screen as "salesid".
    /// </summary>
    [Activity(Label = "Sales Order Search", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class OR_SalesOrder_Search_Activity : Activity, DatePickerDialog.IOnDateSetListener
    {
        private OR_Adapter_Sales_Order adapter_listview;

        /// <summary>
        /// Holds the last fetch result. The search box always filters this list, never the filtered
        /// one.
        /// </summary>
        private List<Sales_Order_View_BO> _list_all = new List<Sales_Order_View_BO>();
        /// <summary>
        /// Holds the rows on screen, so a tapped position indexes this list. Right after a fetch it
        /// is the same list object as _list_all.
        /// </summary>
        private List<Sales_Order_View_BO> _list_current = new List<Sales_Order_View_BO>();
        private LT_User_Access_BO _me = new LT_User_Access_BO();

        private ListView lv_sales_order;
        private TextView tv_fr_date, tv_to_date, tv_total;
        private SearchView sv_search_list;
        private Button btn_search;

        private DatePickerFragment dialog;
        /// <summary>
        /// Remembers which date field opened the picker: 1 is the from date, 2 is the to date.
        /// </summary>
        private int Option;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            ActionBar.Hide();

            SetContentView(Resource.Layout.OR_SalesOrder_Search);

            FindViews();
            HandleEvents();
            // Runs after HandleEvents, so the date fields are already clickable when the first
            // fetch starts.
            Initial_View();
        }

        private void FindViews()
        {
            _me = new DataBase().LT_User_Own_Info_Select();

            FindViewById<TextView>(Resource.Id.tv_page_title).Text = "SALES ORDER SEARCH";

            tv_fr_date = FindViewById<TextView>(Resource.Id.tv_fr_date);
            tv_to_date = FindViewById<TextView>(Resource.Id.tv_to_date);
            tv_total = FindViewById<TextView>(Resource.Id.tv_lb_pending_status);
            sv_search_list = FindViewById<SearchView>(Resource.Id.sv_search_list);
            sv_search_list.SetQueryHint("Search By customer name or salesid");
            btn_search = FindViewById<Button>(Resource.Id.btn_search);
            lv_sales_order = FindViewById<ListView>(Resource.Id.lv_sales_order);

            FindViewById<RelativeLayout>(Resource.Id.MainLayout).RequestFocus();

            try
            {
                Theme_BO theme_BO = new DataBase().Theme_BO_Select();
                if (theme_BO != null && theme_BO._app_name != "")
                {
                    // Only the bottom icon bar is recoloured. A bad colour string is swallowed by
                    // the catch, leaving the default.
                    FindViewById<LinearLayout>(Resource.Id.bottom_icon).SetBackgroundColor(Color.ParseColor(theme_BO._bottom_color));
                }
            }
            catch (Exception)
            {
            }
        }

        private void HandleEvents()
        {
            btn_search.Click += Btn_search_Click;
            lv_sales_order.ItemClick += lv_sales_order_ItemClick;
            sv_search_list.QueryTextChange += SearchView_QueryTextChange;
            // The number passed here ends up in Option, which decides which date field the picked
            // date goes to.
            tv_fr_date.Click += delegate { ShowDatePickerDialog(tv_fr_date, 1); };
            tv_to_date.Click += delegate { ShowDatePickerDialog(tv_to_date, 2); };
        }

        private void Btn_search_Click(object sender, EventArgs e)
        {
            // Fetches again with the current dates. The text already in the search box is not
            // reapplied, so all results are shown until the text changes.
            Populate_ListView();
        }

        private void Initial_View()
        {
            try
            {
                // The login date must be readable by DateTime.Parse. If it is not, the parse in
                // Populate_ListView throws, the catch here swallows it, and the list stays empty.
                tv_fr_date.Text = _me._login_date;
                tv_to_date.Text = _me._login_date;
                Populate_ListView();
            }
            catch (Exception)
            {
            }
        }

        private void ShowDatePickerDialog(TextView tv_control, int local_option)
        {
            // An empty field opens the picker on today. Otherwise the field's text is parsed and
            // becomes the picker's starting date.
            if (tv_control.Text == "")
                dialog = new DatePickerFragment(this, DateTime.Now, this);
            else
                dialog = new DatePickerFragment(this, Convert.ToDateTime(tv_control.Text), this);
            // Set before the dialog shows, so OnDateSet knows which field to fill. Any value other
            // than 1 writes the to date.
            Option = local_option;
            dialog.Show(FragmentManager, null);
        }

        public void OnDateSet(DatePicker view, int year, int monthOfYear, int dayOfMonth)
        {
            // DatePicker months are zero-based.
            DateTime selectedDate = new DateTime(year, monthOfYear + 1, dayOfMonth);
            if (Option == 1)
                tv_fr_date.Text = selectedDate.ToString("yyyy-MM-dd");
            else
                tv_to_date.Text = selectedDate.ToString("yyyy-MM-dd");
        }

        private void lv_sales_order_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            try
            {
                // Indexes _list_current, so a tap on a filtered row returns the order shown there.
                Intent intent = new Intent(this, typeof(OR_SalesOrder_Activity));
                // A position outside _list_current throws. The catch swallows it and the screen
                // stays open.
                intent.PutExtra("salesid", _list_current[e.Position]._sid);
                // Returns the order's _sid under the key "salesid" and closes, so the calling
                // screen receives it as the result.
                SetResult(Result.Ok, intent);
                this.Finish();
            }
            catch (Exception)
            {
            }
        }

        private void SearchView_QueryTextChange(object sender, QueryTextChangeEventArgs e)
        {
            try
            {
                // Always filters the full fetch. Deleting characters therefore widens the results
                // again instead of staying narrowed.
                _list_current = Find_From_List(e.NewText, _list_all);
                adapter_listview = new OR_Adapter_Sales_Order(this, Resource.Layout.OR_Listview_Pending_SalesOrder_Customer_Copy, _list_current, 1);
                lv_sales_order.Adapter = adapter_listview;
                tv_total.Text = "Total : " + _list_current.Count.ToString();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Returns the orders whose customer name followed by sales id contains the text, ignoring
        /// case; empty text returns the whole list.
        /// </summary>
        private List<Sales_Order_View_BO> Find_From_List(string text, List<Sales_Order_View_BO> order_list)
        {
            // Empty or null text returns the same list object that was passed in, not a copy.
            if (text == null || text.Length == 0) return order_list;
            List<Sales_Order_View_BO> _list = new List<Sales_Order_View_BO>();
            foreach (Sales_Order_View_BO bo in order_list)
            {
                // The test runs on the name and id joined with no separator. For a name "Rose" and
                // _sid "S12" it tests "roses12", so the text "ses1" matches across the join. Null
                // entries are skipped.
                if (bo != null && (bo._cnm + bo._sid).ToLower().Contains(text.ToLower()))
                    _list.Add(bo);
            }
            return _list;
        }

        /// <summary>
        /// Operation 11 with the user as the officer and every other filter "0": the user's own
        /// orders of any status in the date range.
        /// </summary>
        private void Populate_ListView()
        {
            Sales_BO bo = new Sales_BO();
            bo._c_code = _me._cc;
            bo._User_Id = _me._uid;
            // Both dates are rewritten as yyyy-MM-dd before the check. Text that cannot be parsed
            // throws here, before any request is sent.
            bo._From_Date = DateTime.Parse(tv_fr_date.Text).ToString("yyyy-MM-dd");
            bo._To_Date = DateTime.Parse(tv_to_date.Text).ToString("yyyy-MM-dd");
            // When the range check fails, the message shows and nothing is fetched. The lists keep
            // their old rows.
            if (!new MyCommon_BLL().IsValid_From_And_To_Date(DateTime.Parse(tv_fr_date.Text), DateTime.Parse(tv_to_date.Text)))
            {
                new MyMessageForm().Information_Message(this, "To date cannot less than from date.");
                return;
            }
            // "0" is passed for customer, location, sub-location and status. The summary above
            // reads these as "all".
            bo._cid = "0";
            bo._entry_by = _me._uid;
            bo._loc_id = "0";
            bo._sub_loc_id = "0";
            bo._status_code = "0";
            bo._op = 11;

            ProgressDialog prodialog = new MyCommon_BLL().Get_ProgressDialog(this, "Loading...");
            try
            {
                prodialog.Show();
                // The service call runs off the UI thread, and the list is bound inside
                // RunOnUiThread because Android views may only be touched on the UI thread.
                new Thread(new ThreadStart(() =>
                {
                    try
                    {
                        // If this call throws, both lists keep their previous contents and no
                        // message appears. The dialog is still dismissed below.
                        _list_all = new LT_WebService_Access().Get_Sales_Order_Customer(bo);
                        _list_current = _list_all;
                        RunOnUiThread(() =>
                        {
                            try
                            {
                                // The adapter gets mode 2 here, while the search handler passes 1
                                // for the same layout.
                                adapter_listview = new OR_Adapter_Sales_Order(this, Resource.Layout.OR_Listview_Pending_SalesOrder_Customer_Copy, _list_all, 2);
                                lv_sales_order.Adapter = adapter_listview;
                                if (_list_all.Count == 0)
                                {
                                    Toast.MakeText(this, "No Record Found.", ToastLength.Long).Show();
                                }
                                tv_total.Text = "Total : " + _list_all.Count.ToString();
                            }
                            catch (Exception)
                            {
                            }
                        });
                    }
                    catch (Exception)
                    {
                    }
                    // Reached after both success and failure of the fetch, so the loading dialog
                    // never stays open.
                    prodialog.Dismiss();
                })).Start();
            }
            catch
            {
            }
        }
    }
}
