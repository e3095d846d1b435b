/*
 * Sends the signed-in user's check-in or check-out to the tracking web service, with the current
 * position and, when one is taken, a resized photo. OnCreate reads the option, FindViews loads the
 * stored user and adjusts the screen to the user's photo rule and the theme, and HandleEvents
 * wires the three buttons. Taking a photo shows it in img_view and sets is_photo_found, and
 * clearing hides it and resets the flag. Sending reads the bitmap back from img_view, checks
 * location service, network and the photo rule on the UI thread, then fetches the position and
 * calls the service on a new thread.
 */
using System;
using Android.App;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Views;
using Android.Widget;
using BO;
using Plugin.Media;
using Plugin.Media.Abstractions;

namespace ERP
{
    /// <summary>
    /// Sends a check-in ("option" 1) or check-out ("option" 2) with the phone's position, address,
    /// battery and, as the company's photo rule says, a photo.
    /// </summary>
    [Activity(Label = "", ConfigurationChanges = Android.Content.PM.ConfigChanges.ScreenSize | Android.Content.PM.ConfigChanges.Orientation)]
    public class LT_Attendacne_Send_Activity : Activity
    {
        /// <summary>
        /// Replaced in FindViews by the user row stored on the device. Its _uid, _login_date and
        /// _attendance_image drive this screen.
        /// </summary>
        LT_User_Access_BO _me = new LT_User_Access_BO();

        #region Global Variable

        private TextView tv_date;
        private Button btn_send;
        /// <summary>
        /// True only while a captured photo is showing; Btn_send_Click reads the image only when
        /// this is set.
        /// </summary>
        private bool is_photo_found;
        private FFImageLoading.Views.ImageViewAsync img_view;
        private Button btn_take_photo;
        private Button btn_clear_photo;
        /// <summary>
        /// Stays 1 unless the intent carries another value. The send passes it on as _Proc_Option.
        /// </summary>
        private int _option = 1;
        #endregion

        #region START
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            ActionBar.Hide();
            // The sub-menu passes the option as an int: 1 is check-in, 2 is check-out.
            _option = Intent.GetIntExtra("option", 1);
            SetContentView(Resource.Layout.LT_Attendance_Send);

            FindViews();
            HandleEvents();
        }
        #endregion

        #region FindViews

        private void FindViews()
        {
            _me = new DataBase().LT_User_Own_Info_Select();

            // A photo rule of "0" hides the photo section, so no photo can be taken.
            if (_me._attendance_image == "0")
            {
                FindViewById<LinearLayout>(Resource.Id.layout_photo).Visibility = ViewStates.Gone;
            }
            // The title is set to Check In first and changed only for option 2, so any other
            // option value shows Check In.
            FindViewById<TextView>(Resource.Id.txt_title).Text = "Check In";
            if (_option == 2)
            {
                FindViewById<TextView>(Resource.Id.txt_title).Text = "Check Out";
            }
            new MyCommon_BLL().Set_Login_User_Image(FindViewById<ImageView>(Resource.Id.profile_image));

            tv_date = FindViewById<TextView>(Resource.Id.tv_date);
            btn_send = FindViewById<Button>(Resource.Id.btn_save);
            img_view = FindViewById<FFImageLoading.Views.ImageViewAsync>(Resource.Id.img_attendance);
            btn_take_photo = FindViewById<Button>(Resource.Id.btn_take_photo);
            btn_clear_photo = FindViewById<Button>(Resource.Id.btn_clear_photo);

            // The date shown is the stored login date, not the device date.
            tv_date.Text = _me._login_date;

            FindViewById<RelativeLayout>(Resource.Id.my_top_lyt).RequestFocus();
            try
            {
                DataBase db = new DataBase();
                Theme_BO _cbo = db.Theme_BO_Select();

                // The theme colour applies only when a theme row with an app name exists. A colour
                // string that fails to parse is caught below and leaves the default background.
                if (_cbo != null && _cbo._app_name != "")
                {
                    FindViewById<LinearLayout>(Resource.Id.layout_bottom).SetBackgroundColor(Color.ParseColor(_cbo._bottom_color));
                }
            }
            catch (Exception e) { }
        }
        #endregion

        #region HandleEvents

        private void HandleEvents()
        {
            btn_send.Click += Btn_send_Click;
            btn_take_photo.Click += btn_Take_Photo_Click;
            btn_clear_photo.Click += Btn_Clear_Photo_Click;
        }
        #endregion

        #region btn_Take_Photo_Click

        private void btn_Take_Photo_Click(object sender, EventArgs e)
        {
            try
            {
                // The permission request does not wait for an answer, so TakePhoto runs right
                // after it, whether or not permission has been granted yet.
                if (AndroidX.Core.Content.ContextCompat.CheckSelfPermission(Android.App.Application.Context, Android.Manifest.Permission.Camera) != Android.Content.PM.Permission.Granted)
                {
                    AndroidX.Core.App.ActivityCompat.RequestPermissions(this, new String[] { Android.Manifest.Permission.Camera }, 1);
                }
            }
            catch (Exception ex) { }

            TakePhoto();
        }
        #endregion

