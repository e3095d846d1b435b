/*
 * Shows the logged-in user's notifications in a list, fetched from the web service when the screen
 * opens. OnCreate wires views and the theme colour, then Populate_ListView requests operation 2
 * for the user's company code and uid on a background thread. The returned list is bound through
 * LT_Adapter_Listview_Notification on the UI thread. A progress dialog covers the request and is
 * dismissed whether or not it succeeds.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Provider;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using BO;
using Newtonsoft.Json;
using Plugin.Media;
using Plugin.Media.Abstractions;

namespace ERP
{
    [Activity(Label = "", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class LT_Notification_Activity : Activity
    {
        /// <summary>
        /// Supplies the company code and user id for the request; FindViews replaces it with the
        /// stored user before Populate_ListView runs.
        /// </summary>
        LT_User_Access_BO _me = new LT_User_Access_BO();
        List<LT_Notification_BO> _list_notification = new List<LT_Notification_BO>();
        LT_Adapter_Listview_Notification adapter_listview;
        ListView lv_notification;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            ActionBar.Hide();
            SetContentView(Resource.Layout.Activity_LT_Notification);
            FindViews();
            HandleEvents();
            Initial_View();
        }
        private void FindViews()
        {
            _me = new DataBase().LT_User_Own_Info_Select();
            FindViewById<TextView>(Resource.Id.tv_page_title).Text = "NOTIFICATIONS";
            lv_notification = FindViewById<ListView>(Resource.Id.lv_notification);
            FindViewById<RelativeLayout>(Resource.Id.rl_main).RequestFocus();

            // The bottom bar colour applies only when a stored theme with a non-empty app name
            // exists; any failure leaves the layout's default colour.
            try
            {
                DataBase _dba = new DataBase();
                BO.Theme_BO _tbo = _dba.Theme_BO_Select();
                if (_tbo != null)
                {
                    if (_tbo._app_name != "")
                    {
                        FindViewById<LinearLayout>(Resource.Id.ll_bottom).SetBackgroundColor(Color.ParseColor(_tbo._bottom_color));
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }
        private void HandleEvents()
        {
        }
        private void Initial_View()
        {
            Populate_ListView();
        }
        private async void Populate_ListView()
        {
            ProgressDialog pd = new MyCommon_BLL().Get_ProgressDialog(this, "Loading...");

            try
            {
                pd.Show();

                // The fetch runs on a new thread, and _list_notification is replaced by the
                // service result before the UI-thread callback reads it.
                new System.Threading.Thread(new System.Threading.ThreadStart(async () =>
                {
                    try
                    {
                        LT_Notification_BO N_BO = new LT_Notification_BO();

                        N_BO._op = "2";
                        N_BO._cc = _me._cc;
                        N_BO._uid = _me._uid;

                        _list_notification = await new LT_WebService_Access().Get_Lt_Notification_Info(N_BO);

                        this.RunOnUiThread(() =>
                        {
                            try
                            {
                                // A non-null result is bound even when empty; an empty list also
                                // shows a No Record Found toast.
                                if (_list_notification != null)
                                {
                                    adapter_listview = new LT_Adapter_Listview_Notification(this, Resource.Layout.Adapter_Listview_Notification, _list_notification, 1);
                                    lv_notification.Adapter = adapter_listview;
                                }

                                if (_list_notification.Count == 0)
                                {
                                    Toast.MakeText(this, "No Record Found.", ToastLength.Long).Show();
                                }

                                lv_notification.NestedScrollingEnabled = true;
                            }
                            catch (Exception ex)
                            {
                            }

                        });
                    }
                    catch (Exception ex)
                    {
                    }

                    // Dismissed on the worker thread after the fetch, including when it throws.
                    pd.Dismiss();
                })).Start();
            }
            catch
            {
            }
        }
    }
}
