/*
 * Shows a searchable, paged list of users fetched from a web service and opens a permission screen
 * for the tapped user. OnCreate first reads the signed-in user from the local database.
 * Populate_ListView then fetches the list on a worker thread and binds the first page on the UI
 * thread. _list_user holds every fetched user, _list_user_sv holds the current search result, and
 * _list_user_current holds only the rows bound to the adapter. Load_ListView_MoreItems appends the
 * next page from one of the first two lists into the third. Typing a query rebuilds the adapter,
 * and scrolling to the end appends a page until the source runs out.
 */
using System;
using BO;
using Android.App;
using Android.OS;
using Android.Widget;
using Android.Content;
using Android.Views;
using System.Collections.Generic;
using Android.Graphics;
using Android.Views.Animations;
using System.Threading;
using static ERP.MyStatic_Class;
using SearchView = Android.Widget.SearchView;
using Android.Runtime;
using System.Linq;
using static Android.Views.View;
using Plugin.Media;
using Android.Net;
using Android.Locations;
using Plugin.Geolocator;
using Java.Util;
using SQLite;
using Visibility = Android.Views.ViewStates;

namespace ERP
{
    [Activity(Label = "", ConfigurationChanges = (Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize))]
    public class LT_User_Search_Activity : Activity
    {
        private Spinner spinner_user;
        private SearchView sv_user;
        private ListView lv_user;
        private LT_Adapter_User adapter_listview;
        /// <summary>
        /// Replaced in FindViews by the locally stored own-user record; its _cc and _uid feed the
        /// web service query in Populate_ListView.
        /// </summary>
        private LT_User_Access_BO _me = new LT_User_Access_BO();
        private List<LT_User_BO> _list_user = new List<LT_User_BO>();//Complete Item
        private List<LT_User_BO> _list_user_current = new List<LT_User_BO>();//Item For Showing

        private List<LT_User_BO> _list_user_sv = new List<LT_User_BO>();//Search Item After Searching

        private TextView tv_company;
        /// <summary>
        /// Read from the "option" intent extra. "3" sets the officer title and passes mode 3 to the
        /// adapter; any other value passes mode 1.
        /// </summary>
        private string _option = "0";
        /// <summary>
        /// Chooses which list Load_ListView_MoreItems pages from: true means _list_user_sv, false
        /// means _list_user.
        /// </summary>
        private bool _is_searching = false;

