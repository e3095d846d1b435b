/*
 * Shows the sales orders awaiting delivery and lets the user open one. On start the handlers are
 * attached, then the search button is clicked in code. That click fetches the orders from the web
 * service on a worker thread and binds them on the UI thread. Typing in the search view filters
 * the fetched orders by customer name and sales id into the list that is shown. Tapping a row
 * opens the order screen for a result, and a successful return removes that order from the lists
 * and updates the total.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using BO;



namespace ERP
{
    [Activity(Label = "Sales Order Status", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class OR_SalesOrder_Inv_To_Delivery_Activity : Activity
    {
        /// <summary>
        /// Replaced in FindViews by the signed-in user's record from the local database; its
        /// company code and user id go into every order request.
        /// </summary>
        BO.LT_User_Access_BO _me = new BO.LT_User_Access_BO();
        Button btn_search;
        List<BO.Master_BO> list_location_wise = new List<BO.Master_BO>();
        List<BO.Master_BO> list_retailer = new List<BO.Master_BO>();
        SpinnerAdapterCommon adapter;

        /// <summary>
        /// order_list holds the full result of the last fetch, while order_list_current is what the
        /// ListView shows and what row positions index. After a fetch both fields refer to the same
        /// list object, until a search assigns a filtered list.
        /// </summary>
        List<BO.Sales_Order_View_BO> order_list = new List<BO.Sales_Order_View_BO>();
        List<BO.Sales_Order_View_BO> order_list_current = new List<BO.Sales_Order_View_BO>();
        ListView lv_sales_order;
        SearchView sv_search_list;
        TextView tv_lb_pending_status;
        bool IsInitial = true;
        OR_Adapter_Sales_Order adapter_listview;
        int _row_index;



        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            // Create your application here
            ActionBar.Hide();
            // The order of these three calls matters: the click performed in Initial_View loads
            // data only if HandleEvents has already attached Btn_show_Click, and that handler
            // needs the views found by FindViews.
            SetContentView(Resource.Layout.OR_SalesOrder_Inv_To_Delivery);
            FindViews();
            HandleEvents();
            Initial_View();
        }


        private void FindViews()
        {
            _me = new DataBase().LT_User_Own_Info_Select();
            FindViewById<TextView>(Resource.Id.tv_page_title).Text = "Invoice To Delivery";
            tv_lb_pending_status = FindViewById<TextView>(Resource.Id.tv_lb_pending_status);
            btn_search = FindViewById<Button>(Resource.Id.btn_search);
            lv_sales_order = FindViewById<ListView>(Resource.Id.lv_sales_order);
            sv_search_list = FindViewById<SearchView>(Resource.Id.sv_search_list);
            RelativeLayout MainLayout = FindViewById<RelativeLayout>(Resource.Id.MainLayout);
            // The search box stays hidden until a fetch returns at least one order.
            sv_search_list.Visibility = ViewStates.Gone;
            sv_search_list.SetQueryHint("Search By customer name or salesid");
            MainLayout.RequestFocus();

            try
            {
                DataBase _db = new DataBase();
                BO.Theme_BO _tbo = _db.Theme_BO_Select();
                // The bottom bar is recoloured only when a theme row exists with a non-empty app
                // name; a colour string that cannot be parsed throws, is ignored, and leaves the
                // layout's own colour.
                if (_tbo != null && _tbo._app_name != "")
                {
                    FindViewById<LinearLayout>(Resource.Id.bottom_icon).SetBackgroundColor(Android.Graphics.Color.ParseColor(_tbo._bottom_color));
                }
            }
            catch (Exception ex)
            {

            }
        }



        private void Initial_View()
        {
            try
            {
                // Performing the click runs the same load as a manual tap, so the list fills as
                // soon as the screen opens.
                btn_search.PerformClick();

            }
            catch (Exception ex)
            {

            }
        }

        private void Initial_List()
        {

        }

        private void HandleEvents()
        {
            try
            {
                btn_search.Click += Btn_show_Click;
                sv_search_list.QueryTextChange += SearchView_QueryTextChange;
                lv_sales_order.ItemClick += listView_item_ItemClick;
            }
            catch (Exception ex)
            {
                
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
                // The clicked row is saved so OnActivityResult knows which order to remove; the
                // order is looked up in order_list_current, the list the rows show.
                _row_index = e.Position;
                Sales_Order_View_BO _ord_head = order_list_current[e.Position];
                Intent _intent = new Intent(this, typeof(OR_SalesOrder_Activity));
                _intent.PutExtra("sales_id", _ord_head._sid);
                _intent.PutExtra("option", MyEnum.Order.delivery_pending.ToString());
                // Request code 103 is the code OnActivityResult checks before removing the order.
                StartActivityForResult(_intent, 103);
            }
            catch (Exception ex)
            {

            }
        }

        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            if (resultCode == Result.Ok)
            {
                if(requestCode == 103)
                {
                    try
                    {
                        // The stored index refers to order_list_current; the order leaves both
                        // lists. An out-of-range index throws and the list is left unchanged.
                        Sales_Order_View_BO _done = order_list_current[_row_index];
                        order_list.Remove(_done);
                        order_list_current.Remove(_done);
                        // The adapter is rebuilt over order_list_current so that the rows and the
                        // total match the lists after the removal.
                        adapter_listview = new OR_Adapter_Sales_Order(this, Resource.Layout.OR_Listview_Pending_SalesOrder_Customer_Copy, order_list_current, 2);
                        lv_sales_order.Adapter = adapter_listview;

                        tv_lb_pending_status.Text = "Total : " + order_list_current.Count.ToString();
                    }
                    catch (Exception ex)
                    {

                    }
                }
                
            }
        }

        private void SearchView_QueryTextChange(object sender, SearchView.QueryTextChangeEventArgs e)
        {
            try
            {
                // Filtering always starts from the full order_list, so deleting characters widens
                // the result again, and an empty query gives back order_list itself.
                order_list_current = Find_From_List(e.NewText, order_list);
                adapter_listview = new OR_Adapter_Sales_Order(this, Resource.Layout.OR_Listview_Pending_SalesOrder_Customer_Copy, order_list_current, 1);
                lv_sales_order.Adapter = adapter_listview;
                tv_lb_pending_status.Text = "Total : " + order_list_current.Count.ToString();
            }
            catch
            {

            }

        }


        private async void Populate_ListView()
        {
            BO.Sales_BO bo = new BO.Sales_BO();
            bo._c_code = _me._cc;
            bo._User_Id = _me._uid;
            // This request carries no date range, "0" for every filter code and operation code 13.
            bo._From_Date = "";
            bo._To_Date = "";

            bo._cid = "0";
            bo._entry_by = "0";
            bo._loc_id = "0";
            bo._status_code = "0";
            bo._op = 13;


            ProgressDialog prodialog = new MyCommon_BLL().Get_ProgressDialog(this, "Loading...");
            try
            {
                prodialog.Show();
                // The web call runs on a new thread. Adapter and view changes are posted back
                // through RunOnUiThread because views may only be changed on the UI thread.
                new Thread(new ThreadStart(() =>
                {
                    try
                    {
                        order_list = new LT_WebService_Access().Get_Sales_Order_Customer(bo);
                        order_list_current = order_list;
                        RunOnUiThread(() =>
                        {
                            try
                            {
                                adapter_listview = new OR_Adapter_Sales_Order(this, Resource.Layout.OR_Listview_Pending_SalesOrder_Customer_Copy, order_list, 2);
                                lv_sales_order.Adapter = adapter_listview;
                                if (order_list.Count == 0)
                                {
                                    Toast.MakeText(this, "No Record Found.", ToastLength.Long).Show();
                                }
                                // The search box is shown only when there is something to filter.
                                if (order_list.Count == 0)
                                {
                                    sv_search_list.Visibility = ViewStates.Gone;
                                }
                                else
                                {
                                    sv_search_list.Visibility = ViewStates.Visible;
                                }

                                tv_lb_pending_status.Text = "Total : " + order_list.Count.ToString();
                            }
                            catch (Exception ex)
                            {

                            }


                        });
                    }
                    catch (Exception ex)
                    {

                    }
                    // Reached whether the fetch succeeded or threw, so a failed fetch does not
                    // leave the loading dialog open.
                    prodialog.Dismiss();
                })).Start();

            }
            catch
            {

            }


        }

        private List<BO.Sales_Order_View_BO> Find_From_List(string text, List<BO.Sales_Order_View_BO> pending_list)
        {

            List<BO.Sales_Order_View_BO> _list = new List<BO.Sales_Order_View_BO>();
            try
            {
                // A null or empty query skips filtering and falls through to return the input list
                // unchanged.
                if (text != null && text.Length > 0)
                {
                    foreach (BO.Sales_Order_View_BO bo in pending_list)
                    {
                        // Null entries are skipped rather than matched.
                        if (bo != null)
                        {
                            text = text.ToLower();
                            // A row matches when the query occurs in the customer name and sales
                            // id joined with no separator, compared in lower case. For name "Rahim
                            // Store" and id "SO12" the text is "rahim storeso12", so "store" and
                            // "so12" match, and so does "reso", which spans the join.
                            if ((bo._cnm + bo._sid).ToLower().Contains(text))
                            {
                                _list.Add(bo);
                            }
                        }
                    }
                    return _list;
                }



            }
            catch (Exception ex)
            {

            }
            // Reached for an empty query or when filtering throws; either way the caller shows the
            // unfiltered list.
            return pending_list;
        }
    }
}
