/*
 * Shows the tracking module's main menu. It reads the signed-in user from the local database and
 * uses the admin flag, the officer count and an ordering-access value to decide which icons and
 * cards appear. Each card or icon opens another screen. The dashboard, self and team handlers also
 * pass the user, dates and filters as JSON or string extras. The theme icon starts a background
 * refresh that downloads theme data, the logo and the user image, replaces the stored rows with
 * them, and then repaints the menu colors on the UI thread. The shared `_me` object is filled in
 * FindViews and read by every handler afterwards.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Widget;
using Android.OS;
using Android.Views;
using Android.Content.PM;
using AndroidX.CardView.Widget;
using Android.Graphics;
using Xamarin.Essentials;
using BO;
using Java.Lang;
using System.Net;
using Android.Graphics.Drawables;
using Android.Graphics;
using Java.Util;
using Xamarin.Essentials;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Newtonsoft.Json;
using FFImageLoading;
using System.Threading.Tasks;

namespace ERP
{
    [Activity(Label = " ", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class LT_MainMenu_Tracker_Activity : Activity
    {
        #region Objects

        CardView cv_dashboard, cv_location, cv_customer_visit, cv_travelling, cv_bill, cv_vehicle, cv_attendance,
                 cv_tour, cv_other, cv_ordering, cv_contact, cv_notification, cv_task, cv_attendance_send,
                 cv_customer_entry, cv_visit_entry, cv_bill_entry, cv_location_view;
        TextView tv_title;
        /// <summary>
        /// Replaced in FindViews with the locally stored user; later handlers read its id, company
        /// code, login date and flags, and Theme_Update writes an image into it and saves it back.
        /// </summary>
        private BO.LT_User_Access_BO _me = new BO.LT_User_Access_BO();
        ImageView img_user, img_theme, img_setup, img_self, img_team;
        RelativeLayout main_layout, lout_below;
        /// <summary>
        /// Shared database helper used by Theme_Update to rewrite the stored user and theme rows;
        /// Customize_Theme_Apply makes its own instance.
        /// </summary>
        DataBase db = new DataBase();

        #endregion

        #region Events

        protected override void OnCreate(Bundle savedInstanceState)
        {
            ActionBar.Hide();
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.lt_main_menu);
            FindViews();
            HandleEvents();
        }

        #endregion

        #region Function

        private void FindViews()
        {
            // Must run before the visibility checks below, which read the admin flag and the
            // ordering-access value from this object.
            _me = new DataBase().LT_User_Own_Info_Select();
            new MyCommon_BLL().Set_Login_User_Image(FindViewById<ImageView>(Resource.Id.img_user));
            cv_dashboard = FindViewById<CardView>(Resource.Id.cv_dashboard);
            cv_location = FindViewById<CardView>(Resource.Id.cv_location);
            cv_customer_visit = FindViewById<CardView>(Resource.Id.cv_customer_visit);
            cv_travelling = FindViewById<CardView>(Resource.Id.cv_travelling);
            cv_bill = FindViewById<CardView>(Resource.Id.cv_bill);
            cv_vehicle = FindViewById<CardView>(Resource.Id.cv_vehicle);
            cv_attendance = FindViewById<CardView>(Resource.Id.cv_attendance);
            cv_tour = FindViewById<CardView>(Resource.Id.cv_tour);
            cv_other = FindViewById<CardView>(Resource.Id.cv_other);
            cv_ordering = FindViewById<CardView>(Resource.Id.cv_ordering);
            cv_contact = FindViewById<CardView>(Resource.Id.cv_contact);
            cv_notification = FindViewById<CardView>(Resource.Id.cv_notification);
            cv_task = FindViewById<CardView>(Resource.Id.cv_task);
            cv_attendance_send = FindViewById<CardView>(Resource.Id.cv_attendance_send);
            cv_customer_entry = FindViewById<CardView>(Resource.Id.cv_customer_entry);
            cv_visit_entry = FindViewById<CardView>(Resource.Id.cv_visit_entry);
            cv_bill_entry = FindViewById<CardView>(Resource.Id.cv_bill_entry);
            cv_location_view = FindViewById<CardView>(Resource.Id.cv_location_view);
            tv_title = FindViewById<TextView>(Resource.Id.tv_title);
            img_user = FindViewById<ImageView>(Resource.Id.img_user);
            img_setup = FindViewById<ImageView>(Resource.Id.img_setup);
            img_theme = FindViewById<ImageView>(Resource.Id.img_theme);
            img_self = FindViewById<ImageView>(Resource.Id.img_self);
            img_team = FindViewById<ImageView>(Resource.Id.img_team);

            tv_title.Text = "Tracking Module";
            tv_title.SetTextSize(Android.Util.ComplexUnitType.Sp, 18);

            // Invisible, not Gone, so the setup icon keeps its space in the layout even when
            // hidden.
            img_setup.Visibility = ViewStates.Invisible;
            img_theme.Visibility = ViewStates.Visible;
            // The team icon starts hidden and is shown when more than one officer is listed or the
            // user is an admin. For example, a non-admin with a list count of 1 keeps it hidden.
            img_team.Visibility = ViewStates.Gone;


            TempDatabase_Update temp_db = new TempDatabase_Update();
            if (temp_db.Get_Officer_List().Count > 1)
            {
                img_team.Visibility = ViewStates.Visible;
            }
            if (new MyCommon_BLL().Convert_Bool_Value(_me._isadmin))
            {
                img_setup.Visibility = ViewStates.Visible;
                img_team.Visibility = ViewStates.Visible;
            }

            // Only the exact string "1" makes the card visible here; the click handler refuses
            // only "0", so any other value that leaves the card visible still lets the user open
            // ordering.
            if (_me._has_access_mm == "1")
            {
                cv_ordering.Visibility = ViewStates.Visible;
            }

            Customize_Theme_Apply();
        }

        /// <summary>
        /// Every card and icon field must already be set by FindViews; the try/catch around the
        /// subscriptions means one missing view stops the handlers after it from being attached.
        /// </summary>
        private void HandleEvents()
        {
            try
            {
                cv_dashboard.Click += Cv_Dashboard_Click;
                cv_location.Click += Cv_location_Click;
                cv_customer_visit.Click += Cv_Customer_Visit_Click;
                cv_travelling.Click += Cv_travelling_Click;
                cv_bill.Click += Cv_Bill_Click;
                cv_vehicle.Click += cv_Vehicle_Click;
                cv_attendance.Click += Cv_attendance_Click;
                cv_tour.Click += Cv_Tour_Click;
                cv_other.Click += Cv_other_Click;
                cv_ordering.Click += Cv_Ordering_Click;
                cv_contact.Click += Cv_myphonebook_Click;
                cv_notification.Click += cv_Notification_Click;
                cv_task.Click += Cv_task_Click;
                cv_attendance_send.Click += cv_attendance_send_Click;
                cv_customer_entry.Click += cv_customer_entry_Click;
                cv_visit_entry.Click += cv_visit_entry_Click;
                cv_bill_entry.Click += cv_bill_entry_Click;
                cv_location_view.Click += cv_location_view_Click;
                img_user.Click += Img_user_Click;
                img_setup.Click += img_setup_Click;
                img_theme.Click += Cv_Theme_Click;
                img_self.Click += Img_Self_Click;
                img_team.Click += Img_Team_Click;
            }
            catch (System.Exception ex)
            {
            }
        }

        void img_setup_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(this, typeof(LT_MainMenu_Sub_Setup_Activity));
            StartActivity(intent);
        }

        void Img_user_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(this, typeof(LT_User_Setup_Own_Activity));
            StartActivity(intent);

        }
        /// <summary>
        /// Colors the bottom bar with the theme's bottom color and the menu sections with its menu
        /// color, using the theme row currently in the local database. It is skipped when there is
        /// no row or the app name is empty. If ParseColor throws on a bad color string, sections
        /// painted before it keep the new color and the rest keep the layout's colors. Theme_Update
        /// calls it again after saving a new theme row.
        /// </summary>
        public void Customize_Theme_Apply()
        {
            try
            {
                DataBase db = new DataBase();
                BO.Theme_BO _app_info = db.Theme_BO_Select();
                if (_app_info != null && _app_info._app_name != "")
                {
                    FindViewById<RelativeLayout>(Resource.Id.lout_below).SetBackgroundColor(Color.ParseColor(_app_info._bottom_color));
                    FindViewById<LinearLayout>(Resource.Id.lout_main_1).SetBackgroundColor(Color.ParseColor(_app_info._menu_color));
                    FindViewById<LinearLayout>(Resource.Id.lout_sub_2).SetBackgroundColor(Color.ParseColor(_app_info._menu_color));
                    FindViewById<LinearLayout>(Resource.Id.lout_main_2).SetBackgroundColor(Color.ParseColor(_app_info._menu_color));
                    FindViewById<LinearLayout>(Resource.Id.lout_main_7).SetBackgroundColor(Color.ParseColor(_app_info._menu_color));
                    FindViewById<LinearLayout>(Resource.Id.lout_sub_4).SetBackgroundColor(Color.ParseColor(_app_info._menu_color));
                    FindViewById<LinearLayout>(Resource.Id.lout_main_3).SetBackgroundColor(Color.ParseColor(_app_info._menu_color));
                    FindViewById<LinearLayout>(Resource.Id.lout_sub_1).SetBackgroundColor(Color.ParseColor(_app_info._menu_color));
                    FindViewById<LinearLayout>(Resource.Id.lout_main_6).SetBackgroundColor(Color.ParseColor(_app_info._menu_color));
                    FindViewById<LinearLayout>(Resource.Id.lout_sup_1).SetBackgroundColor(Color.ParseColor(_app_info._menu_color));
                    FindViewById<LinearLayout>(Resource.Id.lout_main_8).SetBackgroundColor(Color.ParseColor(_app_info._menu_color));
                    FindViewById<LinearLayout>(Resource.Id.lout_main_15).SetBackgroundColor(Color.ParseColor(_app_info._menu_color));
                    FindViewById<LinearLayout>(Resource.Id.lout_sub_5).SetBackgroundColor(Color.ParseColor(_app_info._menu_color));
                    FindViewById<LinearLayout>(Resource.Id.lout_sub_6).SetBackgroundColor(Color.ParseColor(_app_info._menu_color));
                    FindViewById<LinearLayout>(Resource.Id.lout_sub_3).SetBackgroundColor(Color.ParseColor(_app_info._menu_color));
                    FindViewById<LinearLayout>(Resource.Id.lout_main_9).SetBackgroundColor(Color.ParseColor(_app_info._menu_color));
                    FindViewById<LinearLayout>(Resource.Id.lout_main_13).SetBackgroundColor(Color.ParseColor(_app_info._menu_color));
                    FindViewById<LinearLayout>(Resource.Id.lout_main_14).SetBackgroundColor(Color.ParseColor(_app_info._menu_color));
                }
            }
            catch (System.Exception ex)
            {

            }

        }
        /// <summary>
        /// Opens the single-user dashboard for the signed-in user. The lookup request uses dept and
        /// loc "0", op 1, and the user's id as both the subject and the entered-by id. The first
        /// returned row fills the user object. If the list is empty or the call throws, the catch
        /// ends the handler and no screen opens.
        /// </summary>
        private async void Img_Self_Click(object sender, EventArgs e)
        {
            try
            {
                BO.LT_User_BO _user = new BO.LT_User_BO();
                _user._id = _me._uid;

                BO.LT_User_BO _count_bo = new BO.LT_User_BO();
                _count_bo._id = _me._uid.ToString();
                _count_bo._dept = "0";
                _count_bo._loc = "0";
                _count_bo._eby = _me._uid.ToString();
                _count_bo._cc = _me._cc;
                _count_bo._op = 1;
                List<BO.LT_User_Location_Info_BO> _list = await new LT_WebService_Access().Get_Lt_User_Location_Info_Current(_count_bo);
                _user._id = _list[0]._user_id;
                _user._nm = _list[0]._full_name;
                // The name pairs _des/_dgn, _dept/_dtn and _loc/_ln get the same values; the
                // target screen can read either field.
                _user._des = _list[0]._desig_name;
                _user._dept = _list[0]._dept_name;
                _user._loc = _list[0]._loc_name;
                _user._dgn = _list[0]._desig_name;
                _user._dtn = _list[0]._dept_name;
                _user._ln = _list[0]._loc_name;


                Intent i = new Intent(this, typeof(LT_Dashboard_Single_Activity));
                i.PutExtra("LT_User_BO", JsonConvert.SerializeObject(_user));
                // Passing the login date as both from and to limits the dashboard to that single
                // day.
                i.PutExtra("fr_date", _me._login_date);
                i.PutExtra("to_date", _me._login_date);
                i.PutExtra("option", "1");
                StartActivity(i);
            }
            catch (System.Exception ex)
            {
            }
        }
        /// <summary>
        /// Opens the all-users dashboard for the login date only, with dept, loc and _suid set to
        /// "0" and the signed-in user's id and company code. The filter object goes across as one
        /// JSON string extra.
        /// </summary>
        private void Img_Team_Click(object sender, EventArgs e)
        {
            try
            {
                BO.LT_Dashboard_Single_BO _user_bo = new BO.LT_Dashboard_Single_BO();
                _user_bo._frd = _me._login_date;
                _user_bo._tod = _me._login_date;
                _user_bo._dept = "0";
                _user_bo._loc = "0";
                _user_bo._suid = "0";
                _user_bo._uid = _me._uid.ToString();
                _user_bo._cc = _me._cc.ToString();
                _user_bo._op = "1";
                Intent i = new Intent(this, typeof(LT_Dashboard_All_Activity));
                i.PutExtra("LT_Dashboard_Single_BO", JsonConvert.SerializeObject(_user_bo));
                StartActivity(i);
            }
            catch (System.Exception ex)
            {
            }
        }
        /// <summary>
        /// With more than one officer, goes to the main dashboard screen. Otherwise it opens the
        /// single-user dashboard like Img_Self_Click. Here the location lookup has its own try, so
        /// a failed or empty lookup still opens the screen, with only the user's id set on the
        /// passed object.
        /// </summary>
        private async void Cv_Dashboard_Click(object sender, EventArgs e)
        {
            try
            {
                TempDatabase_Update temp_db = new TempDatabase_Update();
                if (temp_db.Get_Officer_List().Count > 1)
                {
                    Intent i = new Intent(this, typeof(LT_Dashboard_Main_Activity));
                    StartActivity(i);
                }
                else
                {
                    BO.LT_User_BO _user = new BO.LT_User_BO();
                    _user._id = _me._uid;
                    try
                    {
                        BO.LT_User_BO _count_bo = new BO.LT_User_BO();
                        _count_bo._id = _me._uid.ToString();
                        _count_bo._dept = "0";
                        _count_bo._loc = "0";
                        _count_bo._eby = _me._uid.ToString();
                        _count_bo._cc = _me._cc;
                        _count_bo._op = 1;
                        List<BO.LT_User_Location_Info_BO> _list = await new LT_WebService_Access().Get_Lt_User_Location_Info_Current(_count_bo);
                        _user._id = _list[0]._user_id;
                        _user._nm = _list[0]._full_name;
                        _user._des = _list[0]._desig_name;
                        _user._dept = _list[0]._dept_name;
                        _user._loc = _list[0]._loc_name;
                        _user._dgn = _list[0]._desig_name;
                        _user._dtn = _list[0]._dept_name;
                        _user._ln = _list[0]._loc_name;

                    }
                    catch (System.Exception ex)
                    {
                    }

                    Intent i = new Intent(this, typeof(LT_Dashboard_Single_Activity));
                    i.PutExtra("LT_User_BO", JsonConvert.SerializeObject(_user));
                    i.PutExtra("fr_date", _me._login_date);
                    i.PutExtra("to_date", _me._login_date);
                    i.PutExtra("option", "1");
                    StartActivity(i);
                }
                
            }
            catch (System.Exception ex)
            {
            }
        }
        private void Cv_location_Click(object sender, EventArgs e)
        {
            Intent i = new Intent(this, typeof(LT_MainMenu_Sub_Location_Activity));
            StartActivity(i);
        }
        private void Cv_Customer_Visit_Click(object sender, EventArgs e)
        {
            Intent i = new Intent(this, typeof(LT_MainMenu_Sub_Visit_Activity));
            StartActivity(i);
        }

        private void Cv_travelling_Click(object sender, EventArgs e)
        {
            Intent i = new Intent(this, typeof(LT_MainMenu_Sub_Travelling_Activity));
            StartActivity(i);
        }

        private void Cv_Bill_Click(object sender, EventArgs e)
        {
            Intent i = new Intent(this, typeof(LT_MainMenu_Sub_Bill_Activity));
            StartActivity(i);
        }
        private void cv_Vehicle_Click(object sender, EventArgs e)
        {
            Intent i = new Intent(this, typeof(LT_MainMenu_Sub_Vehicle_Activity));
            StartActivity(i);
        }

        private void Cv_attendance_Click(object sender, EventArgs e)
        {
            Intent i = new Intent(this, typeof(LT_MainMenu_Sub_Attendance_Activity));
            StartActivity(i);
        }

        private void Cv_Tour_Click(object sender, EventArgs e)
        {
            Intent i = new Intent(this, typeof(LT_MainMenu_Sub_Tour_Activity));
            StartActivity(i);
        }

        private void Cv_other_Click(object sender, EventArgs e)
        {
            Intent i = new Intent(this, typeof(LT_MainMenu_Sub_Other_Activity));
            StartActivity(i);
        }

        /// <summary>
        /// Only the string "0" blocks ordering and shows an information message with the stored
        /// expiry date; any other value opens the ordering menu.
        /// </summary>
        private void Cv_Ordering_Click(object sender, EventArgs e)
        {
            if (_me._has_access_mm == "0")
            {
                MyMessageForm msg = new MyMessageForm();
                msg.Information_Message(this, "Your trail period has expired for sales ordering. Expiry date was : " + _me._som_date + ". Please purchase license for sales ordering. Feel free to contact with support@vendor.example");
            }
            else
            {
                Intent i = new Intent(this, typeof(OR_MainMenu_Ordering_Activity));
                StartActivity(i);
            }
        }

        private void cv_Notification_Click(object sender, EventArgs e)
        {
            Intent i = new Intent(this, typeof(LT_Notification_Activity));
            StartActivity(i);
        }
        /// <summary>
        /// Theme_Update is started without being awaited; it returns as soon as its worker thread
        /// starts, and the progress dialog stays up until that thread finishes.
        /// </summary>
        private void Cv_Theme_Click(object sender, EventArgs e)
        {
            Theme_Update();
        }
        private void Cv_myphonebook_Click(object sender, EventArgs e)
        {
            Intent i = new Intent(this, typeof(LT_Call_Officer_Activity));
            StartActivity(i);
        }

        private void Cv_task_Click(object sender, EventArgs e)
        {
            Intent i = new Intent(this, typeof(LT_MainMenu_Sub_ToDo_Activity));
            StartActivity(i);
        }

        /// <summary>
        /// Opens the same attendance submenu as the attendance card.
        /// </summary>
        private void cv_attendance_send_Click(object sender, EventArgs e)
        {
            Intent i = new Intent(this, typeof(LT_MainMenu_Sub_Attendance_Activity));
            StartActivity(i);
        }

        private void cv_customer_entry_Click(object sender, EventArgs e)
        {
            Intent i = new Intent(this, typeof(LT_Customer_Entry_Activity));
            StartActivity(i);
        }

        private void cv_visit_entry_Click(object sender, EventArgs e)
        {
            Intent i = new Intent(this, typeof(LT_Customer_Visit_Activity));
            StartActivity(i);
        }

        private void cv_bill_entry_Click(object sender, EventArgs e)
        {
            Intent i = new Intent(this, typeof(LT_Bill_Entry_Activity));
            StartActivity(i);
        }

        private void cv_location_view_Click(object sender, EventArgs e)
        {
            Intent i = new Intent(this, typeof(LT_Current_Location_UI_Activity));
            StartActivity(i);
        }

        /// <summary>
        /// For a super admin, back overwrites the user id on the in-memory object only, not the
        /// stored row, and opens the company info screen while this activity stays on the stack.
        /// Other users get the default back action. If anything throws, including while reading the
        /// flag, it falls back to the default back action.
        /// </summary>
        public override void OnBackPressed()
        {
            try
            {
                if (new MyCommon_BLL().Convert_Bool_Value(_me._is_sup_admin))
                {
                    _me._uid = "10001";
                    Intent i = new Intent(this, typeof(LT_Company_Info_Activity));
                    StartActivity(i);
                }
                else
                {
                    base.OnBackPressed();
                }
            }
            catch (System.Exception ex)
            {
                base.OnBackPressed();
            }
            
        }
        /// <summary>
        /// Refreshes the theme on a new thread while a progress dialog is shown. It fetches theme
        /// data for the company code and stamps the first row with the login date. It then tries to
        /// download the logo and the user image, each in its own try, so either can fail without
        /// stopping the rest. Next it replaces the stored theme and clears the image cache. Finally
        /// it repaints on the UI thread. If the theme fetch fails or returns no rows, the outer
        /// catch skips saving, but the cache clear, repaint and dismiss still run.
        /// </summary>
        public async Task Theme_Update()
        {
            var prodialog = new MyCommon_BLL().Get_ProgressDialog(this, "Updating...");
            try
            {
                prodialog.Show();
                new System.Threading.Thread(new System.Threading.ThreadStart(async () =>
                {
                    try
                    {
                        Theme_BO _tbo = new Theme_BO();
                        _tbo._c_code = _me._cc;
                        _tbo._option = "1";

                        List<BO.Theme_BO> _tbo_list = await new LT_WebService_Access().Get_Theme_Information(_tbo);
                        _tbo_list[0]._date = _me._login_date;


                        try
                        {
                            using (var webClient = new WebClient())
                            {
                                var imageBytes = await webClient.DownloadDataTaskAsync(
                                    new Uri(new MyCommon_BLL().Get_logo_Image_URL(_tbo_list[0]._c_code)));
                                // The logo bytes are kept only when the download returned
                                // something; otherwise the row keeps whatever _img_byte the
                                // service gave.
                                if (imageBytes != null && imageBytes.Length > 0)
                                {
                                    _tbo_list[0]._img_byte = imageBytes;
                                }
                            }
                        }
                        catch { }

                        try
                        {
                            using (var webClient = new WebClient())
                            {
                                var imageBytes_u = await webClient.DownloadDataTaskAsync(
                                    new Uri(new MyCommon_BLL().Get_User_Image_URL(_me)));
                                // The stored user row is rebuilt from `_me` with the new image.
                                // Deleting all rows before inserting leaves exactly this one user
                                // row.
                                _me._user_image = imageBytes_u;
                                db.LT_User_Access_BO_Delete_All();
                                db.LT_User_Access_BO_Insert(_me);
                            }
                        }
                        catch { }

                        // Create, clear, then insert, so the theme table exists and afterwards
                        // holds only the freshly fetched row that Customize_Theme_Apply reads.
                        db.Theme_BO_CreateTable();
                        db.Theme_BO_Delete_All();
                        db.Theme_BO_Insert(_tbo_list[0]);
                    }
                    catch (System.Exception ex)
                    {
                    }
                    try
                    {
                        // Clears FFImageLoading's caches so images shown afterwards are loaded
                        // again instead of served from cache.
                        ImageService.Instance.InvalidateCacheAsync(FFImageLoading.Cache.CacheType.All);
                    }
                    catch (System.Exception ex)
                    {
                    }
                    try
                    {
                        // The view changes must run on the UI thread, since this code is on the
                        // worker thread.
                        RunOnUiThread(() => Customize_Theme_Apply());
                    }
                    catch (System.Exception ex1)
                    {
                    }
                    prodialog.Dismiss();
                })).Start();
            }
            catch
            {

            }
        }
        #endregion
    }
}