        #region Btn_Clear_Photo_Click

        private void Btn_Clear_Photo_Click(object sender, EventArgs e)
        {
            img_view.Visibility = ViewStates.Gone;
            is_photo_found = false;
        }
        #endregion

        #region Capture photo

        private async void TakePhoto()
        {
            try
            {
                await CrossMedia.Current.Initialize();

                StoreCameraMediaOptions cameraMediaOptions = new StoreCameraMediaOptions
                {
                    PhotoSize = PhotoSize.Full,
                    CompressionQuality = 100,
                };
                cameraMediaOptions.Name = "my_attendance.jpg";
                cameraMediaOptions.Directory = "sample";

                MediaFile m_path = await CrossMedia.Current.TakePhotoAsync(cameraMediaOptions);
                // Null means the camera was closed without a picture, so the view and the flag
                // stay as they were.
                if (m_path == null)
                    return;
                // The full-size file is decoded here; it is shrunk only when sent.
                byte[] imageBytes = System.IO.File.ReadAllBytes(m_path.Path);
                Bitmap bitRec = BitmapFactory.DecodeByteArray(imageBytes, 0, imageBytes.Length);

                img_view.Visibility = ViewStates.Visible;
                img_view.SetImageBitmap(bitRec);
                is_photo_found = true;
            }
            catch (Exception e)
            {
            }
        }
        #endregion

        #region Btn_send_Click

        private void Btn_send_Click(object sender, EventArgs e)
        {
            try
            {
                GoogleMap_Utility _gmap_utility = new GoogleMap_Utility();
                // The location service is checked before the photo, so missing GPS is reported
                // even when the photo is also missing.
                if (!_gmap_utility.Is_Location_Service_ON(this))
                {
                    new MyMessageForm().Information_Message(this, "No Location Found. Please ON your GPS with high accuracy and try again.");
                    return;
                }
                if (!new MyCommon_BLL().isInternetAviable(this))
                {
                    new MyMessageForm().Information_Message(this, "Please check your internet connection to send data to server.");
                    return;
                }

                byte[] img_byte = null;
                if (is_photo_found)
                {
                    Bitmap picBitmap = (img_view.Drawable as BitmapDrawable).Bitmap;
                    // The bitmap is shrunk with the sizes 300 and 400 before it goes into the
                    // request.
                    img_byte = new MyCommon_BLL().ResizeImageAndroid(picBitmap, 300, 400);
                }
                // The photo rule "1" makes a picture mandatory.
                if ((img_byte == null || img_byte.Length == 0) && _me._attendance_image == "1")
                {
                    new MyMessageForm().Information_Message(this, "No picture found. Please add picture to send attendance.");
                    return;
                }

                // The dialog is dismissed at the end of the worker thread, after success, failure
                // or an exception.
                ProgressDialog prodialog = new MyCommon_BLL().Get_ProgressDialog(this, "Sending Please wait...");
                prodialog.Show();

                // The async lambda runs on a new thread, and any UI change inside it goes through
                // RunOnUiThread.
                new System.Threading.Thread(new System.Threading.ThreadStart(async () =>
                {
                    try
                    {
                        LT_Location_BO _loc_bo = await new GoogleMap_Utility().Get_Current_Location();

                        // A null or "0" longitude counts as no fix, and nothing is sent.
                        if (_loc_bo != null && _loc_bo._longitude != null && _loc_bo._longitude != "0")
                        {
                            _loc_bo._user_id = _me._uid;
                            _loc_bo._Proc_Option = _option; // 1 In, 2 Out
                            _loc_bo._data_mode = "1";
                            _loc_bo._img_byte = img_byte;

                            Result_BO rbo = await new LT_WebService_Access().Set_LT_User_Attendance_Ins_Upd_Del(_loc_bo);
                            RunOnUiThread(() =>
                            {
                                if (rbo._Result)
                                {
                                    new MyMessageForm().Succesfull_Message(this, rbo._Message);
                                    // After a successful send the photo is hidden and the flag
                                    // cleared, so the next send needs a new photo when the rule
                                    // asks for one.
                                    img_view.Visibility = ViewStates.Gone;
                                    is_photo_found = false;
                                }
                                else
                                {
                                    new MyMessageForm().Information_Message(this, rbo._Message);
                                }
                            });
                        }
                        else
                        {
                            RunOnUiThread(() =>
                            {
                                new MyMessageForm().Information_Message(this, "No GPS Location found. Please try again.");
                            });
                        }
                    }
                    catch (Exception ex) { }
                    prodialog.Dismiss();
                })).Start();
            }
            catch (Exception ex)
            {
            }
        }
        #endregion
    }
}
