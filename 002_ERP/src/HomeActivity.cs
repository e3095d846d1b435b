/*
 * Defines three Android menu screens, each a set of cards that opens another activity when tapped.
 * Every screen runs the same steps in OnCreate: inflate its layout, look up the cards and apply
 * the stored theme in FindViews, then attach click handlers in HandleEvents. Colors come from a
 * theme record read through DataBase; when that record is missing or has an empty app name, the
 * layout's own colors stay. Where two cards open the same activity, the only difference between
 * them is a string "option" extra put on the Intent.
 */
using Android.App;
using Android.Runtime;
using Android.OS;
using Android.Widget;
using Android.Content;

using Android;
using Android.Views;
using System;
using Android.Graphics;
using Xamarin.Essentials;
using AndroidX.AppCompat.App;

namespace ERP
{
    /// <summary>
    /// Orientation and ScreenSize are listed as handled configuration changes, so rotating the
    /// device does not recreate the activity, and OnCreate with its lookups and handler wiring runs
    /// once per launch rather than once per rotation.
    /// </summary>
    [Activity(Label = " ", ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]
    public class OR_SubMenu_Supplier_Activity : Activity
    {
        #region Initial ************************************

        //***Initial Value****
        BO.LT_User_Access_BO _me = new BO.LT_User_Access_BO();

        //***Initial Control***
        AndroidX.CardView.Widget.CardView cv_supp_entry, cv_supp_report, cv_opening, cv_opening_report, cv_payment_entry, cv_supplier_payment, cv_supplier_ledger;

        #endregion

        #region Default Activities

        protected override void OnCreate(Bundle savedInstanceState)
        {
            this.ActionBar.Hide();
            base.OnCreate(savedInstanceState);  
            // The layout must be set before FindViews, because FindViewById searches this content
            // view. Every card id looked up afterwards must exist in Supplier_Main; otherwise its
            // field stays null and the matching += in HandleEvents throws a
            // NullReferenceException.
            SetContentView(Resource.Layout.Supplier_Main);

            // FindViews has to run before HandleEvents, since the handlers are attached to the
            // card fields that FindViews assigns.
            FindViews();
            HandleEvents();
        }

        private void FindViews()
        {
            _me = new DataBase().LT_User_Own_Info_Select();
            new MyCommon_BLL().Set_Login_User_Image(FindViewById<ImageView>(Resource.Id.imageButton_home));

            cv_supp_entry = FindViewById<AndroidX.CardView.Widget.CardView>(Resource.Id.cv_supp_entry);
            cv_supp_report = FindViewById<AndroidX.CardView.Widget.CardView>(Resource.Id.cv_supp_report);

            cv_opening = FindViewById<AndroidX.CardView.Widget.CardView>(Resource.Id.cv_opening);
            cv_opening_report = FindViewById<AndroidX.CardView.Widget.CardView>(Resource.Id.cv_opening_report);
            cv_payment_entry = FindViewById<AndroidX.CardView.Widget.CardView>(Resource.Id.cv_payment_entry);
            cv_supplier_payment = FindViewById<AndroidX.CardView.Widget.CardView>(Resource.Id.cv_supplier_payment);
            cv_supplier_ledger = FindViewById<AndroidX.CardView.Widget.CardView>(Resource.Id.cv_supplier_ledger);

            // The theme is applied after every lookup, so all the layouts it recolors already
            // exist in the inflated view tree.
            this.Customize_Theme_Apply();
        }
        private void HandleEvents()
        {
            cv_supp_entry.Click += cv_supp_entry_Click;
            cv_supp_report.Click += cv_supp_report_Click;
            cv_opening.Click += cv_opening_Click;
            cv_opening_report.Click += cv_opening_report_Click;
            cv_payment_entry.Click += cv_payment_entry_Click;
            cv_supplier_payment.Click += cv_supplier_payment_Click;
            cv_supplier_ledger.Click += cv_supplier_ledger_Click;
        }

        private void cv_supp_entry_Click(object sender, EventArgs e)
        {
            Intent _objActivity = new Intent(this, typeof(OR_Supplier_Entry_Activity));
            StartActivity(_objActivity);
        }

        /// <summary>
        /// This card and the opening report card both open OR_Supplier_Report_Activity. Only the
        /// string extra "option" tells them apart ("1" here, "2" for the opening report), so the
        /// receiving activity must read it as a string.
        /// </summary>
        private void cv_supp_report_Click(object sender, EventArgs e)
        {
            Intent _objActivity = new Intent(this, typeof(OR_Supplier_Report_Activity));
            _objActivity.PutExtra("option", "1");
            StartActivity(_objActivity);
        }

        private void cv_opening_Click(object sender, EventArgs e)
        {
            Intent _objActivity = new Intent(this, typeof(OR_Supplier_Opening_Activity));
            StartActivity(_objActivity);
        }

        private void cv_opening_report_Click(object sender, EventArgs e)
        {
            Intent _objActivity = new Intent(this, typeof(OR_Supplier_Report_Activity));
            _objActivity.PutExtra("option", "2");
            StartActivity(_objActivity);
        }

        private void cv_payment_entry_Click(object sender, EventArgs e)
        {
            Intent _objActivity = new Intent(this, typeof(OR_Supplier_Payment_Entry_Activity));
            StartActivity(_objActivity);
        }

        /// <summary>
        /// This card and the ledger card below both open OR_Supplier_Ledger_Activity. They pass
        /// "option" as "1" and "2" respectively, again as strings.
        /// </summary>
        private void cv_supplier_payment_Click(object sender, EventArgs e)
        {
            Intent _objActivity = new Intent(this, typeof(OR_Supplier_Ledger_Activity));
            _objActivity.PutExtra("option", "1");
            StartActivity(_objActivity);
        }
        private void cv_supplier_ledger_Click(object sender, EventArgs e)
        {
            Intent _objActivity = new Intent(this, typeof(OR_Supplier_Ledger_Activity));
            _objActivity.PutExtra("option", "2");
            StartActivity(_objActivity);
        }

        /// <summary>
        /// Paints the root layout with _bottom_color and each section layout with _menu_color.
        /// Color.ParseColor throws on a string it cannot read, and the empty catch swallows that.
        /// Any calls made before the failing one keep their colors, and the rest keep the layout
        /// defaults. For example, a malformed _menu_color leaves only lay_main recolored.
        /// </summary>
        public void Customize_Theme_Apply()
        {
            try
            {
                var _db = new DataBase();
                var _tbo = _db.Theme_BO_Select();
                // Skips theming when no theme record exists or its _app_name is empty, leaving the
                // colors defined in the layout.
                if (_tbo != null && _tbo._app_name != "")
                {
                    FindViewById<RelativeLayout>(Resource.Id.lay_main).SetBackgroundColor(Android.Graphics.Color.ParseColor(_tbo._bottom_color));
                    FindViewById<LinearLayout>(Resource.Id.linearInside_1).SetBackgroundColor(Android.Graphics.Color.ParseColor(_tbo._menu_color));
                    FindViewById<LinearLayout>(Resource.Id.linear_geo).SetBackgroundColor(Android.Graphics.Color.ParseColor(_tbo._menu_color));
                    FindViewById<LinearLayout>(Resource.Id.linear_wc).SetBackgroundColor(Android.Graphics.Color.ParseColor(_tbo._menu_color));
                    FindViewById<LinearLayout>(Resource.Id.linear_supp_sec).SetBackgroundColor(Android.Graphics.Color.ParseColor(_tbo._menu_color));
                    FindViewById<LinearLayout>(Resource.Id.linear_supp).SetBackgroundColor(Android.Graphics.Color.ParseColor(_tbo._menu_color));
                    FindViewById<LinearLayout>(Resource.Id.linear_opning).SetBackgroundColor(Android.Graphics.Color.ParseColor(_tbo._menu_color));
                    FindViewById<LinearLayout>(Resource.Id.linear_payment).SetBackgroundColor(Android.Graphics.Color.ParseColor(_tbo._menu_color));
                }
            }
            catch (Exception) { }
        }
        #endregion
    }

    /// <summary>
    /// Same structure as the supplier menu, with four cards for sales targets on the Target_Main
    /// layout.
    /// </summary>
    [Activity(Label = " ", ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]
    public class OR_SubMenu_SalesTarget_Activity : Activity
    {
        #region Initial ************************************

        //***Initial Value****
        BO.LT_User_Access_BO _me = new BO.LT_User_Access_BO();

        //***Initial Control***
        AndroidX.CardView.Widget.CardView cv_target_entry, cv_target_report, cv_target_vs_sales, cv_target_view;

        #endregion

        #region Default Activities

        protected override void OnCreate(Bundle savedInstanceState)
        {
            this.ActionBar.Hide();
            base.OnCreate(savedInstanceState);            
            SetContentView(Resource.Layout.Target_Main);

            FindViews();
            HandleEvents();
        }

        private void FindViews()
        {
            _me = new DataBase().LT_User_Own_Info_Select();
            new MyCommon_BLL().Set_Login_User_Image(FindViewById<ImageView>(Resource.Id.imageButton_home));

            cv_target_entry = FindViewById<AndroidX.CardView.Widget.CardView>(Resource.Id.cv_target_entry);
            cv_target_view = FindViewById<AndroidX.CardView.Widget.CardView>(Resource.Id.cv_target_view);
            cv_target_report = FindViewById<AndroidX.CardView.Widget.CardView>(Resource.Id.cv_target_report);
            cv_target_vs_sales = FindViewById<AndroidX.CardView.Widget.CardView>(Resource.Id.cv_target_vs_sales);

            // Forces the entry card visible whatever visibility the layout gives it.
            this.cv_target_entry.Visibility = ViewStates.Visible;
            this.Customize_Theme_Apply();

        }
        private void HandleEvents()
        {
            cv_target_entry.Click += cv_target_entry_Click;
            cv_target_view.Click += cv_target_view_Click;
            cv_target_report.Click += cv_target_report_Click;
            cv_target_vs_sales.Click += cv_target_vs_sales_Click;
        }

        /// <summary>
        /// The view card opens the search screen with the string option "2". The entry card uses a
        /// different activity and passes no extra.
        /// </summary>
        private void cv_target_view_Click(object sender, EventArgs e)
        {
            Intent _objActivity = new Intent(this, typeof(OR_SalesTarget_Search_Officer_Activity));
            _objActivity.PutExtra("option", "2");
            StartActivity(_objActivity);
        }

        private void cv_target_entry_Click(object sender, EventArgs e)
        {
            Intent _objActivity = new Intent(this, typeof(OR_SalesTarget_Entry_Officer_Activity));
            StartActivity(_objActivity);
        }

        private void cv_target_report_Click(object sender, EventArgs e)
        {
            Intent _objActivity = new Intent(this, typeof(OR_SalesTarget_Report_Activity));
            StartActivity(_objActivity);
        }

        private void cv_target_vs_sales_Click(object sender, EventArgs e)
        {
            Intent _objActivity = new Intent(this, typeof(OR_SalesTarget_VS_Sales_Report_Activity));
            StartActivity(_objActivity);
        }

        /// <summary>
        /// Uses the same theme rule as the supplier menu: the root gets _bottom_color and the
        /// target sections get _menu_color. A parse failure stops the remaining calls.
        /// </summary>
        public void Customize_Theme_Apply()
        {
            try
            {
                var _db = new DataBase();
                var _tbo = _db.Theme_BO_Select();
                if (_tbo != null && _tbo._app_name != "")
                {
                    FindViewById<RelativeLayout>(Resource.Id.lay_main).SetBackgroundColor(Android.Graphics.Color.ParseColor(_tbo._bottom_color));
                    FindViewById<LinearLayout>(Resource.Id.linear_target).SetBackgroundColor(Android.Graphics.Color.ParseColor(_tbo._menu_color));
                    FindViewById<LinearLayout>(Resource.Id.linear_target_entry).SetBackgroundColor(Android.Graphics.Color.ParseColor(_tbo._menu_color));
                    FindViewById<LinearLayout>(Resource.Id.linear_target_vs_sales).SetBackgroundColor(Android.Graphics.Color.ParseColor(_tbo._menu_color));
                }
            }
            catch (Exception) { }

        }
        #endregion
    }

    /// <summary>
    /// Unlike the other two menus, this screen does not load the user record. It only wires three
    /// cards to their permission activities.
    /// </summary>
    [Activity(Label = " ", ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]
    public class OR_SubMenu_Permission_Activity : Activity
    {
        #region Initial ************************************

        //***Initial Control***
        AndroidX.CardView.Widget.CardView cv_invoice, cv_delivery, cv_collection;

        #endregion

        #region Default Activities

        protected override void OnCreate(Bundle savedInstanceState)
        {
            this.ActionBar.Hide();
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.Line3_Main);

            FindViews();
            HandleEvents();
        }

        private void FindViews()
        {
            new MyCommon_BLL().Set_Login_User_Image(FindViewById<ImageView>(Resource.Id.imageButton_home));

            cv_invoice = FindViewById<AndroidX.CardView.Widget.CardView>(Resource.Id.cv_invoice);
            cv_delivery = FindViewById<AndroidX.CardView.Widget.CardView>(Resource.Id.cv_delivery);
            cv_collection = FindViewById<AndroidX.CardView.Widget.CardView>(Resource.Id.cv_collection);

            this.Customize_Theme_Apply();
        }
        private void HandleEvents()
        {
            cv_invoice.Click += cv_invoice_Click;
            cv_delivery.Click += cv_delivery_Click;
            cv_collection.Click += cv_collection_Click;
        }

        private void cv_invoice_Click(object sender, EventArgs e)
        {
            Intent _objActivity = new Intent(this, typeof(OR_Permission_Invoice_Activity));
            StartActivity(_objActivity);
        }

        private void cv_delivery_Click(object sender, EventArgs e)
        {
            Intent _objActivity = new Intent(this, typeof(OR_Permission_Delivery_Activity));
            StartActivity(_objActivity);
        }

        private void cv_collection_Click(object sender, EventArgs e)
        {
            Intent _objActivity = new Intent(this, typeof(OR_Permission_Collection_Activity));
            StartActivity(_objActivity);
        }

        /// <summary>
        /// Uses the same theme logic for the invoice, delivery and collection sections. A missing
        /// theme, or an unreadable color, leaves the layout colors from that point on.
        /// </summary>
        public void Customize_Theme_Apply()
        {
            try
            {
                var _db = new DataBase();
                var _tbo = _db.Theme_BO_Select();
                if (_tbo != null && _tbo._app_name != "")
                {
                    FindViewById<RelativeLayout>(Resource.Id.lay_main).SetBackgroundColor(Android.Graphics.Color.ParseColor(_tbo._bottom_color));
                    FindViewById<LinearLayout>(Resource.Id.linear_invoice).SetBackgroundColor(Android.Graphics.Color.ParseColor(_tbo._menu_color));
                    FindViewById<LinearLayout>(Resource.Id.linear_delivery).SetBackgroundColor(Android.Graphics.Color.ParseColor(_tbo._menu_color));
                    FindViewById<LinearLayout>(Resource.Id.linear_collection).SetBackgroundColor(Android.Graphics.Color.ParseColor(_tbo._menu_color));
                }
            }
            catch (Exception) { }
        }
        #endregion
    }

}
