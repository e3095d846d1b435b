/*
 * Shows the products Product_BO_Select_Active returns in a list where each row's quantity can be
 * raised, lowered or typed; every change is written to the stored cart at once and reflected in
 * the cart badge. The search view refilters on each keystroke by reloading products and matching
 * the text against name plus id, and each refill builds a new adapter and wires its row events
 * again. Tapping a row either returns that product as JSON to the caller or opens its details,
 * after which the list is reloaded. Tapping the badge closes the screen with Result.Ok once the
 * stored cart holds anything.
 */
using ERP;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace ERP
{
    /// <summary>
    /// Rotation is handled in place, so the list, adapter and search text are not rebuilt when the
    /// device turns.
    /// </summary>
    [Activity(Label = "Product Information", ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]
    public class OR_ProductInfo_Activity : Activity
    {
        private ListView lv_product;
        private RU.Nikartm.Support.ImageBadgeView imgbag_cart;
        private SearchView sv_prd;
        private OR_Adapter_Listview_Product _adapter_prd ;

        ///For User
        BO.LT_User_Access_BO _me = new BO.LT_User_Access_BO();
        /// <summary>
        /// _list_all holds the last full load and _list_current the list now bound to the ListView,
        /// full or filtered.
        /// </summary>
        List<BO.OR_Product_BO> _list_all = new List<BO.OR_Product_BO>();
        List<BO.OR_Product_BO> _list_current = new List<BO.OR_Product_BO>();
        List<BO.OR_Product_BO> _list_user_sv = new List<BO.OR_Product_BO>();
        List<BO.OR_Product_BO> _list_order = new List<BO.OR_Product_BO>();
        /// <summary>
        /// Both come from the starting intent with default 1 and are handed to every adapter made
        /// in Populate_ListView_With_List; _mode is also forwarded to the details screen as its
        /// option.
        /// </summary>
        private int _option ;
        private Button btn_sync;
        private int _mode = 1 ;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            ActionBar.Hide();
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.OR_Product_Info);
            _option = Intent.GetIntExtra("option", 1);
            _mode = Intent.GetIntExtra("mode", 1);
            FindViews();
            // Populate_ListView is not awaited, but nothing inside it awaits unfinished work, so
            // the list is fully bound before HandleEvents runs.
            Populate_ListView();
            HandleEvents();
        }
        /// <summary>
        /// Find Control Zone. Every Widget Connect with Code.
        /// </summary>
        private void FindViews()
        {
          
            _me = new DataBase().LT_User_Own_Info_Select();
           

            this.FindViewById<TextView>(Resource.Id.textView_header).Text =  "Product Information";

            lv_product = this.FindViewById<ListView>(Resource.Id.lv_prd);
            btn_sync = this.FindViewById<Button>(Resource.Id.prin_btn_sync);
           
            sv_prd = this.FindViewById<SearchView>(Resource.Id.searchView_prd);
            sv_prd.SetQueryHint("Search By Product Name");
           
            imgbag_cart = this.FindViewById<RU.Nikartm.Support.ImageBadgeView>(Resource.Id.cart_img);
            try
            {
               
                DataBase _db = new DataBase();
                BO.Theme_BO _obj = _db.Theme_BO_Select();
                if (_obj != null && _obj._app_name != "" )
                {
                        LinearLayout ll_botline = this.FindViewById<LinearLayout>(Resource.Id.LL_headerColor);
                        ll_botline.SetBackgroundColor(Android.Graphics.Color.ParseColor(_obj._bottom_color));
                   
                }
            }
            catch (Exception ex)
            {
                
            }
        }
        /// <summary>
        /// Every Button Click Event Do Here.
        /// </summary>
        private void HandleEvents()
        {
            btn_sync.Click += btn_sync_Click; ;
            imgbag_cart.Click += imgbag_cart_Click;
            lv_product.ItemClick += lv_product_ItemClick;
            sv_prd.QueryTextChange += new EventHandler<SearchView.QueryTextChangeEventArgs>(SearchView_prdSearch_QueryTextChange);
        }
        private void btn_sync_Click(object sender, EventArgs e)
        {
            try
            {
                // Drops the image loader's cached images of every cache type so row pictures are
                // fetched again, then reloads the product list; the invalidation task is not
                // awaited.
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
                List<BO.OR_Product_BO> _list = new List<BO.OR_Product_BO>();
                DataBase _db = new DataBase();

                // Only the count of stored cart items decides: with none the user is told so and
                // stays, otherwise the screen closes with Result.Ok and no data.
                if (_db.Product_BO_Select_Cart_Items().Count == 0)
                {
                    new MyMessageForm().Information_Message(this , "No product found.");
                }
                else
                {
                    SetResult(Result.Ok);
                    Finish();
                }
            }
            catch (Exception)
            {
               
            }
        }
        /// <summary>
        /// Reloads the products on every call rather than filtering _list_all. Null or empty text
        /// returns the full reload; otherwise the lowercased query is matched anywhere in name
        /// followed by id, e.g. name "Soap" and id "P12" give "soapp12", matched by "p12", "oap" or
        /// even "pp1".
        /// </summary>
        private List<BO.OR_Product_BO> FindInsideList(string text)
        {
            List<BO.OR_Product_BO> _product_list = new List<BO.OR_Product_BO>();
            try
            {
                _product_list = new DataBase().Product_BO_Select_Active();
                List<BO.OR_Product_BO> _list1 = new List<BO.OR_Product_BO>();
                if (text != null && text.Length > 0)
                {
                    foreach (var item in _product_list)
                    {
                        if (item != null)
                        {
                            text = text.ToLower();
                            string _str = item._pnm + item._pid;

                            if (_str.ToLower().Contains(text))
                            {
                                _list1.Add(item);
                            }
                           
                        }
                    }

                    return _list1;
                }
            }
            catch
            {
            }

            // Reached for empty text, and also when the loop throws: then the full reload is
            // returned, or an empty list if the load itself failed.
            return _product_list;
        }

        private async Task Populate_ListView()
        {
            try
            {
                // Both fields point to the same list object here, so quantity changes made through
                // the row handlers show in both.
                _list_all = new DataBase().Product_BO_Select_Active();
                _list_current = _list_all;
                await Populate_ListView_With_List(_list_all);
            }
            catch (Exception ex)
            {
               
            }
        }
        /// <summary>
        /// The parameter named _list_all hides the field of the same name, so everything below, the
        /// row handlers included, works on the list passed in, which after a search is the filtered
        /// list; the field keeps the last full load.
        /// </summary>
        private async Task Populate_ListView_With_List(List<BO.OR_Product_BO>_list_all)
        {
            try
            {
                _list_current = _list_all;

                // A new adapter is made on every refill and its three row events are wired again
                // below, so the handlers of an earlier adapter go with it rather than stacking.
                _adapter_prd = new OR_Adapter_Listview_Product(this, Resource.Layout.OR_Product_Info_Listview, _list_all, _option , _mode);
                this.lv_product.Adapter = _adapter_prd;
                _adapter_prd._plus_button += new EventHandler((object sender, EventArgs ea) =>
                {
                    Button btn = sender as Button;
                    // Rows are matched by product id through the button's Tag; only the first
                    // match changes, and its new quantity is saved to the cart store at once, e.g.
                    // qty 2 becomes 3 and is stored as "3".
                    foreach (var item in _list_all)
                    {
                        if (item._pid == btn.Tag.ToString())
                        {
                            item._qty = item._qty + 1;
                            new DataBase().Product_BO_Update_Cart_Items(item._pid, item._qty.ToString());
                            break;
                        }
                    }
                                             
                    _adapter_prd.NotifyDataSetChanged();
                    Update_CartView();
                });
                _adapter_prd._minus_button += new EventHandler((object sender, EventArgs ea) =>
                {
                    Button btn = sender as Button;
                    foreach (var item in _list_all)
                    {
                        if (item._pid == btn.Tag.ToString())
                        {
                            item._qty = item._qty - 1;
                            new DataBase().Product_BO_Update_Cart_Items(item._pid, item._qty.ToString());
                            break;
                        }
                    }

                    _adapter_prd.NotifyDataSetChanged();
                    Update_CartView();
                });


                // Tapping a row's quantity text opens an editor; left and right step the typed
                // value by one as a decimal, and OK stores it.
                _adapter_prd._textview_click += new EventHandler((object sender, EventArgs ea) =>
                {
                    try
                    {
                        TextView tv = sender as TextView;
                        AlertDialog.Builder _alert_builder = new AlertDialog.Builder(this);
                        View _alert_view = LayoutInflater.Inflate(Resource.Layout.layout_text_input, null);

                        Button btn_ok = _alert_view.FindViewById<Button>(Resource.Id.mess_btn_ok);
                        Button btn_cancel = _alert_view.FindViewById<Button>(Resource.Id.mess_btn_cancel);
                        Button btn_right = _alert_view.FindViewById<Button>(Resource.Id.mess_btn_right);
                        Button btn_left = _alert_view.FindViewById<Button>(Resource.Id.mess_btn_left);
                        EditText et_input = _alert_view.FindViewById<EditText>(Resource.Id.mess_et_input);
                        et_input.Text = tv.Text;
  
                        _alert_builder.SetView(_alert_view);
                        AlertDialog _aD = _alert_builder.Create();
                        _aD.Show();

                        btn_right.Click += delegate
                          {
                              et_input.Text = (new MyCommon_BLL().Convert_Decimal_Value(et_input.Text) + 1).ToString();
                          };

                        btn_left.Click += delegate
                        {
                            et_input.Text = (new MyCommon_BLL().Convert_Decimal_Value(et_input.Text) - 1).ToString();
                        };

                        btn_ok.Click += delegate
                        {

                            string _sid = tv.Tag.ToString();
                            // The in-memory quantity is set from Convert_Integer_Value of the
                            // text, while the cart store is given the text unchanged.
                            _list_all.Where(x => x._pid == _sid).FirstOrDefault()._qty = new MyCommon_BLL().Convert_Integer_Value(et_input.Text);
                            _aD.Dismiss();
                            tv.Text = et_input.Text;
                            new DataBase().Product_BO_Update_Cart_Items(_sid, et_input.Text);
                            _adapter_prd.NotifyDataSetChanged();
                            Update_CartView();
                        };

                        btn_cancel.Click += delegate
                        {
                            _aD.Dismiss();
                        };
                    }
                    catch (Exception)
                    {
                      
                    }
                });
                
                // Checks _list_current, just set to the list passed in, so an empty search result
                // also raises the toast.
                if (_list_current.Count == 0)
                {
                    Android.Widget.Toast.MakeText(this, "No Record Found.", ToastLength.Short).Show();
                }

                Update_CartView();
                MyCommon_BLL _comm = new MyCommon_BLL();

                // Screen height in dp, e.g. 1920 pixels at density 3 gives 640, passed as an int
                // to setListViewHeightBasedOnChildren.
                double _y = (this.Resources.DisplayMetrics.HeightPixels/this.Resources.DisplayMetrics.Density);
                _comm.setListViewHeightBasedOnChildren(lv_product, (int)_y);

               
            }
            catch (Exception ex)
            {

            }
        }
        private void Update_CartView()
        {
            try 
	        {
                _list_order = new List<BO.OR_Product_BO>();
                try
                {
                    // The badge counts distinct products with a positive quantity in the stored cart
                    // (what plus, minus and edit write, also after a search), not the sum of
                    // quantities: qty 3 and 2 on two products shows 2.
                    _list_order = new DataBase().Product_BO_Select_Cart_Items();
                }
                catch
                {
                }
               
                // With no stored items the counter is hidden; any other count shows it, up to the
                // 999 maximum.
                if (_list_order.Count == 0)
                {
                    imgbag_cart.SetBadgeValue(_list_order.Count).SetBadgeOvalAfterFirst(true).SetBadgeTextSize(16).SetMaxBadgeValue(999).SetShowCounter(false).SetBadgePadding(4);
                }
                else
                {
                    imgbag_cart.SetBadgeValue(_list_order.Count).SetBadgeOvalAfterFirst(true).SetBadgeTextSize(16).SetMaxBadgeValue(999).SetShowCounter(true).SetBadgePadding(4);
                }

            }
	        catch (Exception ex)
	        {
	        }
        }

        /// <summary>
        /// Product setup asks for a product without a price mode and gets it back as JSON under
        /// "OR_Product_BO"; with a mode (order screen, catalogue) the row opens its details, whose
        /// option 2 is the credit price like mode 2.
        /// </summary>
        void lv_product_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            try
            {
                // _list_current is the list the ListView is bound to, so e.Position picks the row
                // the user sees, also after a search.
                BO.OR_Product_BO _pbo = _list_current[e.Position];
                // Read again with default 0, unlike _mode which defaults to 1, so the
                // pick-and-return path runs only when the caller left mode out or passed 0.
                if (Intent.GetIntExtra("mode", 0) == 0)
                {
                    Intent _data = new Intent();
                    _data.PutExtra("OR_Product_BO", Newtonsoft.Json.JsonConvert.SerializeObject(_pbo));
                    SetResult(Result.Ok, _data);
                    Finish();
                    return;
                }
                Intent _objActivity = new Intent(this, typeof(OR_ProductDetails_Activity));
                _objActivity.PutExtra("prdid", _pbo._pid);
                _objActivity.PutExtra("option", _mode);
                // Request code 2: the quantities are reread when the details screen closes.
                StartActivityForResult(_objActivity, 2);
            }
            catch (Exception)
            {
            }
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            // Any result code from the details screen triggers the reload, which rebinds the full
            // product list, so a search typed before opening details no longer applies.
            if (requestCode == 2)
            {
                _ = Populate_ListView();
            }
        }
        /// <summary>
        /// Each text change, clearing the box included, reloads and rebinds; cleared text brings
        /// back the full list.
        /// </summary>
        private void SearchView_prdSearch_QueryTextChange(object sender, SearchView.QueryTextChangeEventArgs e)
        {
            try
            {
                List<BO.OR_Product_BO> _product_list = FindInsideList(e.NewText);
                _ = Populate_ListView_With_List(_product_list);

            }
            catch (Exception ex)
            {
             
            }
        }
    }
}
