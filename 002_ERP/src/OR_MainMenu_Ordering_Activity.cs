/*
 * Shows the ordering main menu, greets the signed-in user and opens one screen per card. OnCreate
 * sets the layout and then runs FindViews and HandleEvents, in that order, because the handlers
 * attach to the views FindViews looks up. FindViews also loads the stored user record into _me.
 * Every ordering card's handler is wrapped by Ordering_Licensed, which reads _me's access flag at
 * each tap and either shows the licence message or runs the real handler. The sign-out, tracking
 * and home controls open their targets with no licence check. Customize_Theme_Apply recolours two
 * layouts from the stored theme after the views are found.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;

namespace ERP
{
    /// <summary>
    /// The menu the sign-in lands on. It shows who is signed in and holds one card per screen;
    /// each screen adds its card here when it joins the build. The ordering cards are behind the
    /// sales-ordering licence, as the tracking menu's ordering card is; the home image opens the main
    /// menu. Sign out closes the menu, so the sign-in screen below it shows again.
    /// </summary>
    [Activity(Label = "Sales Ordering", ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]
    public class OR_MainMenu_Ordering_Activity : Activity
    {
        #region Initial ************************************

        //***Initial Value****
        BO.LT_User_Access_BO _me = new BO.LT_User_Access_BO();

        //***Initial Control***
        TextView tv_user_name;
        /// <summary>
        /// Set from the stored login image in FindViews and reused as the button that opens the
        /// main menu.
        /// </summary>
        ImageView imageButton_home;
        AndroidX.CardView.Widget.CardView cv_sign_out;
        /// <summary>
        /// Cards for order entry, the order workflow and the order and sales reports; every one is
        /// wrapped by Ordering_Licensed in HandleEvents.
        /// </summary>
        AndroidX.CardView.Widget.CardView cv_sales_order, cv_order_status, cv_order_to_invoice, cv_invoice_to_delivery, cv_order_print, cv_order_report, cv_sales_report;
        /// <summary>
        /// Collection, forecast and customer account cards, all behind the same licence check.
        /// </summary>
        AndroidX.CardView.Widget.CardView cv_collection_entry, cv_collection_verify, cv_collection_report, cv_forecast_entry, cv_forecast_report, cv_forecast_vs_collection, cv_customer_ledger, cv_customer_aging;
        AndroidX.CardView.Widget.CardView cv_product_setup, cv_product_info;
        /// <summary>
        /// These three open sub-menus rather than single screens.
        /// </summary>
        AndroidX.CardView.Widget.CardView cv_sales_target, cv_supplier, cv_permission;
        /// <summary>
        /// The one screen card that HandleEvents does not wrap in the licence check.
        /// </summary>
        AndroidX.CardView.Widget.CardView cv_tracking;

        #endregion

        #region Default Activities

        protected override void OnCreate(Bundle savedInstanceState)
        {
            this.ActionBar.Hide();
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.OR_MainMenu_Ordering);

            // FindViews must run first: if HandleEvents ran before it, the card fields would still
            // be null and the first Click subscription would throw.
            FindViews();
            // OnCreate runs this once; a second call would subscribe every handler again, and each
            // tap would then open its screen twice.
            HandleEvents();
        }

        private void FindViews()
        {
            // Replaces the empty record built by the field initializer. _me feeds the name label
            // below and the licence check in Ordering_Licensed.
            _me = new DataBase().LT_User_Own_Info_Select();
            imageButton_home = FindViewById<ImageView>(Resource.Id.imageButton_home);
            // Sets the home button's picture from the signed-in user's stored image.
            new MyCommon_BLL().Set_Login_User_Image(imageButton_home);

            tv_user_name = FindViewById<TextView>(Resource.Id.tv_user_name);
            cv_sign_out = FindViewById<AndroidX.CardView.Widget.CardView>(Resource.Id.cv_sign_out);
            cv_sales_order = FindViewById<AndroidX.CardView.Widget.CardView>(Resource.Id.cv_sales_order);
            cv_order_status = FindViewById<AndroidX.CardView.Widget.CardView>(Resource.Id.cv_order_status);
            cv_order_to_invoice = FindViewById<AndroidX.CardView.Widget.CardView>(Resource.Id.cv_order_to_invoice);
            cv_invoice_to_delivery = FindViewById<AndroidX.CardView.Widget.CardView>(Resource.Id.cv_invoice_to_delivery);
            cv_order_print = FindViewById<AndroidX.CardView.Widget.CardView>(Resource.Id.cv_order_print);
            cv_order_report = FindViewById<AndroidX.CardView.Widget.CardView>(Resource.Id.cv_order_report);
            cv_sales_report = FindViewById<AndroidX.CardView.Widget.CardView>(Resource.Id.cv_sales_report);
            cv_collection_entry = FindViewById<AndroidX.CardView.Widget.CardView>(Resource.Id.cv_collection_entry);
            cv_collection_verify = FindViewById<AndroidX.CardView.Widget.CardView>(Resource.Id.cv_collection_verify);
            cv_collection_report = FindViewById<AndroidX.CardView.Widget.CardView>(Resource.Id.cv_collection_report);
            cv_forecast_entry = FindViewById<AndroidX.CardView.Widget.CardView>(Resource.Id.cv_forecast_entry);
            cv_forecast_report = FindViewById<AndroidX.CardView.Widget.CardView>(Resource.Id.cv_forecast_report);
            cv_forecast_vs_collection = FindViewById<AndroidX.CardView.Widget.CardView>(Resource.Id.cv_forecast_vs_collection);
            cv_customer_ledger = FindViewById<AndroidX.CardView.Widget.CardView>(Resource.Id.cv_customer_ledger);
            cv_customer_aging = FindViewById<AndroidX.CardView.Widget.CardView>(Resource.Id.cv_customer_aging);
            cv_product_setup = FindViewById<AndroidX.CardView.Widget.CardView>(Resource.Id.cv_product_setup);
            cv_product_info = FindViewById<AndroidX.CardView.Widget.CardView>(Resource.Id.cv_product_info);
            cv_sales_target = FindViewById<AndroidX.CardView.Widget.CardView>(Resource.Id.cv_sales_target);
            cv_supplier = FindViewById<AndroidX.CardView.Widget.CardView>(Resource.Id.cv_supplier);
            cv_permission = FindViewById<AndroidX.CardView.Widget.CardView>(Resource.Id.cv_permission);
            cv_tracking = FindViewById<AndroidX.CardView.Widget.CardView>(Resource.Id.cv_tracking);

            // Shows _fn with _uid in brackets, for example "X (12)" when _fn is "X" and _uid is
            // 12.
            tv_user_name.Text = _me._fn + " (" + _me._uid + ")";

            // Runs last so that SetContentView has already placed lay_main and linear_menu, which
            // the theme method looks up.
            this.Customize_Theme_Apply();
        }
        private void HandleEvents()
        {
            // Sign out skips the licence check, so an unlicensed user can still leave.
            cv_sign_out.Click += cv_sign_out_Click;
            // Each wrapper is built once here and captures its own target handler. The licence
            // flag itself is read only when the card is tapped.
            cv_sales_order.Click += Ordering_Licensed(cv_sales_order_Click);
            cv_order_status.Click += Ordering_Licensed(cv_order_status_Click);
            cv_order_to_invoice.Click += Ordering_Licensed(cv_order_to_invoice_Click);
            cv_invoice_to_delivery.Click += Ordering_Licensed(cv_invoice_to_delivery_Click);
            cv_order_print.Click += Ordering_Licensed(cv_order_print_Click);
            cv_order_report.Click += Ordering_Licensed(cv_order_report_Click);
            cv_sales_report.Click += Ordering_Licensed(cv_sales_report_Click);
            cv_collection_entry.Click += Ordering_Licensed(cv_collection_entry_Click);
            cv_collection_verify.Click += Ordering_Licensed(cv_collection_verify_Click);
            cv_collection_report.Click += Ordering_Licensed(cv_collection_report_Click);
            cv_forecast_entry.Click += Ordering_Licensed(cv_forecast_entry_Click);
            cv_forecast_report.Click += Ordering_Licensed(cv_forecast_report_Click);
            cv_forecast_vs_collection.Click += Ordering_Licensed(cv_forecast_vs_collection_Click);
            cv_customer_ledger.Click += Ordering_Licensed(cv_customer_ledger_Click);
            cv_customer_aging.Click += Ordering_Licensed(cv_customer_aging_Click);
            cv_product_setup.Click += Ordering_Licensed(cv_product_setup_Click);
            cv_product_info.Click += Ordering_Licensed(cv_product_info_Click);
            cv_sales_target.Click += Ordering_Licensed(cv_sales_target_Click);
            cv_supplier.Click += Ordering_Licensed(cv_supplier_Click);
            cv_permission.Click += Ordering_Licensed(cv_permission_Click);
            // Tracking and the home image are attached directly, so they open whatever the licence
            // flag says.
            cv_tracking.Click += cv_tracking_Click;
            imageButton_home.Click += imageButton_home_Click;
        }

        // Without the sales-ordering licence an ordering card answers as the tracking menu's ordering card does.
        private EventHandler Ordering_Licensed(EventHandler open)
        {
            // The closure reads _me when the card is tapped, not when HandleEvents ran. It
            // therefore uses whatever record FindViews loaded.
            return delegate (object sender, EventArgs e)
            {
                // Only the exact string "0" blocks the card. Any other value, including null or an
                // empty string, lets the screen open.
                if (_me._has_access_mm == "0")
                {
                    MyMessageForm msg = new MyMessageForm();
                    // Shows _som_date as loaded, with no reformatting. Only the message appears
                    // and no screen is started.
                    msg.Information_Message(this, "Your trail period has expired for sales ordering. Expiry date was : " + _me._som_date + ". Please purchase license for sales ordering. Feel free to contact with support@vendor.example");
                }
                else
                {
                    // Forwards the original sender and arguments, so the wrapped handler behaves
                    // as if it had been attached directly.
                    open(sender, e);
                }
            };
        }

        private void cv_sign_out_Click(object sender, EventArgs e)
        {
            // Only this activity is closed. Nothing in the code shown clears the stored user
            // record.
            Finish();
        }

        private void cv_sales_order_Click(object sender, EventArgs e)
        {
            Intent _objActivity = new Intent(this, typeof(OR_SalesOrder_Activity));
            // Passes the enum member's name as a string. With MyEnum.Order.new_order, the extra
            // holds "new_order".
            _objActivity.PutExtra("option", MyEnum.Order.new_order.ToString());
            StartActivity(_objActivity);
        }

        private void cv_order_status_Click(object sender, EventArgs e)
        {
            Intent _objActivity = new Intent(this, typeof(OR_SalesOrderAll_Activity));
            StartActivity(_objActivity);
        }

        private void cv_order_to_invoice_Click(object sender, EventArgs e)
        {
            Intent _objActivity = new Intent(this, typeof(OR_SalesOrder_To_Invoice_Activity));
            StartActivity(_objActivity);
        }

        private void cv_invoice_to_delivery_Click(object sender, EventArgs e)
        {
            Intent _objActivity = new Intent(this, typeof(OR_SalesOrder_Inv_To_Delivery_Activity));
            StartActivity(_objActivity);
        }

        private void cv_order_print_Click(object sender, EventArgs e)
        {
            Intent _objActivity = new Intent(this, typeof(OR_SalesOrder_Print_Activity));
            StartActivity(_objActivity);
        }

        private void cv_order_report_Click(object sender, EventArgs e)
        {
            Intent _objActivity = new Intent(this, typeof(OR_SalesOrder_Report_Activity));
            StartActivity(_objActivity);
        }

        private void cv_sales_report_Click(object sender, EventArgs e)
        {
            Intent _objActivity = new Intent(this, typeof(OR_Sales_Report_Activity));
            StartActivity(_objActivity);
        }

        private void cv_collection_entry_Click(object sender, EventArgs e)
        {
            Intent _objActivity = new Intent(this, typeof(OR_CollectionEntry_Activity));
            StartActivity(_objActivity);
        }

        private void cv_collection_verify_Click(object sender, EventArgs e)
        {
            Intent _objActivity = new Intent(this, typeof(OR_Collection_Verify_Activity));
            StartActivity(_objActivity);
        }

        private void cv_collection_report_Click(object sender, EventArgs e)
        {
            Intent _objActivity = new Intent(this, typeof(OR_Collection_Report_Activity));
            StartActivity(_objActivity);
        }

        private void cv_forecast_entry_Click(object sender, EventArgs e)
        {
            Intent _objActivity = new Intent(this, typeof(OR_Collection_Forecast_Entry_Activity));
            StartActivity(_objActivity);
        }

        private void cv_forecast_report_Click(object sender, EventArgs e)
        {
            Intent _objActivity = new Intent(this, typeof(OR_Collection_Forecast_Report_Activity));
            StartActivity(_objActivity);
        }

        private void cv_forecast_vs_collection_Click(object sender, EventArgs e)
        {
            Intent _objActivity = new Intent(this, typeof(OR_Collection_Forecast_VS_Collection_Report_Activity));
            StartActivity(_objActivity);
        }

        private void cv_customer_ledger_Click(object sender, EventArgs e)
        {
            Intent _objActivity = new Intent(this, typeof(OR_Customer_Ledger_Activity));
            StartActivity(_objActivity);
        }

        private void cv_customer_aging_Click(object sender, EventArgs e)
        {
            Intent _objActivity = new Intent(this, typeof(OR_Customer_Aging_Activity));
            StartActivity(_objActivity);
        }

        private void cv_product_setup_Click(object sender, EventArgs e)
        {
            Intent _objActivity = new Intent(this, typeof(OR_Product_Setup_Activity));
            StartActivity(_objActivity);
        }

        // The catalogue shows cash prices, as the order screen's picker does for pay mode 1.
        private void cv_product_info_Click(object sender, EventArgs e)
        {
            Intent _objActivity = new Intent(this, typeof(OR_ProductInfo_Activity));
            // Both extras are ints, so the receiving screen can read them only with an int getter.
            // A string lookup on these keys would find nothing.
            _objActivity.PutExtra("option", 1);
            _objActivity.PutExtra("mode", 1);
            StartActivity(_objActivity);
        }

        private void cv_sales_target_Click(object sender, EventArgs e)
        {
            Intent _objActivity = new Intent(this, typeof(OR_SubMenu_SalesTarget_Activity));
            StartActivity(_objActivity);
        }

        private void cv_supplier_Click(object sender, EventArgs e)
        {
            Intent _objActivity = new Intent(this, typeof(OR_SubMenu_Supplier_Activity));
            StartActivity(_objActivity);
        }

        private void cv_permission_Click(object sender, EventArgs e)
        {
            Intent _objActivity = new Intent(this, typeof(OR_SubMenu_Permission_Activity));
            StartActivity(_objActivity);
        }

        private void cv_tracking_Click(object sender, EventArgs e)
        {
            // Opens the tracking menu as a new activity on top of this one. This menu stays
            // underneath.
            Intent _objActivity = new Intent(this, typeof(LT_MainMenu_Tracker_Activity));
            StartActivity(_objActivity);
        }

        private void imageButton_home_Click(object sender, EventArgs e)
        {
            // Starts a new main-menu activity on top rather than finishing this one, so Back
            // returns here.
            Intent _objActivity = new Intent(this, typeof(LT_MainMenu_Activity));
            StartActivity(_objActivity);
        }

        /// <summary>
        /// Reads the stored theme. It changes colours only when a theme row exists and its
        /// _app_name is not empty, otherwise the layout keeps its default colours.
        /// </summary>
        public void Customize_Theme_Apply()
        {
            try
            {
                var _db = new DataBase();
                var _tbo = _db.Theme_BO_Select();
                if (_tbo != null && _tbo._app_name != "")
                {
                    // Color.ParseColor throws on a colour string it cannot read. The empty catch
                    // below then leaves any colour already set and skips the rest.
                    FindViewById<RelativeLayout>(Resource.Id.lay_main).SetBackgroundColor(Android.Graphics.Color.ParseColor(_tbo._bottom_color));
                    FindViewById<LinearLayout>(Resource.Id.linear_menu).SetBackgroundColor(Android.Graphics.Color.ParseColor(_tbo._menu_color));
                }
            }
            catch (Exception) { }
        }
        #endregion
    }
}
