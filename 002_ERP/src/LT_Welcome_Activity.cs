/*
 * Entry screen that asks for storage, location and camera permissions, then sends the user either
 * to login or to company setup. OnCreate makes sure the local user table exists. If the table
 * already has a user, OnCreate opens the login screen straight away. Otherwise Yes goes to login,
 * and No checks for an internet connection and the location service before opening company setup.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;

namespace ERP
{
    [Activity(Label = "Sales Management", ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]
    public class LT_Welcome_Activity : Activity
    {
        readonly string[] permissionGroup = {
            Android.Manifest.Permission.ReadExternalStorage,
            Android.Manifest.Permission.WriteExternalStorage,
            Android.Manifest.Permission.LocationHardware,
            Android.Manifest.Permission.AccessCoarseLocation,
            Android.Manifest.Permission.AccessFineLocation,
            Android.Manifest.Permission.AccessMockLocation,
            Android.Manifest.Permission.Camera,
        };

        Button btn_no, btn_yes;
        /// <summary>
        /// Used by OnCreate for the table creation and the user count.
        /// </summary>
        DataBase db = new DataBase();
        protected override void OnCreate(Bundle savedInstanceState)
        {
            ActionBar.Hide();
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.LT_Welcome_Layout);
            FindViews();
            HandleEvents();
            try
            {
                // Creating the table first lets the count below work on a fresh install.
                db.LT_User_Access_BO_CreateTable();
                if (db.LT_User_Access_BO_Select().Count > 0)
                {
                    // StartActivity is called without Finish, so this screen stays in the back
                    // stack behind login.
                    var intent = new Intent(this, typeof(UserLoging_Activity));
                    StartActivity(intent);
                }
            }
            catch (Exception) { }

        }
        #region ------------ Activity Specific Function -----------
        void FindViews()
        {
            btn_no = FindViewById<Button>(Resource.Id.btn_no); btn_yes = FindViewById<Button>(Resource.Id.btn_yes);
        }
        void HandleEvents()
        {
            try
            {
                btn_no.Click += Btn_no_Click; btn_yes.Click += Btn_yes_Click;
				
                #region ------------ Hide show permission popup code -----------
                // Requests all seven permissions under request code 0, once per OnCreate, because
                // HandleEvents runs there.
                RequestPermissions(permissionGroup, 0);
                #endregion
            }
            catch (Exception) { }
        }
        #endregion

        #region ----------------- Button Events -----------
        void Btn_yes_Click(object sender, EventArgs e)
        {
            var intent = new Intent(this, typeof(UserLoging_Activity));
            StartActivity(intent);
        }
        /// <summary>
        /// Either failed check shows a message and stops. If a check itself throws, the catch lets
        /// execution fall through and company setup still opens.
        /// </summary>
        void Btn_no_Click(object sender, EventArgs e)
        {
            try
            {
                if (new MyCommon_BLL().isInternetAviable(this) == false)
                {
                    new MyMessageForm().Information_Message(this,"Please check your internet connection."); return;
                }
                if (new GoogleMap_Utility().Is_Location_Service_ON(this) == false)
                {
                    new MyMessageForm().Information_Message(this, "Please turn on your location service."); return;
                }
            }
            catch (Exception) { }
           

            var intent = new Intent(this, typeof(LT_Company_Setup_Activity));
            StartActivity(intent);
        }
        #endregion
    }
}
