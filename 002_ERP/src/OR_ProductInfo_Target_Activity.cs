/*
 * Shows the active products in a list where each row's quantity can be raised, lowered or typed
 * in, and writes every change to the stored cart through Product_BO_Update_Cart_Items. A badge on
 * the cart icon shows how many cart entries the database returns, refreshed after every change.
 * Typing in the search view refetches active products, filters them by name and id, and rebuilds
 * the adapter and its handlers around the filtered list. The sync button clears the image cache
 * and reloads the full list, and the cart icon closes the screen with Result.Ok once the cart
 * holds anything.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using BO;
using RU.Nikartm.Support;

namespace ERP
{
    [Activity(Label = "Product Information", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class OR_ProductInfo_Target_Activity : Activity
    {
        LT_User_Access_BO _me = new LT_User_Access_BO();
        private ListView lv_product;
        private ImageBadgeView imgbag_cart;
        private SearchView sv_prd;
        private OR_Adapter_Listview_Product_Target _adapter_prd;
        List<OR_Product_BO> _list_all = new List<OR_Product_BO>();
        List<OR_Product_BO> _list_current = new List<OR_Product_BO>();
        List<OR_Product_BO> _list_user_sv = new List<OR_Product_BO>();
        List<OR_Product_BO> _list_order = new List<OR_Product_BO>();
        private int _option, _mode = 1;
        private Button btn_sync;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            ActionBar.Hide();
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.OR_ProductInfo_Target);
            // Both extras default to 1 when the caller sets none; they are handed unchanged to
            // each adapter built.
            _option = Intent.GetIntExtra("option", 1);
            _mode = Intent.GetIntExtra("mode", 1);
            FindViews();
            // Populate_ListView is not awaited, so OnCreate goes on to attach handlers while it
            // runs.
            Populate_ListView();
            HandleEvents();
        }
        private void FindViews()
        {
            _me = new DataBase().LT_User_Own_Info_Select();
            FindViewById<TextView>(Resource.Id.txt_page_title).Text = "Product Information";
            lv_product = FindViewById<ListView>(Resource.Id.lv_product);
            btn_sync = FindViewById<Button>(Resource.Id.btn_sync);
            sv_prd = FindViewById<SearchView>(Resource.Id.sv_prd);
            sv_prd.SetQueryHint("Search By Product Name");
            imgbag_cart = FindViewById<ImageBadgeView>(Resource.Id.cart);

            try
            {
                DataBase _dblayer = new DataBase();
                Theme_BO _theme = _dblayer.Theme_BO_Select();
                if (_theme != null)
                {
                    if (_theme._app_name != "")
                    {
                        LinearLayout ln_footer = FindViewById<LinearLayout>(Resource.Id.ln_footer);
                        ln_footer.SetBackgroundColor(Android.Graphics.Color.ParseColor(_theme._bottom_color));
                    }
                }
            }
            catch (Exception)
            {

            }
        }
        private void HandleEvents()
        {
            btn_sync.Click += btn_sync_Click;
            imgbag_cart.Click += imgbag_cart_Click;
            sv_prd.QueryTextChange += SearchView_prdSearch_QueryTextChange;
        }

        private void btn_sync_Click(object sender, EventArgs e)
        {
            try
            {
                // The cache clear is started but not awaited before the list is rebuilt from the
                // active products.
                FFImageLoading.ImageService.Instance.InvalidateCacheAsync(FFImageLoading.Cache.CacheType.All);
                Populate_ListView();
            }
            catch (Exception)
            {

            }
        }

        private void imgbag_cart_Click(object sender, EventArgs e)
        {
            try
            {
                List<OR_Product_BO> UpdateList = new List<OR_Product_BO>();
                var receiveList = new DataBase().Product_BO_Select_Cart_Items();

                // With an empty cart the screen stays open with a message; otherwise it finishes
                // with Result.Ok for the activity that started it.
                if (receiveList.Count == 0)
                {
                    new MyMessageForm().Information_Message(this, "No product found.");
                    return;
                }
                SetResult(Result.Ok);
                Finish();
            }
            catch (Exception)
            {

            }
        }
        private List<OR_Product_BO> FindInsideList(string text)
        {
            List<OR_Product_BO> _product_list = new List<OR_Product_BO>();
            try
            {
                // Active products are fetched again on every query, so the filter runs over the
                // stored list, not over the rows currently shown.
                _product_list = new DataBase().Product_BO_Select_Active();
                List<OR_Product_BO> newList = new List<OR_Product_BO>();
                // A null or empty query skips filtering and returns all active products; if the
                // fetch throws, whatever _product_list holds at that point is returned.
                if (text != null && text.Length > 0)
                {
                    foreach (var product in _product_list)
                    {
                        if (product != null)
                        {
                            text = text.ToLower();
                            // Name and id are joined before matching: a product named "Soap" with
                            // id "P12" gives "soapp12", matched by "soap", "p12" and also "pp1",
                            // which spans the join.
                            string product_text = product._pnm + product._pid;
                            product_text = product_text.ToLower();
                            if (product_text.Contains(text))
                            {
                                newList.Add(product);
                            }
                        }
                    }
                    return newList;
                }
            }
            catch
            {
                // ignored
            }
            return _product_list;
        }

        private async System.Threading.Tasks.Task Populate_ListView()
        {
            try
            {
                _list_all = new DataBase().Product_BO_Select_Active();
                // _list_current refers to the same list object as _list_all.
                _list_current = _list_all;
                await Populate_ListView_With_List(_list_all);
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// The parameter _list_all hides the field of the same name, so the handlers below change
        /// the list passed in, which after a search is the filtered list rather than the field.
        /// </summary>
        private async System.Threading.Tasks.Task Populate_ListView_With_List(List<OR_Product_BO> _list_all)
        {
            try
            {
                _list_current = _list_all;
                // A new adapter is built on every call and the handlers are attached to that
                // adapter only; the previous one is replaced as the list view's adapter.
                _adapter_prd = new OR_Adapter_Listview_Product_Target(this, Resource.Layout.OR_Adapter_Product_Entry_ListView_Target, _list_all, _option, _mode);
                lv_product.Adapter = _adapter_prd;
                _adapter_prd._plus_button += (sender, ea) =>
                {
                    Button button = sender as Button;
                    foreach (OR_Product_BO item in _list_all)
                    {

                        // Rows are matched by the button's Tag against _pid; the first match is
                        // changed and saved to the cart, then the loop stops.
                        if (item._pid == button.Tag.ToString())
                        {
                            item._qty += 1;
                            new DataBase().Product_BO_Update_Cart_Items(item._pid, item._qty.ToString());
                            break;
                        }
                    }
                    _adapter_prd.NotifyDataSetChanged();
                    Update_CartView();
                };

                _adapter_prd._minus_button += (sender, ea) =>
                {
                    Button button = sender as Button;
                    foreach (OR_Product_BO item in _list_all)
                    {

                        if (item._pid == button.Tag.ToString())
                        {
                            // The quantity stops at zero, as in the product list, where minus
                            // is not offered at zero.
                            item._qty = Math.Max(item._qty - 1, 0);
                            // Saved even at zero, so the stored quantity follows the row.
                            new DataBase().Product_BO_Update_Cart_Items(item._pid, item._qty.ToString());
                            break;
                        }
                    }
                    _adapter_prd.NotifyDataSetChanged();
                    Update_CartView();
                };

                _adapter_prd._textview_click += (sender, ea) =>
                {
                    try
                    {
                        TextView tv = sender as TextView;
                        Android.App.AlertDialog.Builder _alert_builder = new Android.App.AlertDialog.Builder(this);
                        View view = this.LayoutInflater.Inflate(Resource.Layout.Custome_Dialog_Form, null);

                        Button btn_confirm = view.FindViewById<Button>(Resource.Id.btn_confirm),
                            btn_cancel = view.FindViewById<Button>(Resource.Id.btn_cancel),
                            btn_up = view.FindViewById<Button>(Resource.Id.btn_up),
                            btn_dn = view.FindViewById<Button>(Resource.Id.btn_dn);

                        EditText et_input = view.FindViewById<EditText>(Resource.Id.et_input);
                        // The dialog starts from the row's current text; up and down add or
                        // subtract 1 as a decimal, so "2" becomes "3" or "1".
                        et_input.Text = tv.Text;
                        _alert_builder.SetView(view);
                        Android.App.AlertDialog ad = _alert_builder.Create();
                        ad.Show();

                        btn_up.Click += (a, c) =>
                        {
                            et_input.Text = (new MyCommon_BLL().Convert_Decimal_Value(et_input.Text) + 1).ToString();
                        };

                        btn_dn.Click += (a, c) =>
                        {
                            et_input.Text = (new MyCommon_BLL().Convert_Decimal_Value(et_input.Text) - 1).ToString();
                        };

                        btn_confirm.Click += (a, c) =>
                        {
                            // Confirm looks up the product by the text view's Tag, stores the
                            // integer value in its _qty, and writes the typed text to both the row
                            // and the cart.
                            string _sid = tv.Tag.ToString();
                            _list_all.Where(x => x._pid == _sid).FirstOrDefault()._qty = new MyCommon_BLL().Convert_Integer_Value(et_input.Text);
                            ad.Dismiss();
                            tv.Text = et_input.Text;
                            new DataBase().Product_BO_Update_Cart_Items(_sid, et_input.Text);
                            _adapter_prd.NotifyDataSetChanged();
                            Update_CartView();
                        };

                        btn_cancel.Click += (a, c) =>
                        {
                            ad.Dismiss();
                        };
                    }
                    catch (Exception)
                    {
                                    
                    }
                };

                // _list_current was just set to the list passed in, so this toast also shows for a
                // search with no matches.
                if (_list_current.Count == 0)
                {
                    Toast.MakeText(this, "No Record Found.", ToastLength.Long).Show();
                }
                Update_CartView();
                // The height passed is the screen height in density-independent pixels: 1920
                // pixels at density 3.0 gives 640.
                new MyCommon_BLL().setListViewHeightBasedOnChildren(lv_product, (int)(Resources.DisplayMetrics.HeightPixels / Resources.DisplayMetrics.Density));
            }
            catch (Exception)
            {

            }
        }
        private void Update_CartView()
        {
            try
            {
                _list_order = new List<OR_Product_BO>();
                try
                {
                    // Only products with a positive quantity in the stored cart count toward the
                    // badge, so a change made after a search counts too.
                    _list_order = new DataBase().Product_BO_Select_Cart_Items();
                }
                catch
                {

                }
                // The badge value is the number of cart rows, not the sum of quantities; when
                // reading fails or the cart is empty the counter is hidden, and 999 is set as the
                // maximum badge value.
                if (_list_order.Count == 0)
                {
                    imgbag_cart
                    .SetBadgeValue(_list_order.Count)
                    .SetBadgeOvalAfterFirst(true)
                    .SetBadgeTextSize(16f)
                    .SetMaxBadgeValue(999)
                    .SetShowCounter(false) //if you want to display count set true
                    .SetBadgePadding(4);
                }
                else
                {
                    imgbag_cart
                    .SetBadgeValue(_list_order.Count)
                    .SetBadgeOvalAfterFirst(true)
                    .SetBadgeTextSize(16f)
                    .SetMaxBadgeValue(999)
                    .SetShowCounter(true) //if you want to display count set true
                    .SetBadgePadding(4);
                }
            }
            catch (Exception)
            {

            }
        }
        private void lv_product_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {

        }

        private void SearchView_prdSearch_QueryTextChange(object sender, SearchView.QueryTextChangeEventArgs e)
        {
            try
            {
                List<OR_Product_BO> _product_list = FindInsideList(e.NewText);
                // Each change of the query text rebuilds the adapter around the filtered list; the
                // returned task is not awaited.
                Populate_ListView_With_List(_product_list);
            }
            catch (Exception)
            {

            }
        }
    }
}
