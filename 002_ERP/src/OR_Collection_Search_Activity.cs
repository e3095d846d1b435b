/*
 * Finds the signed-in user's collections for a date range and hands the chosen one's reference
 * back to the screen that opened it. The range starts on the login date, but nothing is fetched
 * until Search is tapped. Populate_ListView fetches on a worker thread into _list_collection, the
 * full result, and _list_collection_current, the rows on screen. Typing in the search box filters
 * the full result into _list_collection_current, and a tap reads its row from that filtered list.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using BO;

namespace ERP
{
    /// <summary>
    /// Collection search: lists the user's own collections in a date range, filters them by
    /// customer name or reference, and returns the tapped row's "ref_no" to the entry screen.
    /// </summary>
    [Activity(Label = "Collection Search",
        ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class OR_Collection_Search_Activity : Activity, DatePickerDialog.IOnDateSetListener
    {
        #region Private Variable and Control Variable

        LT_User_Access_BO _me = new LT_User_Access_BO();
        /// <summary>
        /// Full result of the last search; the text filter always starts from it.
        /// </summary>
        List<Collection_View_BO> _list_collection = new List<Collection_View_BO>();
        /// <summary>
        /// The rows the list view currently shows; tap positions index into it.
        /// </summary>
        List<Collection_View_BO> _list_collection_current = new List<Collection_View_BO>();

        TextView tv_fr_date, tv_to_date;
        DatePickerFragment dialog;
        /// <summary>
        /// 1 for the from-date picker, 2 for the to-date; read by OnDateSet.
        /// </summary>
        int Option;
        Button btn_search;

        ListView lv_sales_order;
        SearchView sv_search_list;

        TextView tv_lb_pending_status;
        OR_Adapter_Collection adapter_listview;
        #endregion

        #region Constructor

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
            tv_caption.Text = "Collection Search";
            tv_lb_pending_status = FindViewById<TextView>(Resource.Id.tv_lb_pending_status);

            tv_fr_date = FindViewById<TextView>(Resource.Id.tv_fr_date);
            tv_to_date = FindViewById<TextView>(Resource.Id.tv_to_date);
            btn_search = FindViewById<Button>(Resource.Id.btn_search);

            lv_sales_order = FindViewById<ListView>(Resource.Id.lv_sales_order);
            sv_search_list = FindViewById<SearchView>(Resource.Id.sv_search_list);

            RelativeLayout main_layout = FindViewById<RelativeLayout>(Resource.Id.main_layout);

            // The search box stays hidden until a search returns rows.
            sv_search_list.Visibility = ViewStates.Gone;
            sv_search_list.SetQueryHint("Search By customer name or ref. no");

            main_layout.RequestFocus();
            try
            {
                DataBase _dbc = new DataBase();
                Theme_BO tbo = _dbc.Theme_BO_Select();

                // Only a stored theme with a non-empty app name recolours the pending-list bar;
                // any failure is swallowed.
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
        private void Initial_View()
        {
            try
            {
                // Only the default range is set here; the list stays empty until Search is tapped.
                tv_fr_date.Text = _me._login_date;
                tv_to_date.Text = _me._login_date;
            }
            catch (Exception ex)
            {

            }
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
            // Recorded before the dialog shows so OnDateSet knows which box to fill.
            Option = local_option;
            dialog.Show(this.FragmentManager, null);
        }

        public void OnDateSet(DatePicker view, int year, int monthOfYear, int dayOfMonth)
        {
            // monthOfYear is zero-based, so 0 becomes month 1.
            DateTime selectedDate = new DateTime(year, monthOfYear + 1, dayOfMonth);
            if (Option == 1)
            {
                tv_fr_date.Text = selectedDate.ToString("yyyy-MM-dd");
            }
            else
            {
                tv_to_date.Text = selectedDate.ToString("yyyy-MM-dd");
            }
        }

        private void Btn_show_Click(object sender, EventArgs e)
        {
            Populate_ListView();
        }

        /// <summary>
        /// The tapped row's reference goes back to the entry screen, which loads it.
        /// </summary>
        private void listView_item_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            try
            {
                // Indexed in the filtered list, because that is what the adapter shows. For
                // example, if the filter leaves two rows, position 1 is the second filtered row,
                // not the second fetched row.
                Collection_View_BO bo = _list_collection_current[e.Position];
                Intent intent = new Intent(this, typeof(OR_CollectionEntry_Activity));
                intent.PutExtra("ref_no", bo._ref);
                // The intent only carries the result: SetResult hands "ref_no" to the activity
                // that started this one, and Finish returns to it.
                SetResult(Result.Ok, intent);
                Finish();
            }
            catch (Exception ex)
            {
            }
        }

        private void SearchView_QueryTextChange(object sender, SearchView.QueryTextChangeEventArgs e)
        {
            try
            {
                // Filtering starts from the full list each time, so deleting characters widens the
                // result again.
                _list_collection_current = Find_From_List(e.NewText, _list_collection);
                adapter_listview = new OR_Adapter_Collection(this, Resource.Layout.OR_Listview_Collection_Verify_Item_Layout, _list_collection_current, 1);
                lv_sales_order.Adapter = adapter_listview;
                // The total counts the rows on screen after filtering.
                tv_lb_pending_status.Text = "Total : " + _list_collection_current.Count.ToString();
            }
            catch
            {

            }
        }
        private void Populate_ListView()
        {
            Collection_BO bo = new Collection_BO();
            try
            {
                bo._c_code = _me._cc;
                bo._uid = _me._uid;
                // Dates are rewritten as yyyy-MM-dd before sending.
                bo._fr_date = DateTime.Parse(tv_fr_date.Text).ToString("yyyy-MM-dd");
                bo._to_date = DateTime.Parse(tv_to_date.Text).ToString("yyyy-MM-dd");

                // A to-date before the from-date stops the search before any request is made.
                if (!new MyCommon_BLL().IsValid_From_And_To_Date(DateTime.Parse(tv_fr_date.Text), DateTime.Parse(tv_to_date.Text)))
                {
                    new MyMessageForm().Information_Message(this, "To date cannot less than from date.");
                    return;
                }

                // Only the user's own collections, of every status; _op 1 selects this listing.
                bo._l_id = "0";
                bo._cid = "0";
                bo._entry_by = _me._uid;
                bo._cs_id = "0";
                bo._cm_id = "0";
                bo._op = 1;
            }
            catch (Exception) { }

            ProgressDialog prodialog = new MyCommon_BLL().Get_ProgressDialog(this, "Loading...");
            try
            {
                prodialog.Show();
                Thread thread = new Thread(() =>
                {
                    try
                    {
                        // This call is synchronous, so it blocks the worker thread, not the UI.
                        _list_collection = new LT_WebService_Access().Get_Collection_Customer(bo);
                        // Both fields point to the same list, so a new search replaces any earlier
                        // filtered result.
                        _list_collection_current = _list_collection;

                        RunOnUiThread(() =>
                        {
                            try
                            {
                                adapter_listview = new OR_Adapter_Collection(this, Resource.Layout.OR_Listview_Collection_Verify_Item_Layout, _list_collection, 1);
                                lv_sales_order.Adapter = adapter_listview;

                                // With no rows, the search box is hidden because there is nothing
                                // to filter.
                                if (_list_collection.Count == 0)
                                {
                                    Toast.MakeText(this, "No Record Found.", ToastLength.Long).Show();
                                    sv_search_list.Visibility = ViewStates.Gone;
                                }
                                else
                                {
                                    sv_search_list.Visibility = ViewStates.Visible;
                                }

                                // The count shown right after a search, before any filtering.
                                tv_lb_pending_status.Text = "Total : " + _list_collection_current.Count.ToString();
                            }
                            catch (Exception ex) { }
                        });
                    }
                    catch (Exception) { }
                    // Dismissed after the UI update is queued, whether or not the fetch succeeded.
                    prodialog.Dismiss();
                });
                thread.Start();
            }
            catch { }
        }

        /// <summary>
        /// Returns the rows whose customer name followed by reference contains the text, ignoring
        /// case; an empty text returns the whole list.
        /// </summary>
        private List<Collection_View_BO> Find_From_List(string text, List<Collection_View_BO> pending_list)
        {
            if (string.IsNullOrEmpty(text))
            {
                return pending_list;
            }
            List<Collection_View_BO> new_pending_list = new List<Collection_View_BO>();
            foreach (Collection_View_BO bo in pending_list)
            {
                // Name and reference are joined with no separator, so a match can span both. For
                // example, name "AB" and reference "12" give "ab12", which matches "b1".
                if ((bo._nm + bo._ref).ToLower().Contains(text.ToLower()))
                {
                    new_pending_list.Add(bo);
                }
            }
            return new_pending_list;
        }
        #endregion
    }
}
