/*
 * Shows the latest position of each officer for the signed-in user's company as a list, fetched
 * once when the screen opens. FindViews reads the user record from the local database into _me.
 * Populate_ListView then builds the request from _me, so FindViews must run before it.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.OS;
using Android.Widget;
using BO;

namespace ERP
{
    /// <summary>
    /// The officers' latest positions as a list, the same query the map screen sends for all
    /// departments, locations and officers.
    /// </summary>
    [Activity(Label = "", ConfigurationChanges = Android.Content.PM.ConfigChanges.ScreenSize | Android.Content.PM.ConfigChanges.Orientation)]
    public class LT_Current_Location_UI_Activity : Activity
    {
        #region Global Variable Declaration

        LT_User_Access_BO _me = new LT_User_Access_BO();
        private ListView lv_location;
        private List<LT_User_Location_Info_BO> _ulist = new List<LT_User_Location_Info_BO>();

        #endregion

        #region BEGIN POINT
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            ActionBar.Hide();

            SetContentView(Resource.Layout.LT_Current_Location_UI);

            FindViews();
            Populate_ListView();
        }
        #endregion

        #region FindViews

        private void FindViews()
        {
            // _me supplies the user id and company code for the request; it is loaded before the
            // list is fetched.
            _me = new DataBase().LT_User_Own_Info_Select();

            FindViewById<TextView>(Resource.Id.tool_title).Text = "CURRENT LOCATION";
            lv_location = FindViewById<ListView>(Resource.Id.lv_location);
        }
        #endregion

        #region Populate_ListView

        private async void Populate_ListView()
        {
            // The request carries the signed-in user and company; department, location and
            // entered-by are all sent as "0".
            BO.LT_User_BO _obj = new BO.LT_User_BO();
            _obj._id = _me._uid.ToString();
            _obj._dept = "0";
            _obj._loc = "0";
            _obj._eby = "0";
            _obj._cc = _me._cc;
            _obj._op = 1;

            ProgressDialog prodialog = new MyCommon_BLL().Get_ProgressDialog(this, "Loading...");
            try
            {
                prodialog.Show();
                // The await resumes on the UI thread, so the adapter is set directly. If the call
                // throws, the list keeps its old rows and the dialog still closes.
                _ulist = await new LT_WebService_Access().Get_Lt_User_Location_Info_Current(_obj);
                lv_location.Adapter = new LT_Adapter_Listview_CurrLoc(this, Resource.Layout.LT_Listview_CurrLoc_Row, _ulist, 1);
                if (_ulist.Count == 0)
                {
                    Toast.MakeText(this, "No Record Found.", ToastLength.Long).Show();
                }
            }
            catch (Exception ex) { }
            prodialog.Dismiss();
        }
        #endregion
    }
}
