/*
 * Shows one product from the local product table and lets the user set its cart quantity, with
 * live totals. The intent supplies the product id as prdid and an option: 4 hides the order and
 * cancel buttons, and 2 shows the credit discount instead of the cash one. Every edit to quantity,
 * rate, VAT, bonus or discount recomputes the totals through Populate_Total. Order writes the
 * quantity to the product's row and cancel writes 0, both through Product_BO_Update_Cart_Items,
 * and then the screen closes.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using FFImageLoading.Views;

namespace ERP
{
    [Activity(Label = "Product Details", ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]
    public class OR_ProductDetails_Activity : Activity
    {
        #region ------------- Variable Declarations ------------
        String _prd_id;
        /// <summary>
        /// Defaults to 1 when the intent has no option extra. Only 4 and 2 change behaviour in this
        /// class.
        /// </summary>
        int _option;

        TextView tv_product_name, tv_type_name, tv_unit_name;
        EditText et_sale_qty, et_vat, et_rate, et_bns_qty, et_discount;
        TextView tv_total_sales_amount, tv_total_discount_amount, tv_sales_after_discount, tv_total_vat_amt, tv_net_sales_amount;
        Button btn_cancel, btn_order;
        ImageViewAsync img_prd;
        /// <summary>
        /// Replaced by the row loaded in Populate_Product_Details. Btn_order_Click sets its _qty
        /// before saving.
        /// </summary>
        BO.OR_Product_BO _pbo = new BO.OR_Product_BO();
        decimal bonus_percentage;
        LinearLayout lout_button;
        #endregion

        #region ------------- Override Events -------------

        protected override void OnCreate(Bundle savedInstanceState)
        {
            ActionBar.Hide();
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.OR_ProductDetails_Layout);
            _prd_id = Intent.GetStringExtra("prdid");
            _option = Intent.GetIntExtra("option",1);
            // FindViews and HandleEvents run before the product is loaded, so filling the fields
            // there already fires the total handler.
            FindViews();
            HandleEvents();
            Populate_Product_Details(_prd_id);
        }
        #endregion

        #region ----------------Activity Specific Function -----------
        void FindViews()
        {
            try
            {
                //------------ Toolbar setup -------------
                FindViewById<TextView>(Resource.Id.toolbar_title).Text = "Product Details";
                //----------------------------------------
                img_prd = FindViewById<ImageViewAsync>(Resource.Id.img_prd);
                tv_product_name = FindViewById<TextView>(Resource.Id.tv_product_name);
                tv_type_name = FindViewById<TextView>(Resource.Id.tv_type_name);
                tv_unit_name = FindViewById<TextView>(Resource.Id.tv_unit_name);
                et_sale_qty = FindViewById<EditText>(Resource.Id.et_sale_qty);
                et_vat = FindViewById<EditText>(Resource.Id.et_vat);
                et_rate = FindViewById<EditText>(Resource.Id.et_rate);
                et_bns_qty = FindViewById<EditText>(Resource.Id.et_bns_qty);
                et_discount = FindViewById<EditText>(Resource.Id.et_discount);

                tv_total_sales_amount = FindViewById<TextView>(Resource.Id.tv_total_sales_amount);
                tv_total_discount_amount = FindViewById<TextView>(Resource.Id.tv_total_discount_amount);
                tv_sales_after_discount = FindViewById<TextView>(Resource.Id.tv_sales_after_discount);
                tv_total_vat_amt = FindViewById<TextView>(Resource.Id.tv_total_vat_amt);
                tv_net_sales_amount = FindViewById<TextView>(Resource.Id.tv_net_sales_amount);
                btn_cancel = FindViewById<Button>(Resource.Id.btn_cancel);
                btn_order = FindViewById<Button>(Resource.Id.btn_order);
                lout_button = FindViewById<LinearLayout>(Resource.Id.lout_button);
                // Option 4 hides the whole button bar, so nothing can be ordered or removed from
                // this screen.
                if(_option == 4)
                {
                    lout_button.Visibility = ViewStates.Gone;
                }
                else
                {
                    lout_button.Visibility = ViewStates.Visible;
                }
                FindViewById<ScrollView>(Resource.Id.my_main_layout).RequestFocus();
            }
            catch (Exception) { }

            try
            {
                var db = new DataBase(); var _paint_bo = db.Theme_BO_Select();
                // A theme row with a non-empty app name sets the bar colour. A colour string that
                // ParseColor rejects throws and is ignored.
                if (_paint_bo != null && _paint_bo._app_name != "")
                {
                    FindViewById<LinearLayout>(Resource.Id.linearLayout1).SetBackgroundColor(Color.ParseColor(_paint_bo._bottom_color));
                }
            }
            catch (Exception) { }
        }
        void HandleEvents()
        {
            et_sale_qty.TextChanged += Et_sale_qty_TextChanged;
            // All five inputs share one handler. Bonus quantity does not enter the totals but
            // still triggers a recompute.
            et_rate.TextChanged += Et_sale_qty_TextChanged;
            et_vat.TextChanged += Et_sale_qty_TextChanged;
            et_bns_qty.TextChanged += Et_sale_qty_TextChanged;
            et_discount.TextChanged += Et_sale_qty_TextChanged;

            btn_order.Click += Btn_order_Click;
            btn_cancel.Click += Btn_cancel_Click;
        }

       
        #endregion

        #region ---------------- Button Event ----------------
        /// <summary>
        /// Takes this product out of the cart the order screen reads (the local product table).
        /// </summary>
        void Btn_cancel_Click(object sender, EventArgs e)
        {
            try
            {
                new DataBase().Product_BO_Update_Cart_Items(_prd_id, "0");
                
                Toast.MakeText(this, "Successfully remove from your order list.", ToastLength.Short).Show();

                // Cancel returns Result.Ok to the caller, while Order below finishes without
                // setting a result.
                base.SetResult(Result.Ok);
                this.Finish();
            }
            catch (Exception) { }

        }
        void Btn_order_Click(object sender, EventArgs e)
        {
            try
            {
                // A quantity that converts to 0 is rejected before anything is written.
                if (new MyCommon_BLL().Convert_Decimal_Value(et_sale_qty.Text.Trim()) == 0)
                {
                    Toast.MakeText(this, "Please enter valid sales quantity.", ToastLength.Long).Show();
                    return;
                }
                // Only the quantity is saved. Rate, VAT, bonus and discount edited here change the
                // displayed totals but not the stored row.
                _pbo._qty = new MyCommon_BLL().Convert_Integer_Value(et_sale_qty.Text.Trim());
                // The cart is the local product table: the line keeps its quantity there, and the
                // order screen prices it from the product's rate and discount.
                new DataBase().Product_BO_Update_Cart_Items(_prd_id, _pbo._qty.ToString());
                Toast.MakeText(this, "Product added succesfully.", ToastLength.Short).Show();
                this.Finish();
            }
            catch (Exception) { }
        }
        #endregion

        #region ----------------- Function & Event ------------

        private void Et_sale_qty_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            Populate_Total();
        }

        void Populate_Total()
        {
            try
            {
                // Worked example: rate 50 and quantity 3 give 150. A 10 percent discount gives
                // 15.00, leaving 135. 5 percent VAT on that gives 6.75, for a net of 141.75. VAT
                // is charged on the discounted amount, not the gross.
                decimal tot_amt = new MyCommon_BLL().Convert_Decimal_Value(et_rate.Text.Trim()) * new MyCommon_BLL().Convert_Decimal_Value(et_sale_qty.Text.Trim());
                // Discount and VAT are each rounded to 2 places before later steps use them, so
                // the net is the sum of the rounded parts.
                decimal tot_dis_amt = Math.Round(new MyCommon_BLL().Convert_Decimal_Value(et_discount.Text.Trim()) * tot_amt / 100, 2);

                decimal _sAmtAfterDis = tot_amt - tot_dis_amt;
                decimal _vat_amt = Math.Round((_sAmtAfterDis) * (new MyCommon_BLL().Convert_Decimal_Value(et_vat.Text.Trim()) / 100), 2);

                tv_total_sales_amount.Text = Math.Round(tot_amt, 2).ToString("N2");
                tv_total_discount_amount.Text = Math.Round(tot_dis_amt, 2).ToString("N2");
                tv_sales_after_discount.Text = Math.Round(_sAmtAfterDis, 2).ToString("N2");
                tv_total_vat_amt.Text = Math.Round(_vat_amt, 2).ToString("N2");
                tv_net_sales_amount.Text = Math.Round((_sAmtAfterDis + _vat_amt), 2).ToString("N2");
            }
            catch (Exception) { }
        }

        void Populate_Product_Details(String _prd_id)
        {
            try
            {
                // The local product table holds the cart quantity, so reopening a product shows
                // its ordered quantity.
                _pbo = new DataBase().Product_BO_Select_Single(_prd_id);

                // A null result skips the field setup, and the later _pbo._pid access then throws
                // into the catch.
                if (_pbo != null)
                {
                    tv_product_name.Text = _pbo._pnm; 
                    tv_unit_name.Text = _pbo._unm; 
                    tv_type_name.Text = _pbo._tnm;
                    // A quantity of 0 means the product is not yet in the cart, so the field
                    // starts at 1.
                    et_sale_qty.Text = _pbo._qty == 0 ? "1" : _pbo._qty.ToString();
                    et_rate.Text = _pbo._rate.ToString();
                    et_vat.Text = _pbo._vat.ToString();
                    et_bns_qty.Text = _pbo._bns.ToString();
                    et_discount.Text = _pbo._dis_cash.ToString();
                    // The cash discount is the default. Option 2 overwrites it with the credit
                    // discount, which fires the handler once more.
                    if(_option == 2)
                    {
                        et_discount.Text = _pbo._dis_credit.ToString();
                    }

                    // Recomputes once more after all fields are set, so the totals match the
                    // loaded values.
                    Populate_Total();
                }

                // A product missing from the local table throws in Product_BO_Select_Single above,
                // so the image is not loaded.
                new ImageHelper().Load_Image(new MyCommon_BLL().Get_Product_Image_URL(_pbo._pid), img_prd);
            }
            catch (Exception) { }
        }
        #endregion


    }
}
