/*
 * Lets the user pick one customer of the company from a searchable list and hands it back to the
 * calling screen. The full customer list is fetched once on a worker thread and kept as _list_all.
 * _list_current holds the rows now shown: it is the whole list after loading and a filtered list
 * after each change in the search box. Bind_List turns _list_current into short row objects in the
 * same order, so a tapped row position indexes _list_current. The tapped customer is serialized to
 * JSON and returned with SetResult, along with the "option" value the screen was started with.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using BO;
using static Android.Widget.SearchView;
using System.Threading;
using Android.Graphics;

namespace ERP
{
    /// <summary>
    /// Lists the company's customers with a search box; a tapped row goes back to the entry screen
    /// as "option" and the full "LT_Customer_BO".
    /// </summary>
    [Activity(Label = "", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class LT_Customer_Search_Activity : Activity
    {

        private LT_Adapter_Listview_Customer_Short adapter_listview;

        /// <summary>
        /// _list_all is replaced only once the load finishes. _list_current is either the same list
        /// object or a filtered list built from it.
        /// </summary>
        private List<LT_Customer_BO> _list_all = new List<LT_Customer_BO>();
        private List<LT_Customer_BO> _list_current = new List<LT_Customer_BO>();
        private LT_User_Access_BO _me = new LT_User_Access_BO();
        /// <summary>
        /// Defaults to 1 when the caller passes no "option"; the value is returned unchanged with
        /// the picked customer.
        /// </summary>
        private int _option = 1;

        private ListView lv_customer;
        private TextView tv_total;
        private SearchView sv_customer;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            ActionBar.Hide();

            SetContentView(Resource.Layout.LT_Customer_Search);

            FindViews();

            _option = Intent.GetIntExtra("option", 1);

            HandleEvents();

            Populate_ListView();
        }

        private void FindViews()
        {
            _me = new DataBase().LT_User_Own_Info_Select();

            FindViewById<TextView>(Resource.Id.tool_title).Text = "CUSTOMER INFO";

            tv_total = FindViewById<TextView>(Resource.Id.tv_total);
            sv_customer = FindViewById<SearchView>(Resource.Id.SearchView01);
            lv_customer = FindViewById<ListView>(Resource.Id.lv_list);

            FindViewById<RelativeLayout>(Resource.Id.RelativeLayout01).RequestFocus();

            try
            {
                DataBase db = new DataBase();
                Theme_BO theme_BO = db.Theme_BO_Select();

                // The header color is changed only when a theme row exists with a non-empty app
                // name. If ParseColor rejects the color string, the catch leaves the default
                // header.
                if (theme_BO != null && theme_BO._app_name != "")
                {
                    FindViewById<LinearLayout>(Resource.Id.lin_header).SetBackgroundColor(Color.ParseColor(theme_BO._bottom_color));
                }
            }
            catch (Exception ex)
            {

            }
        }

        private void HandleEvents()
        {
            lv_customer.ItemClick += lv_customer_ItemClick;
            sv_customer.QueryTextChange += SearchView_QueryTextChange;
        }

        private void lv_customer_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            try
            {
                // e.Position counts rows of the adapter built from _list_current, so the same
                // position picks the matching full record.
                LT_Customer_BO lT_Customer_BO = _list_current[e.Position];

                // The intent only carries extras back through SetResult; it does not start the
                // entry screen.
                Intent intent = new Intent(this, typeof(LT_Customer_Entry_Activity));
                intent.PutExtra("option", _option);
                // The record travels as a JSON string extra, which the receiver deserializes back
                // into LT_Customer_BO.
                intent.PutExtra("LT_Customer_BO", JsonConvert.SerializeObject(lT_Customer_BO));
                SetResult(Result.Ok, intent);
                this.Finish();
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Every keystroke refilters the whole _list_all and rebuilds the adapter, so the shown
        /// rows and _list_current never drift apart.
        /// </summary>
        private void SearchView_QueryTextChange(object sender, QueryTextChangeEventArgs e)
        {
            try
            {
                _list_current = FindInsideList(e.NewText);
                Bind_List();
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Matches case-insensitively against name, mobile, address and _cid joined by spaces; an
        /// empty query gives the full list.
        /// </summary>
        private List<LT_Customer_BO> FindInsideList(string text)
        {
            List<LT_Customer_BO> list = new List<LT_Customer_BO>();
            // For an empty query the same _list_all object is returned, not a copy, so
            // _list_current and _list_all then share one list.
            if ((text == null) || (text.Length == 0))
            {
                return _list_all;
            }
            text = text.ToLower();
            foreach (LT_Customer_BO a in _list_all)
            {
                // Fields are joined with spaces, so a query can match across two of them. For
                // example, "ali 0171" matches a customer named "Ali" whose mobile starts with
                // "0171".
                string s = (a._cnm + " " + a._cmo + " " + a._cad + " " + a._cid);
                if (s.ToLower().Contains(text))
                {
                    list.Add(a);
                }
            }
            return list;
        }

        /// <summary>
        /// The rows show the short view of each customer; positions stay those of _list_current.
        /// </summary>
        private void Bind_List()
        {
            List<LT_Customer_View_BO> _rows = new List<LT_Customer_View_BO>();
            // The rows copy only the fields the short layout needs, keeping the order of
            // _list_current.
            foreach (LT_Customer_BO a in _list_current)
            {
                _rows.Add(new LT_Customer_View_BO { _cid = a._cid, _cnm = a._cnm, _cad = a._cad, _lnm = a._lnm, _lat = a._lat, _lng = a._lng });
            }
            adapter_listview = new LT_Adapter_Listview_Customer_Short(this, Resource.Layout.LT_Customer_Listview_Item_Short, _rows, 1);
            lv_customer.Adapter = adapter_listview;
            tv_total.Text = "Total Customers : " + _list_current.Count.ToString();
        }

        private void Populate_ListView()
        {
            // The request names the company and user from _me with _cid set to "0".
            LT_Customer_BO lT_Customer_BO = new LT_Customer_BO();
            lT_Customer_BO._cc = _me._cc.ToString();
            lT_Customer_BO._uid = _me._uid.ToString();
            lT_Customer_BO._cid = "0";

            ProgressDialog progress_dialog = new MyCommon_BLL().Get_ProgressDialog(this, "Loading...");

            try
            {
                progress_dialog.Show();

                // The async delegate runs on a new thread with no UI synchronization context, so
                // its continuation after the await is not on the UI thread; binding is therefore
                // posted with RunOnUiThread.
                new Thread(new ThreadStart(async delegate
                {
                    try
                    {
                        List<LT_Customer_BO> list = await new LT_WebService_Access().Get_Lt_Customer_Info_New(lT_Customer_BO);

                        RunOnUiThread(() =>
                        {
                            try
                            {
                                // Both lists are set on the UI thread, the same thread the search
                                // and tap handlers run on.
                                _list_all = list;
                                _list_current = _list_all;
                                Bind_List();

                                if (_list_all.Count == 0)
                                {
                                    Toast.MakeText(this, "No Record Found.", ToastLength.Long).Show();
                                }
                            }
                            catch (Exception e)
                            {
                            }
                        });
                    }
                    catch (Exception ex)
                    {
                    }

                    // Reached whether the fetch succeeded or threw, so the dialog always closes.
                    progress_dialog.Dismiss();
                })).Start();
            }
            catch
            {

            }
        }
    }
}
