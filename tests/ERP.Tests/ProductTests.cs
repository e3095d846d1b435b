/*
 * Drives product setup, the product list and the details screens on the simulated phone, and
 * checks their text against the service's product store and the app's local cart. The last tests
 * call the service directly instead. Stored_Product seeds a product into the service store before
 * sign-in, and Product reads a product back by its name. The ordering tests go from a product's
 * details to the cart, which both the order screen and the local database read. The badge test
 * reads the cart icon's count from the current activity.
 */
using System.Linq;
using BO;
using Xunit;

namespace ERP.Tests
{
    /// <summary>
    /// Products: create and edit in product setup, the setup's refusals, and a product's details
    /// ordered into the cart, each job opened with `start` behind the sales-ordering licence; then the product rules the
    /// service keeps.
    /// </summary>
    public class ProductTests : DeviceTest
    {
        public ProductTests(ServiceFixture fixture) : base(fixture) { }

        /// <summary>
        /// Single throws unless exactly one stored product has this name, so each test uses its own
        /// name.
        /// </summary>
        OR_Product_BO Product(string name) => Service.Store.Data.Products.Single(p => p._pnm == name);

        /// <summary>Adds a product to the company's stored list, as if set up earlier.</summary>
        void Stored_Product(string pid, string name, decimal rate)
        {
            // Locking the store object keeps this add from running at the same moment as other
            // code that locks it around the same list.
            lock (Service.Store)
            {
                // Seeded products carry type "2" Agro, unit "3" Kg, the caller's rate, cash and
                // credit discounts of 2 and 4, and VAT of 5.
                Service.Store.Data.Products.Add(new OR_Product_BO
                {
                    _cc = "1001", _pid = pid, _pnm = name, _tid = "2", _tnm = "Agro", _uid = "3", _unm = "Kg",
                    _rate = rate, _dis_cash = 2, _dis_credit = 4, _vat = 5, _rlb = "5", _st = "A", _gid = "", _cid = "", _cnm = "",
                });
            }
        }

        [Fact]
        public void New_product_is_saved_and_shows_in_the_product_list_after_leaving_setup()
        {
            SignIn("admin", "admin123");
            Run("start OR_Product_Setup_Activity", "type et_prd_name Coolant Blue 1L", "select Spinner_prd_type Lubricants",
                "select Spinner_unit Litre", "type et_sales_rate 310", "type et_discount 3", "type et_vat 7.5");
            // Send asks for confirmation, and button_add_new_yes gives it.
            var screen = Run("tap btn_send", "tap button_add_new_yes");
            Assert.Contains("\"Information has saved successfully.\"", screen);

            // The list is opened with integer extras option 1 and mode 1, and the search has to
            // show the new product's row with its generated id.
            screen = Run("back", "back", "back", "start OR_ProductInfo_Activity option:int=1 mode:int=1", "search searchView_prd Coolant Blue");

            var p = Product("Coolant Blue 1L");
            Assert.Contains("_prd_id \"" + p._pid + "\" | _name \"Name : Coolant Blue 1L\" | _typenm \"Type : Lubricants\" | _salesprice \"Rate : 310.00\"", screen);
            // Lubricants is stored as type "1" and Litre as unit "4". The typed discount lands in
            // _dis_credit, and the rate 310 is listed as "310.00".
            Assert.Equal(new object[] { "1", "Lubricants", "4", "Litre", 310m, 3m, 7.5m, "A" },
                new object[] { p._tid, p._tnm, p._uid, p._unm, p._rate, p._dis_credit, p._vat, p._st });
        }

        [Fact]
        public void Edit_loads_the_product_picked_in_the_list_and_saves_its_new_rate()
        {
            Stored_Product("TP101", "Potash Edit Test 25kg", 900);
            SignIn("admin", "admin123");

            // Picking a row from the edit list reloads setup with that product's id, its name and
            // its unit already selected.
            var screen = Run("start OR_Product_Setup_Activity", "tap btn_edit", "search searchView_prd Potash Edit", "tap lv_prd 0");
            Assert.Contains("screen: OR_Product_Setup_Activity", screen);
            Assert.Contains("tv_prd_id TextView \"TP101\"", screen);
            Assert.Contains("et_prd_name EditText \"Potash Edit Test 25kg\"", screen);
            Assert.Contains("Spinner_unit Spinner selected=1 \"Kg\"", screen);

            // Only the rate changes. Afterwards the edit list shows 950 and the id stays TP101, so
            // an edit updates the product rather than adding one.
            Run("type et_sales_rate 950", "tap btn_send", "tap button_add_new_yes", "back", "back");
            screen = Run("tap btn_edit", "search searchView_prd Potash Edit");

            Assert.Contains("_salesprice \"Rate : 950.00\"", screen);
            Assert.Equal(950m, Product("Potash Edit Test 25kg")._rate);
            Assert.Equal("TP101", Product("Potash Edit Test 25kg")._pid);
        }

        [Fact]
        public void Product_without_a_name_or_with_a_zero_rate_is_refused_with_the_screens_message()
        {
            SignIn("admin", "admin123");
            // A rate without a name is refused first, with a toast.
            var screen = Run("start OR_Product_Setup_Activity", "type et_sales_rate 40", "tap btn_send", "tap button_add_new_yes");
            Assert.Contains("toast: Please enter product name.", screen);

            // A rate of 0 counts as no rate, and nothing reaches the store.
            screen = Run("type et_prd_name Zero Rate Test", "type et_sales_rate 0", "tap btn_send", "tap button_add_new_yes");

            Assert.Contains("toast: Please enter product rate.", screen);
            Assert.DoesNotContain(Service.Store.Data.Products, p => p._pnm == "Zero Rate Test");
        }

