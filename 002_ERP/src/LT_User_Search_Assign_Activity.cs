/*
 * Shows the users not yet assigned (_ha false) for selection, with search and paging like the user
 * search screen. OnCreate takes the list from MyStatic_Class._lt_user_basic_all after FindViews,
 * and Populate_ListView binds those users whose _ha is false as _user_un_assigned. The select-all
 * checkbox writes its state into _ha of every unassigned user and rebinds that subset. A query
 * instead binds matches from the full list. Pressing Back returns Result.Ok to the calling
 * activity.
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
using Android.Util;

namespace ERP
{
    [Activity(Label = "", ConfigurationChanges = (Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize))]
    public class LT_User_Search_Assign_Activity : Activity
    {
        private Spinner spinner_user;
        private SearchView sv_user;
        private ListView lv_user;
        private LT_Adapter_User_Search_Assign adapter_listview;
        private List<LT_User_Basic_BO> _list_user = new List<LT_User_Basic_BO>();//Complete Item
        private List<LT_User_Basic_BO> _list_user_current = new List<LT_User_Basic_BO>();//Item For Showing

        private List<LT_User_Basic_BO> _list_user_sv = new List<LT_User_Basic_BO>();//Search Item After Searching
        /// <summary>
        /// Users whose _ha was false when the screen opened; filled once in Populate_ListView and
        /// the target of the select-all checkbox.
        /// </summary>
        private List<LT_User_Basic_BO> _user_un_assigned = new List<LT_User_Basic_BO>();

        private string _view_call_option = "0";
        private bool _is_searching = false;
        private CheckBox chk_box_all;
        private TextView tv_total;

        private readonly object _scrollLockObject = new object();
        private int _items_per_page = 25;
        private bool _can_load_more_items { get; set; }
        private int _current_page_value { get; set; }
        private bool _is_busy { get; set; } = false;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            ActionBar.Hide();
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.LT_User_Search_Assign);
            FindViews();
            // Assigned after FindViews and before Initial_View, because Populate_ListView filters
            // this list.
            _list_user = MyStatic_Class._lt_user_basic_all;
            Initial_View();
            HandleEvents();
        }
        private void FindViews()
        {
            try
            {
                FindViewById<TextView>(Resource.Id.tv_page_title).Text = "USER ASSIGN";
                new MyCommon_BLL().Set_Login_User_Image(FindViewById<ImageView>(Resource.Id.iv_user));
                lv_user = FindViewById<ListView>(Resource.Id.lvItems);
                sv_user = FindViewById<SearchView>(Resource.Id.sv_top_product_search);
                tv_total = FindViewById<TextView>(Resource.Id.tv_total);
                sv_user.SetQueryHint("Search By User Name");
                _view_call_option = Intent.GetStringExtra("option");
                chk_box_all = FindViewById<CheckBox>(Resource.Id.chk_box_all);
                FindViewById<RelativeLayout>(Resource.Id.RelativeLayout_Own_Layout).RequestFocus();//For Search VIew remove Focus
            }
            catch (Exception) { }

            try
            {
                DataBase db = new DataBase();
                Theme_BO _theme_info = db.Theme_BO_Select();
                // Colors the footer only for a stored theme with a non-empty app name; if
                // ParseColor throws, the catch leaves the layout's own color.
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
                chk_box_all.CheckedChange += Chk_box_all_CheckedChange;
                lv_user.Scroll += KeepScrollingInfinitely;
            }
            catch (Exception) { }
        }
        /// <summary>
        /// Checking or clearing the box sets _ha on each user in _user_un_assigned to match. It
        /// then rebinds that subset with a new adapter, so any search results stop being shown.
        /// </summary>
        private void Chk_box_all_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            try
            {
                if (_user_un_assigned != null)
                {
                    foreach (LT_User_Basic_BO _item in _user_un_assigned)
                    {
                        _item._ha = chk_box_all.Checked;
                    }
                    // Points the shown list at the same subset the new adapter receives.
                    _list_user_current = _user_un_assigned;
                    // The unassigned list is shown whole, so a search's paging must not append to it.
                    _can_load_more_items = false;
                    adapter_listview = new LT_Adapter_User_Search_Assign(this, Resource.Layout.LT_Item_Adapter_User_Search_Assign, _user_un_assigned, 1);
                    lv_user.Adapter = adapter_listview;
                }
            }
            catch (Exception) { }
        }
        private void listView_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
        }
        private void SearchView_QueryTextChange(object sender, SearchView.QueryTextChangeEventArgs e)
        {
            try
            {
                _is_searching = false;
                // Only a query that is non-blank after trimming switches paging over to the search
                // results.
                if (e.NewText.Trim().Length > 0)
                {
                    _is_searching = true;
                }
                // An empty query yields the whole _list_user, assigned users included, not the
                // unassigned subset shown at start.
                _list_user_sv = FindInsideList(e.NewText);
                _current_page_value = 0;
                _list_user_current = new List<LT_User_Basic_BO>();
                // More than 25 matches start a fresh page at index 0, e.g. 60 matches bind 25 now
                // and leave 35 for scrolling. Otherwise all matches are bound and paging stops.
                if (_list_user_sv.Count > _items_per_page)
                {
                    Load_ListView_MoreItems(_items_per_page);
                }
                else
                {
                    _can_load_more_items = false;
                    _list_user_current = _list_user_sv;
                }
                if (_list_user_current != null)
                {
                    adapter_listview = new LT_Adapter_User_Search_Assign(this, Resource.Layout.LT_Item_Adapter_User_Search_Assign, _list_user_current, 1);
                    lv_user.Adapter = adapter_listview;
                }
                // Counts all matches, not only the rows bound so far.
                tv_total.Text = "Total Users : " + _list_user_sv.Count.ToString();
                lv_user.NestedScrollingEnabled = true;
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
                    Load_ListView_MoreItems(_items_per_page);
                    // The page is appended to the same _list_user_current that was passed to the
                    // adapter's constructor, so a refresh is requested instead of building a new
                    // adapter.
                    adapter_listview.NotifyDataSetChanged();
                    lv_user.InvalidateViews();
                }
            }
        }
        public override void OnBackPressed()
        {
            try
            {
                // The result Intent carries "option" as the int 1. SetResult runs before Finish so
                // the caller receives Result.Ok.
                Intent _Intent_Call = new Intent(this, typeof(LT_Task_Assign_Activity));
                _Intent_Call.PutExtra("option", 1);
                this.SetResult(Result.Ok, _Intent_Call);
                Finish();
            }
            catch { }
        }
        /// <summary>
        /// Case-insensitive substring match on _nm only. Null or empty text returns the _list_user
        /// reference. A throw during the loop, such as from a null _nm, also falls back to the full
        /// list.
        /// </summary>
        private List<LT_User_Basic_BO> FindInsideList(string text)
        {
            var _list_user_temp_search = _list_user;
            try
            {
                var _list_ordered = new List<LT_User_Basic_BO>();
                if (text != null && text.Length > 0)
                {
                    foreach (LT_User_Basic_BO _user_item in _list_user_temp_search)
                    {
                        if (_user_item != null && _user_item._nm.ToLower().Contains(text.ToLower()))
                        {
                            _list_ordered.Add(_user_item);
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
                if (_list_user != null)
                {
                    // Keeps only users with _ha false, e.g. 40 users with 15 assigned leave 25
                    // rows.
                    foreach (LT_User_Basic_BO _item in _list_user)
                    {
                        if (_item._ha == false)
                        {
                            _user_un_assigned.Add(_item);
                        }
                    }
                    // Binds the whole unassigned subset at once. _can_load_more_items is still
                    // false, so scrolling adds nothing until a search turns paging on.
                    _list_user_current = _user_un_assigned;
                    adapter_listview = new LT_Adapter_User_Search_Assign(this, Resource.Layout.LT_Item_Adapter_User_Search_Assign, _user_un_assigned, 1);
                    lv_user.Adapter = adapter_listview;
                    // The toast and the total use the full list, so when every user is already
                    // assigned, no toast appears and the total is non-zero.
                    if (_list_user.Count == 0)
                    {
                        Toast.MakeText(this, "No Record Found.", ToastLength.Long).Show();
                    }
                    tv_total.Text = "Total officers : " + _list_user.Count.ToString();
                    lv_user.NestedScrollingEnabled = true;
                }
            }
            catch (Exception) { }
        }
        /// <summary>
        /// Appends up to _item_per_page items from _list_user, or from _list_user_sv while
        /// searching, starting at _current_page_value. E.g. with 30 matches, the first call adds
        /// 0–24 and keeps paging on. The second call adds 25–29, reaches index 30, turns paging off
        /// and leaves the index at 30.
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
