/*
 * Loads the users the signed-in user may see from the web service and shows them in a list.
 * Tapping a row opens the phone dialer with that user's _lc number, or shows a message when the
 * number is empty. FindViews loads _me first, and Initial_View needs it for the user id and
 * company code of the request. Initial_View awaits the request, so the adapter is bound on the
 * activity's UI context once the list arrives.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Widget;
using BO;

namespace ERP
{
    /// <summary>
    /// The colleagues the user may see, with their numbers; a tapped row opens the dialer with
    /// that colleague's number.
    /// </summary>
    [Activity(Label = "", ConfigurationChanges = Android.Content.PM.ConfigChanges.ScreenSize | Android.Content.PM.ConfigChanges.Orientation)]
    public class LT_Call_Officer_Activity : Activity
    {
        #region Global Variable Declaration

        /// <summary>
        /// Replaced in FindViews by the stored sign-in row; its id and company code form the
        /// request.
        /// </summary>
        LT_User_Access_BO _me = new LT_User_Access_BO();
        private LT_Adapter_User_For_Call adapter_listview;
        private ListView lv_user;
        /// <summary>
        /// Row positions index into this list, the same one handed to the adapter.
        /// </summary>
        private List<LT_User_Basic_BO> _list_all = new List<LT_User_Basic_BO>();
        #endregion

        #region BEGIN POINT
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            ActionBar.Hide();
            SetContentView(Resource.Layout.LT_Call_Officer);

            FindViews();
            HandleEvents();
            Initial_View();
        }
        #endregion

        #region FindViews

        private void FindViews()
        {
            _me = new DataBase().LT_User_Own_Info_Select();

            FindViewById<TextView>(Resource.Id.tv_page_title).Text = "CONTACTS";
            // Puts the signed-in user's picture into the header image.
            new MyCommon_BLL().Set_Login_User_Image(FindViewById<ImageView>(Resource.Id.iv_user));
            lv_user = FindViewById<ListView>(Resource.Id.lvItems);

            try
            {
                Theme_BO _cbo = new DataBase().Theme_BO_Select();
                if (_cbo != null && _cbo._app_name != "")
                {
                    FindViewById<LinearLayout>(Resource.Id.LinearLayout_Footer_Zero).SetBackgroundColor(Color.ParseColor(_cbo._bottom_color));
                }
            }
            catch (Exception e) { }
        }
        #endregion

        #region HandleEvents

        private void HandleEvents()
        {
            lv_user.ItemClick += listView_ItemClick;
        }
        #endregion

        #region Initial_View

        private async void Initial_View()
        {
            ProgressDialog prodialog = new MyCommon_BLL().Get_ProgressDialog(this, "Loading...");
            try
            {
                prodialog.Show();
                LT_User_Location_BO _bo = new LT_User_Location_BO();
                _bo._user_id = _me._uid;
                _bo._c_code = _me._cc;
                // _op is sent as the fixed value 1.
                _bo._op = 1;
                _list_all = await new LT_WebService_Access().Get_LT_User_Info_List_BasedOnAccess(_bo);
                adapter_listview = new LT_Adapter_User_For_Call(this, Resource.Layout.LT_Item_User_For_Call, _list_all, 1);
                lv_user.Adapter = adapter_listview;
                if (_list_all.Count == 0)
                {
                    Toast.MakeText(this, "No Record Found.", ToastLength.Long).Show();
                }
            }
            catch (Exception ex) { }
            // Placed after the catch so the dialog closes even when the request or binding fails,
            // which leaves the list empty.
            prodialog.Dismiss();
        }
        #endregion

        #region listView_ItemClick

        private void listView_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            try
            {
                LT_User_Basic_BO _bo = _list_all[e.Position];
                // A null or empty number stops before the dialer, and the message names the user
                // by _nm.
                if (string.IsNullOrEmpty(_bo._lc))
                {
                    new MyMessageForm().Information_Message(this, "No mobile number for " + _bo._nm + ".");
                    return;
                }
                // ActionDial opens the dialer with the number filled in but does not place the
                // call; the user still has to press call.
                Intent intent = new Intent(Intent.ActionDial, Android.Net.Uri.Parse("tel:" + _bo._lc));
                StartActivity(intent);
            }
            catch (Exception ex) { }
        }
        #endregion
    }
}
