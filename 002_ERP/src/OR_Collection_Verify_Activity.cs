/*
 * Fetches collection records for a date range from a web service, shows them in a filterable list,
 * and opens an entry screen for a tapped row. OnCreate reads the user record from the local
 * database, subscribes the controls and puts the login date into both date fields. The search
 * button calls Populate_ListView, which builds a Collection_BO query, fetches on a worker thread
 * and binds the result on the UI thread. Two lists share state: _list_collection holds the whole
 * fetch and _list_collection_current holds what the ListView shows. Typing in the search box swaps
 * the current list for a filtered copy, and a successful return from the entry screen removes the
 * tapped row from both lists.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using BO;
using System.Linq;

namespace ERP
{
    [Activity(Label = "Collection Status",
        ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class OR_Collection_Verify_Activity : Activity, DatePickerDialog.IOnDateSetListener
    {
        #region Private Variable and Control Variable

        /// <summary>
        /// Replaced in FindViews by the record from the local database; its _cc and _uid go into
        /// every query and its _login_date fills both date fields.
        /// </summary>
        LT_User_Access_BO _me = new LT_User_Access_BO();
        /// <summary>
        /// Whole result of the last fetch; searches read from it but never change it.
        /// </summary>
        List<Collection_View_BO> _list_collection = new List<Collection_View_BO>();
        /// <summary>
        /// Rows bound to the ListView right now; item-click positions index into this list, not the
        /// full one.
        /// </summary>
        List<Collection_View_BO> _list_collection_current = new List<Collection_View_BO>();

        bool IsInitial = true;

        TextView tv_fr_date, tv_to_date;
        DateTime date;

        DatePickerFragment dialog;
        /// <summary>
        /// Tells UpdateDisplay which field the open picker writes: 1 the from date, 2 the to date,
        /// and any other value writes both.
        /// </summary>
        int Option;
        Button btn_search;

        SpinnerAdapterCommon adapter;

        ListView lv_sales_order;
        SearchView sv_search_list;

        TextView tv_lb_pending_status;
        OR_Adapter_Collection adapter_listview;
        /// <summary>
        /// Kept from the item click until OnActivityResult, which removes this row once the entry
        /// screen returns Ok.
        /// </summary>
        int _row_index;
        #endregion

        #region Constructor

        /// <summary>
        /// FindViews must assign the controls before HandleEvents subscribes to them and
        /// Initial_View writes the dates.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            ActionBar.Hide();
            SetContentView(Resource.Layout.OR_Collection_Verify_Activity_Layout);

            FindViews();
            HandleEvents();
            Initial_View();
        }

        private void FindViews()
        {
            _me = new DataBase().LT_User_Own_Info_Select();

            TextView tv_caption = FindViewById<TextView>(Resource.Id.tv_caption);
            tv_caption.Text = "Collection Status";
            tv_lb_pending_status = FindViewById<TextView>(Resource.Id.tv_lb_pending_status);

            tv_fr_date = FindViewById<TextView>(Resource.Id.tv_fr_date);
            tv_to_date = FindViewById<TextView>(Resource.Id.tv_to_date);
            btn_search = FindViewById<Button>(Resource.Id.btn_search);

            lv_sales_order = FindViewById<ListView>(Resource.Id.lv_sales_order);
            sv_search_list = FindViewById<SearchView>(Resource.Id.sv_search_list);

            RelativeLayout main_layout = FindViewById<RelativeLayout>(Resource.Id.main_layout);

            // Hidden until a fetch returns at least one row.
            sv_search_list.Visibility = ViewStates.Gone;
            sv_search_list.SetQueryHint("Search By customer name or ref. no");

            // Request focus for main layout
            main_layout.RequestFocus();
            // Any failure here, including a color string ParseColor cannot read, is swallowed and
            // the layout keeps its default background.
            try
            {
                DataBase _dbc = new DataBase();
                Theme_BO tbo = _dbc.Theme_BO_Select();

                if (tbo != null && tbo._app_name != "")
                {
                    LinearLayout pendinglist_layout = FindViewById<LinearLayout>(Resource.Id.pendinglist_layout);
                    pendinglist_layout.SetBackgroundColor(Android.Graphics.Color.ParseColor(tbo._bottom_color));
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Both fields start on the login date, so the first search covers a single day.
        /// </summary>
        private void Initial_View()
        {
            try
            {
                tv_fr_date.Text = _me._login_date;
                tv_to_date.Text = _me._login_date;
            }
            catch (Exception ex)
            {

            }
        }
        /// <summary>
        /// PerformClick runs the button's Click handler, so this takes the same path as a user tap.
        /// </summary>
        private void Initial_List()
        {
            btn_search.PerformClick();
        }

        private void HandleEvents()
        {
            try
            {
                tv_fr_date.Click += (a, b) => { ShowDatePickerDialog(tv_fr_date, 1); };
                tv_to_date.Click += (a, b) => { ShowDatePickerDialog(tv_to_date, 2); };

                lv_sales_order.ItemClick += listView_item_ItemClick;
                btn_search.Click += Btn_show_Click;

                sv_search_list.QueryTextChange += SearchView_QueryTextChange;
                lv_sales_order.FastScrollEnabled = true;

            }
            catch (Exception ex)
            {

            }
        }
        /// <summary>
        /// Opens the picker on the field's current date, or today if the field is empty;
        /// Convert.ToDateTime throws on text that is not a date, and this method has no catch.
        /// </summary>
        private void ShowDatePickerDialog(TextView tv_control, int local_option)
        {
            if (tv_control.Text == "")
            {
                dialog = new DatePickerFragment(this, DateTime.Now, this);
            }
            else
            {
                dialog = new DatePickerFragment(this, Convert.ToDateTime(tv_control.Text), this);
            }
            // Set before Show so that the OnDateSet callback writes the right field.
            Option = local_option;
            dialog.Show(this.FragmentManager, null);
        }

        public void OnDateSet(DatePicker view, int year, int monthOfYear, int dayOfMonth)
        {
            // The picker's months start at zero, so 1 is added; for example, monthOfYear 0 becomes
            // January.
            DateTime selectedDate = new DateTime(year, monthOfYear + 1, dayOfMonth);
            UpdateDisplay(selectedDate);
        }
        private void UpdateDisplay(DateTime selectedDate)
        {
            if (Option == 1)
            {
                // Written as yyyy-MM-dd so that DateTime.Parse in Populate_ListView reads it back.
                tv_fr_date.Text = selectedDate.ToString("yyyy-MM-dd");

            }
            else if (Option == 2)
            {
                tv_to_date.Text = selectedDate.ToString("yyyy-MM-dd");

            }
            else
            {
                tv_fr_date.Text = selectedDate.ToString("yyyy-MM-dd");
                tv_to_date.Text = selectedDate.ToString("yyyy-MM-dd");
            }

        }

        private void Btn_show_Click(object sender, EventArgs e)
        {
            Populate_ListView();
         }


        private void listView_item_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            try
            {
                _row_index = e.Position;

                // The index goes into the visible list; after a filter leaves three rows, position
                // 1 is the second filtered row.
                Collection_View_BO bo = _list_collection_current[e.Position];
                var activity = new Intent(this, typeof(OR_CollectionEntry_Activity));
                activity.PutExtra("refno", bo._ref);
                activity.PutExtra("option", "2");
                // Request code 102 is the one OnActivityResult checks before removing the row.
                StartActivityForResult(activity, 102);
            }
            catch (Exception ex)
            {
            }
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            // Any other result code, such as a cancel, leaves both lists and the ListView as they
            // are.
            if (resultCode == Result.Ok)
            {
                if (requestCode == 102)
                {
                    try
                    {
                        // Right after a load, the current list and the full list are the same
                        // object; once a search has run they are separate lists, so the row is
                        // removed from the full one too.
                        Collection_View_BO _bo = _list_collection_current[_row_index];
                        _list_collection_current.RemoveAt(_row_index);
                        _list_collection.Remove(_bo);
                        // A new adapter over the trimmed list redraws the rows; this passes 1 as
                        // the last argument, while the load in Populate_ListView passes 2.
                        adapter_listview = new OR_Adapter_Collection(this, Resource.Layout.OR_Listview_Collection_Verify_Item_Layout, _list_collection_current, 1);
                        lv_sales_order.Adapter = adapter_listview;

                        tv_lb_pending_status.Text = "Total : " + _list_collection_current.Count.ToString();

                        // Visibility follows the full list, so the search box stays visible even
                        // when a filter shows zero rows.
                        if (_list_collection.Count == 0)
                        {
                            sv_search_list.Visibility = ViewStates.Gone;
                        }
                        else
                        {
                            sv_search_list.Visibility = ViewStates.Visible;
                        }

                        lv_sales_order.NestedScrollingEnabled = true;
                    }
                    catch (Exception ex)
                    {

                    }
                }
            }
        }
        /// <summary>
        /// Each change refilters from the full list, so deleting characters widens the results
        /// again; empty text gives back the full list object itself.
        /// </summary>
        private void SearchView_QueryTextChange(object sender, SearchView.QueryTextChangeEventArgs e)
        {
            try
            {
                _list_collection_current = Find_From_List(e.NewText, _list_collection);
                adapter_listview = new OR_Adapter_Collection(this, Resource.Layout.OR_Listview_Collection_Verify_Item_Layout, _list_collection_current, 1);
                lv_sales_order.Adapter = adapter_listview;
                tv_lb_pending_status.Text = "Total : " + _list_collection_current.Count.ToString();
                lv_sales_order.NestedScrollingEnabled = true;
            }
            catch
            {

            }
        }
        /// <summary>
        /// An exception while parsing the dates is caught below, and execution still reaches the
        /// fetch with whatever fields were set by then.
        /// </summary>
        private async void Populate_ListView()
        {
            Collection_BO bo = new Collection_BO();
            try
            {
                bo._c_code = _me._cc;
                bo._uid = _me._uid;
                bo._fr_date = DateTime.Parse(tv_fr_date.Text).ToString("yyyy-MM-dd");
                bo._to_date = DateTime.Parse(tv_to_date.Text).ToString("yyyy-MM-dd");

                // An invalid date order shows a message and returns before any fetch starts.
                if (!new MyCommon_BLL().IsValid_From_And_To_Date(DateTime.Parse(tv_fr_date.Text), DateTime.Parse(tv_to_date.Text)))
                {
                    new MyMessageForm().Information_Message(this, "To date cannot less than from date.");
                    return;
                }

                // This screen has no location, customer or officer choice, so these go out as "0".
                bo._l_id = "0";
                bo._cid = "0";
                bo._entry_by = "0";
                bo._cs_id = "0";
                bo._cm_id = "0";
                bo._op = 3;

            }
            catch (Exception) { }

            ProgressDialog prodialog = new MyCommon_BLL().Get_ProgressDialog(this, "Loading...");
            try
            {
                prodialog.Show();
                // The web call runs off the UI thread; the adapter, labels and search box are only
                // touched inside RunOnUiThread.
                Thread thread = new Thread(async () =>
                {
                    try
                    {
                        _list_collection = new LT_WebService_Access().Get_Collection_Customer(bo);
                        // Both fields now refer to one list object, so until a search runs the
                        // visible rows are exactly the fetched rows.
                        _list_collection_current = _list_collection;

                        RunOnUiThread(() =>
                        {
                            try
                            {
                                adapter_listview = new OR_Adapter_Collection(this, Resource.Layout.OR_Listview_Collection_Verify_Item_Layout, _list_collection, 2);
                                lv_sales_order.Adapter = adapter_listview;

                                if (_list_collection.Count == 0)
                                {
                                    Toast.MakeText(this, "No Record Found.", ToastLength.Long).Show();
                                }

                                if (_list_collection.Count == 0)
                                {
                                    sv_search_list.Visibility = ViewStates.Gone;
                                }
                                else
                                {
                                    sv_search_list.Visibility = ViewStates.Visible;
                                }

                                tv_lb_pending_status.Text = "Total : " + _list_collection_current.Count.ToString();
                                lv_sales_order.NestedScrollingEnabled = true;
                            }
                            catch (Exception ex) { }
                        });
                    }
                    catch (Exception) { }
                    // Reached whether the fetch succeeded or threw, because the catch above does
                    // not rethrow.
                    prodialog.Dismiss();
                });
                thread.Start();
            }
            catch { }
        }

        /// <summary>
        /// Matches case-insensitively against the name joined to the ref; for example, name "Rahim
        /// Store" with ref "C-12" gives "rahim storec-12", which contains "storec". Null or empty
        /// text, or any exception, returns pending_list itself, not a copy, and null rows are
        /// skipped.
        /// </summary>
        private List<Collection_View_BO> Find_From_List(string text, List<Collection_View_BO> pending_list)
        {
            try
            {
                if (text != null && text.Length > 0)
                {
                    List<Collection_View_BO> new_pending_list = new List<Collection_View_BO>();

                    foreach (Collection_View_BO bo in pending_list)
                    {
                        if (bo != null)
                        {
                            text = text.ToLower();

                            string customer_name = bo._nm;
                            string ref_no = bo._ref;

                            if ((customer_name + ref_no).ToLower().Contains(text))
                            {
                                new_pending_list.Add(bo);
                            }
                        }
                    }
                    return new_pending_list;
                }
            }
            catch (Exception ex) { }
            return pending_list;
        }
        #endregion
    }
}