        private readonly object _scrollLockObject = new object();
        private int _items_per_page = 25;
        /// <summary>
        /// _can_load_more_items turns false once a load reaches the end of its source, which stops
        /// KeepScrollingInfinitely from asking again. _current_page_value is the next index to copy
        /// and equals _list_user_current.Count after each load. _is_busy blocks a second load while
        /// one runs.
        /// </summary>
        private bool _can_load_more_items { get; set; }
        private int _current_page_value { get; set; }
        private bool _is_busy { get; set; } = false;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            ActionBar.Hide();
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.LT_User_Search_Activity);
            FindViews();
            Initial_View();
            HandleEvents();
        }
        private void FindViews()
        {
            try
            {
                // Done first because Populate_ListView, run later from Initial_View, reads _me._cc
                // and _me._uid for its query.
                _me = new DataBase().LT_User_Own_Info_Select();
                _option = Intent.GetStringExtra("option");
                FindViewById<TextView>(Resource.Id.tv_page_title).Text = "USER PERMISSION SELECT";
                if (_option == "3")
                {
                    FindViewById<TextView>(Resource.Id.tv_page_title).Text = "OFFICER INFORMATION";
                }
                new MyCommon_BLL().Set_Login_User_Image(FindViewById<ImageView>(Resource.Id.iv_user));
                lv_user = FindViewById<ListView>(Resource.Id.lvItems);
                tv_company = FindViewById<TextView>(Resource.Id.tv_company);
                sv_user = FindViewById<SearchView>(Resource.Id.sv_top_product_search);
                sv_user.SetQueryHint("Search By User Name");
                FindViewById<RelativeLayout>(Resource.Id.RelativeLayout_Own_Layout).RequestFocus();//For Search VIew remove Focus
            }
            catch (Exception) { }

            try
            {
                DataBase db = new DataBase();
                Theme_BO _theme_info = db.Theme_BO_Select();
                // Colors the footer only when a stored theme has a non-empty app name; if
                // ParseColor throws on _bottom_color, the catch leaves the layout's own color in
                // place.
                if (_theme_info != null && _theme_info._app_name != "")
                {
                    FindViewById<LinearLayout>(Resource.Id.LinearLayout_Footer_Zero).
                    SetBackgroundColor(Color.ParseColor(_theme_info._bottom_color));
                }
            }
            catch (Exception) { }
        }
        private void Initial_View()
        {
            Populate_ListView();
        }
        private void HandleEvents()
        {
            try
            {
                sv_user.QueryTextChange += new EventHandler<SearchView.QueryTextChangeEventArgs>(SearchView_QueryTextChange);
                lv_user.ItemClick += new EventHandler<AdapterView.ItemClickEventArgs>(listView_ItemClick);
                lv_user.Scroll += KeepScrollingInfinitely;
            }
            catch (Exception) { }
        }
        private void KeepScrollingInfinitely(object sender, AbsListView.ScrollEventArgs args)
        {
            lock (_scrollLockObject)
            {
                // True when the last visible row is the last bound row, e.g. first visible 10 plus
                // 15 visible reaches a total of 25.
                var isReachedBottom = args.FirstVisibleItem + args.VisibleItemCount >= args.TotalItemCount;
                if (isReachedBottom && _can_load_more_items && !_is_busy)
                {
                    _is_busy = true;
                    // Load_ListView_MoreItems appends to the same _list_user_current that was
                    // passed to the adapter's constructor, so the adapter is told to refresh
                    // rather than being rebuilt.
                    Load_ListView_MoreItems(_items_per_page);
                    adapter_listview.NotifyDataSetChanged();
                    lv_user.InvalidateViews();
                }
            }
        }
        private void listView_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            try
            {
                Intent _Intent_Call = new Intent(this, typeof(LT_Permission_Department_Activity));
                // Row positions follow _list_user_current, the bound rows; _list_user is used only
                // when that list is empty. E.g. after a search narrows the list to 3 users,
                // position 1 picks the second match, not the second user overall.
                var _user_item = _list_user_current.Count == 0 ? _list_user[e.Position] : _list_user_current[e.Position];
                _Intent_Call.PutExtra("_id", _user_item._id);
                // Sent as full name, " | ", then id.
                _Intent_Call.PutExtra("_name", _user_item._fn + " | " + _user_item._id);
                _Intent_Call.PutExtra("_u_desig_n", _user_item._dgn);
                _Intent_Call.PutExtra("_u_dept_n", _user_item._dtn);
                _Intent_Call.PutExtra("_u_loc_n", _user_item._ln);
                StartActivity(_Intent_Call);
            }
            catch (Exception) { }
        }
        private void SearchView_QueryTextChange(object sender, SearchView.QueryTextChangeEventArgs e)
        {
            try
            {
                // Only a query that is non-blank after trimming switches paging over to the search
                // results.
                _is_searching = false;
                if (e.NewText.Trim().Length > 0)
                {
                    _is_searching = true;
                }
                _list_user_sv = FindInsideList(e.NewText);
                _current_page_value = 0;
                _list_user_current = new List<LT_User_BO>();
                // More than one page of matches starts paging again from index 0, e.g. 60 matches
                // bind 25 now and leave 35 for scrolling. With 25 or fewer matches, all of them
                // are bound at once and paging is turned off.
                if (_list_user_sv.Count > _items_per_page)
                {
                    Load_ListView_MoreItems(_items_per_page);
                }
                else
                {
                    _can_load_more_items = false;
                    // With an empty query, FindInsideList returns _list_user itself, so this binds
                    // the full list when it holds 25 or fewer users.
                    _list_user_current = _list_user_sv;
                }
                if (_option == "3")
                {
                    adapter_listview = new LT_Adapter_User(this, Resource.Layout.LT_Item_User, _list_user_current, 3);
                }
                else
                {
                    adapter_listview = new LT_Adapter_User(this, Resource.Layout.LT_Item_User, _list_user_current, 1);
                }
                lv_user.Adapter = adapter_listview;
                // Counts all matches, not only the rows bound so far.
                tv_company.Text = "Total Users : " + _list_user_sv.Count.ToString();
                lv_user.NestedScrollingEnabled = true;
            }
            catch (Exception) { }
        }
        /// <summary>
        /// Case-insensitive substring match of the query against full name, a space and id, e.g.
        /// "ann 7" matches _fn "Ann" with _id "72". Null entries are skipped. Null or empty text
        /// returns the _list_user reference unchanged, as does an exception thrown while filtering.
        /// </summary>
        private List<LT_User_BO> FindInsideList(string text)
        {
            var _list_user_temp_search = _list_user;
            try
            {
                var _list_ordered = new List<LT_User_BO>();
                if (text != null && text.Length > 0)
                {
                    foreach (LT_User_BO _user_item in _list_user_temp_search)
                    {
                        if (_user_item != null)
                        {
                            text = text.ToLower();
                            if ((_user_item._fn + " " + _user_item._id).ToLower().Contains(text))
                            {
                                _list_ordered.Add(_user_item);
                            }
                        }
                    }
                    return _list_ordered;
                }
            }
            catch
            {
            }
            return _list_user_temp_search;
        }
        private void Populate_ListView()
        {
            try
            {
                // The dialog is shown before the worker starts and dismissed at the end of the
                // worker, whether the fetch returned or threw.
                Dialog _prodialog = new MyCommon_BLL().Get_ProgressDialog(this, "Loading...");
                try
                {
                    _prodialog.Show();// Display ProgressBar
                    new Thread(new ThreadStart(() =>
                    {
                        try
                        {
                            // The query is built from the signed-in user's company code and id,
                            // with department and location set to "0".
                            LT_User_BO _search_adv = new LT_User_BO();
                            _search_adv._cc = _me._cc.ToString();
                            _search_adv._dept = "0";
                            _search_adv._loc = "0";
                            _search_adv._id = _me._uid;
                            _search_adv._op = 3;//all dropdown list
                            // A null reply from the service becomes an empty list, so later Count
                            // calls see zero instead of failing.
                            this._list_user = new LT_WebService_Access().Get_Lt_User_Info(_search_adv) ?? new List<LT_User_BO>();
                            // Adapter, ListView and toast work must run on the UI thread, so the
                            // binding is posted there.
                            RunOnUiThread(() =>
                            {
                                try
                                {
                                    if (_list_user != null)
                                    {
                                        // _current_page_value is still 0 here, so this binds items
                                        // 0–24, and it sets _can_load_more_items false when fewer
                                        // than 25 users came back.
                                        Load_ListView_MoreItems(_items_per_page);
                                        if (_option == "3")
                                        {
                                            adapter_listview = new LT_Adapter_User(this, Resource.Layout.LT_Item_User, _list_user_current, 3);
                                        }
                                        else
                                        {
                                            adapter_listview = new LT_Adapter_User(this, Resource.Layout.LT_Item_User, _list_user_current, 1);
                                        }
                                        lv_user.Adapter = adapter_listview;
                                    }
                                    if (_list_user_current.Count == 0)
                                    {
                                        Toast.MakeText(this, "No Record Found.", ToastLength.Long).Show();
                                    }
                                    // Shows the full fetched count; the search handler later
                                    // replaces it with the match count.
                                    tv_company.Text = "Total officers : " + _list_user.Count.ToString();
                                    lv_user.NestedScrollingEnabled = true;
                                }
                                catch { }
                            });
                        }
                        catch { }
                        _prodialog.Dismiss();
                    })).Start();
                }
                catch { }
            }
            catch (Exception) { }
        }
        /// <summary>
        /// Appends up to _item_per_page items from _list_user, or from _list_user_sv while
        /// searching, starting at _current_page_value. E.g. with 30 items, the first call adds 0–24
        /// and leaves paging on at 25. The second call adds 25–29, hits index 30, turns paging off
        /// and leaves the index at 30. A source of exactly 25 keeps paging on after the first call;
        /// the next call adds nothing and then turns it off.
        /// </summary>
        public void Load_ListView_MoreItems(int _item_per_page)
        {
            _is_busy = true;
            if (!_is_searching)
            {
                for (int i = _current_page_value; i < _current_page_value + _item_per_page; i++)
                {
                    if (i < _list_user.Count)
                    {
                        _list_user_current.Add(_list_user[i]);
                    }
                    else
                    {
                        _can_load_more_items = false;
                        _current_page_value = _list_user_current.Count;
                        _is_busy = false;
                        return;
                    }
                }
            }
            else
            {
                for (int i = _current_page_value; i < _current_page_value + _item_per_page; i++)
                {
                    if (i < _list_user_sv.Count)
                    {
                        _list_user_current.Add(_list_user_sv[i]);
                    }
                    else
                    {
                        _can_load_more_items = false;
                        _current_page_value = _list_user_current.Count;
                        _is_busy = false;
                        return;
                    }
                }
            }
            // Reached only when a whole page was copied without running past the source.
            _can_load_more_items = true;
            _current_page_value = _list_user_current.Count;
            _is_busy = false;
        }
    }
}