        [Fact]
        public void Product_details_order_puts_the_quantity_in_the_cart_the_order_screen_reads()
        {
            Stored_Product("TP102", "Zinc Details Test 1kg", 120);
            SignIn("admin", "admin123");
            Run("start OR_SalesOrder_Activity option=new_order", "tap button_add_product", "search searchView_prd Zinc Details");

            var screen = Run("tap lv_prd 0");
            Assert.Contains("screen: OR_ProductDetails_Activity", screen);
            Assert.Contains("tv_product_name TextView \"Zinc Details Test 1kg\"", screen);
            screen = Run("type et_sale_qty 3");
            // Worked example from the seeded rate 120, cash discount 2 and VAT 5: 3 × 120 = 360,
            // less 2% is 352.80, and plus 5% is 370.44.
            Assert.Contains("tv_net_sales_amount TextView \"370.44\"", screen);

            // Ordering adds the product to the cart. Tapping the cart icon returns to the order
            // screen, which lists it with quantity 3, and the local cart table holds the same
            // quantity.
            screen = Run("tap btn_order", "tap cart_img");

            Assert.Contains("screen: OR_SalesOrder_Activity", screen);
            Assert.Contains("_prd_id \"TP102\" | _name \"Name : Zinc Details Test 1kg\"", screen);
            Assert.Contains("_order_qty \"3\"", screen);
            Assert.Equal(3, new DataBase().Product_BO_Select_Cart_Items().Single(p => p._pid == "TP102")._qty);
        }

        [Fact]
        public void Details_cancel_takes_the_product_out_of_the_cart_and_the_list_shows_it_at_once()
        {
            Stored_Product("TP103", "Boron Cancel Test 1kg", 75);
            SignIn("admin", "admin123");
            Run("start OR_ProductInfo_Activity option:int=1 mode:int=1", "search searchView_prd Boron Cancel", "tap lv_prd 0", "type et_sale_qty 2");
            var screen = Run("tap btn_order");
            Assert.Contains("_order_qty \"2\"", screen);

            // Opening the product again shows the quantity that is already in the cart.
            screen = Run("search searchView_prd Boron Cancel", "tap lv_prd 0");
            Assert.Contains("et_sale_qty EditText \"2\"", screen);
            // Cancel removes the product from the local cart at once and shows its toast.
            screen = Run("tap btn_cancel");

            Assert.Contains("toast: Successfully remove from your order list.", screen);
            Assert.DoesNotContain(new DataBase().Product_BO_Select_Cart_Items(), p => p._pid == "TP103");
        }

        [Fact]
        public void Service_refuses_unknown_products_and_users_and_refreshes_the_catalogue_with_new_ones()
        {
            SignIn("admin", "admin123");
            var ws = new LT_WebService_Access();
            var bo = new OR_Product_BO { _cc = "1001", _userid = "admin", _pnm = "Service Rule Test", _rate = 10, _tid = "2", _uid = "1", _st = "A", _op = 2, _pid = "P0000" };
            // Op 2 with a product id that is not stored is refused.
            Assert.False(ws.Set_Product(bo)._Result);
            bo._op = 1; bo._userid = "nobody";
            // Op 1 from an unknown user is refused.
            Assert.False(ws.Set_Product(bo)._Result);
            bo._userid = "admin"; bo._rate = 0;
            // A zero rate is refused.
            Assert.False(ws.Set_Product(bo)._Result);
            bo._rate = 10;
            // The same request with rate 10 is accepted, and _Ref_No carries the new product's
            // code.
            var result = ws.Set_Product(bo);
            Assert.True(result._Result);

            // Reloading the app's static lists with argument 1 brings the new product into the
            // local database. There its type and unit names are filled from codes "2" and "1" as
            // Agro and Pcs.
            new TempDatabase_Update().Load_Initial_Static_Variable(1);

            var stored = new DataBase().Product_BO_Select_Single(result._Ref_No);
            Assert.Equal(new[] { "Service Rule Test", "Agro", "Pcs" }, new[] { stored._pnm, stored._tnm, stored._unm });
            Assert.Contains(new TempDatabase_Update().Get_Product_List(), m => m._Code == result._Ref_No && m._Name == "Service Rule Test");
        }

        [Fact]
        public void After_a_search_plus_and_minus_on_a_found_product_count_in_the_cart_badge()
        {
            SignIn("admin", "admin123");
            // Reads the badge count from the cart image of whichever activity is current.
            int Badge() => ((Android.App.Activity)Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity).FindViewById<RU.Nikartm.Support.ImageBadgeView>(Resource.Id.cart_img).BadgeValue;
            // The first tap adds the list's first row. After the search, the first row is the Gear
            // Oil match, so two products make the count 2, and minus on that row lowers it to 1.
            Run("start OR_ProductInfo_Activity option:int=1 mode:int=1", "tap lv_prd 0 _add_to_cart", "search searchView_prd Gear Oil", "tap lv_prd 0 _add_to_cart");
            Assert.Equal(2, Badge());
            Run("tap lv_prd 0 _minus_button");
            Assert.Equal(1, Badge());
        }
    }
}
