/*
 * Fetches the app tutorial list when the screen opens and shows it. A tapped row's _link is opened
 * through an ActionView intent, so the device picks the app that shows it.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using BO;

namespace ERP
{
    /// <summary>
    /// Lists the app tutorials from the service; tapping one opens its link in the viewer the
    /// device has for it.
    /// </summary>
    [Activity(Label = "Video Tutorial", ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]
    public class LT_Video_Tutorial_Activity : Activity
    {
        #region -------------- Global Variable Declared -----------
        ListView lv_tutorial;
        List<App_Tutorial_BO> _list = new List<App_Tutorial_BO>();
        #endregion

        #region -------------- Application Override Event -----------
        protected override void OnCreate(Bundle savedInstanceState)
        {
            ActionBar.Hide();
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.LT_Video_Tutorial);
            lv_tutorial = FindViewById<ListView>(Resource.Id.lv_tutorial);
            lv_tutorial.ItemClick += Lv_tutorial_ItemClick;
            Populate_ListView();
        }
        #endregion

        #region --------------- Function & Event -------------
        async void Populate_ListView()
        {
            // Without a connection, a message is shown and the list stays empty.
            if (!new MyCommon_BLL().isInternetAviable(this))
            {
                new MyMessageForm().Information_Message(this, MyMessage_String.no_internet_conn);
                return;
            }

            var prodialog = new MyCommon_BLL().Get_ProgressDialog(this, MyMessage_String.loading_wait);
            prodialog.Show();
            try
            {
                // The awaited call resumes on the UI thread, so the adapter is set directly. It is
                // built from _list, so row positions match _list indexes.
                _list = await new LT_WebService_Access().Get_App_Tutorial();
                lv_tutorial.Adapter = new LT_Adapter_Listview_Tutorial(this, Resource.Layout.LT_Video_Tutorial_Row, _list, 1);
            }
            catch (Exception) { }
            // Runs after a failed fetch too, since the catch swallows the error.
            prodialog.Dismiss();
        }

        void Lv_tutorial_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            try
            {
                // If no app can handle the link, StartActivity throws; the exception is swallowed
                // and nothing opens.
                Intent intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse(_list[e.Position]._link));
                StartActivity(intent);
            }
            catch (Exception) { }
        }
        #endregion
    }
}
