/*
 * Login screen that opens the app: it fills in the username and password from the first user
 * record stored on the device, signs the user in against a web service, and after a successful
 * login replaces the local master, product, user and theme tables before it opens the ordering
 * menu. OnCreate inflates the layout, binds views and handlers through FindViews, reads the stored
 * user, applies the stored theme, and starts a background thread that creates the local tables.
 * The login flow and the location on/off toggle both reach Start_Location_Update, which
 * reschedules a repeating alarm broadcast whose interval comes from the stored user record. The
 * network handlers run on new threads and return to the screen through RunOnUiThread. The shared
 * db instance and the _user_list cache carry state between OnCreate, the location button and the
 * login flow.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using System;
using System.Drawing;
using System.Collections.Generic;
using Android.Content.Res;
using Android.Provider;
using System.Threading;
using System.Threading.Tasks;
using Android.Net;
using Android;
using Android.Text;
using System.Net;
using Xamarin.Essentials;
using FFImageLoading;

namespace ERP
{
    /// <summary>
    /// MainLauncher makes this activity the app's entry point. Because orientation and screen-size
    /// changes are declared as handled, rotating the device does not recreate the activity, so its
    /// fields and wired handlers survive a rotation.
    /// </summary>
    [Activity(Label = "Roof", MainLauncher = true,ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
   
    public class UserLoging_Activity : Activity
    {
        //---------Variable and Button
        int _duration = 60000;

        //Useful for Looping
        Android.OS.Handler handler = new Android.OS.Handler();

        Button btn_Next, btn_register, btn_pwd_change,btn_forgot_pwd,btn_purchase;

        ImageView btn_eye;

        EditText et_username, et_password;
        string user_id = "";
        string _login_date = "";
        /// <summary>
        /// Cache of the locally stored user records. OnCreate loads it and the location button
        /// reloads it. The login flow reads its first entry so it can reuse a saved user image
        /// instead of downloading it again.
        /// </summary>
        List<BO.LT_User_Access_BO> _user_list = new List<BO.LT_User_Access_BO>();
        /// <summary>
        /// Image views that act as buttons. FindViews attaches their click handlers.
        /// </summary>
        ImageView img_location_update, img_onoff, imgv_rating, imgv_com_info;

        /// <summary>
        /// A single DataBase instance shared by the UI-thread handlers and the background threads
        /// started in this activity.
        /// </summary>
        DataBase db = new DataBase();

        //Permission
        readonly string[] permissionGroup = { Android.Manifest.Permission.ReadExternalStorage, Manifest.Permission.WriteExternalStorage, Android.Manifest.Permission.LocationHardware ,Manifest.Permission.AccessCoarseLocation,Manifest.Permission.AccessFineLocation,Manifest.Permission.AccessMockLocation,Manifest.Permission.Camera
            
        };
        //------------------------------
        protected override void OnCreate(Bundle savedInstanceState)
        {
            ActionBar.Hide();
            base.OnCreate(savedInstanceState);

            // The layout must be inflated before FindViews runs. FindViewById only finds ids in
            // the current content view, and without it the fields would be null and the click
            // wiring would throw.
            SetContentView(Resource.Layout.LT_user_loging_layout);
            
            // FindViews also requests the runtime permissions, so the permission prompt appears as
            // soon as the screen opens.
            FindViews();

            try
            {
                //Login Values
               _user_list = db.LT_User_Access_BO_Select();
               // Only the first stored record is used. When one exists, the credentials are filled
               // in, the register button is hidden and the stored theme is applied. On a first run
               // the screen keeps the look defined by its layout.
               if (_user_list.Count > 0)
               {
                    // If the stored name or password is null, ToString throws. The catch below
                    // then leaves the remaining steps of this block undone, including hiding the
                    // register button and applying the theme.
                    et_username.Text = _user_list[0]._name.ToString();
                    et_password.Text = _user_list[0]._pwd.ToString();
                   user_id= et_username.Text.Trim(); 
                   btn_register.Visibility = ViewStates.Gone;

                    //Theme Color
                    Customize_Theme_Apply();
               }

            }catch(Exception ex)
            {
            }

            //Create Table       
            try
            {
                // The thread is started but not joined, so OnCreate returns while the tables may
                // still be in creation. For this reason populate_ON_OFF and the login flow each
                // call the CreateTable they need before using that table.
                Thread backgroundThread = new Thread(
                   () =>
                   {
                       db.LT_User_Access_BO_CreateTable();
                       db.WebService_BO_CreateTable();
                       db.Database_Update_BO_CreateTable();
                       db.Location_Service_BO_CreateTable();
                   }
               );

                backgroundThread.Start();
            }
            catch (Exception ex)
            {
            }
            
        }

       
        /// <summary>
        /// Works out the alarm interval and schedules a repeating broadcast to
        /// JobBroadCastReceiver, replacing any earlier schedule. It is called after a successful
        /// login and when the location toggle is switched ON.
        /// </summary>
        public void Start_Location_Update()
        {
            try
            {
                try
                {
                    // The interval is read only when the username box is not empty. Otherwise
                    // _duration keeps its current value, which is 60000 on a newly created
                    // activity.
                    if (et_username.Text != "")
                    {
                        BO.LT_User_Access_BO _user_bo = new DataBase().LT_User_Own_Info_Select();

                        // The stored value is in minutes. Example: "15" gives 15 * 60 * 1000 =
                        // 900000 ms. A converted value of 0 is treated as 1 minute, giving 60000
                        // ms.
                        int _timeInterval = new MyCommon_BLL().Convert_Integer_Value(_user_bo._int);
                        _duration = (_timeInterval == 0 ? 1 : _timeInterval) * 60 * 1000;
                    }
                }
                catch
                {
                }

                // Both Cancel and SetRepeating use the same intent with request code 0, so the
                // PendingIntent matches the one from any earlier call. Cancel therefore removes
                // the previous schedule, and repeated calls do not stack alarms.
                Intent intent = new Intent(Application.Context, typeof(JobBroadCastReceiver));
                // Android 12 and later require the PendingIntent mutability to be stated, and
                // Immutable meets that requirement.
                PendingIntent pendingIntent = PendingIntent.GetBroadcast(Application.Context, 0, intent, PendingIntentFlags.Immutable);
                AlarmManager alarmManager = (AlarmManager)Application.Context.GetSystemService(Context.AlarmService);
                alarmManager.Cancel(pendingIntent);
                // The first trigger is the current time, so the broadcast fires right away and
                // then about every _duration ms. RtcWakeup wakes the device for each trigger, and
                // since API 19 the system may batch the repeats, so the timing is inexact.
                alarmManager.SetRepeating(AlarmType.RtcWakeup, Java.Util.Calendar.Instance.TimeInMillis, _duration, pendingIntent);
                
            }
            catch (Exception ex)
            {
            }
            
        }

        private void Get_Device_ID()
        {
        }

        /// <summary>
        /// Binds the view fields and attaches the click handlers. It must run only once per
        /// activity instance, because each extra call adds another subscription and a tap would
        /// then run the handler twice.
        /// </summary>
        private void FindViews()
        {
            et_username = FindViewById<EditText>(Resource.Id.et_lt_username);
            et_password = FindViewById<EditText>(Resource.Id.et_lt_password);

            btn_Next = FindViewById<Button>(Resource.Id.btnlt_next);
            btn_register = FindViewById<Button>(Resource.Id.btn_lt_reg);
            btn_pwd_change = FindViewById<Button>(Resource.Id.btn_lt_pwd_change);
            btn_forgot_pwd = FindViewById<Button>(Resource.Id.btn_lt_pwd_forgate);
            btn_purchase = FindViewById<Button>(Resource.Id.btn_lt_purchase);
            btn_eye = FindViewById<ImageView>(Resource.Id.btn_login_eye);
            // The manual location-upload image is bound to the layout id btnfacebook.
            img_location_update = FindViewById<ImageView>(Resource.Id.btnfacebook);
            img_onoff= FindViewById<ImageView>(Resource.Id.img_onoff);
            imgv_rating= FindViewById<ImageView>(Resource.Id.imgv_rating);
            imgv_com_info = FindViewById<ImageView>(Resource.Id.imgv_company_info);
            btn_pwd_change.Click += Btn_pwd_change_Click;
            btn_forgot_pwd.Click += Bt_pwd_forgate_Click;
            btn_Next.Click += Btn_Next_Click;
            btn_register.Click += Btn_Register_Click;
            btn_eye.Click += Btn_eye_Click;
            btn_purchase.Click += Btn_Purchase_Click;
            img_location_update.Click += Img_Location_Update_Click;
            img_onoff.Click += Img_onoff_Click;
            imgv_rating.Click += Imgv_rating_Click;
            imgv_com_info.Click += Imgv_com_info_Click;

            try
            {
                // The permission request is asynchronous. FindViews returns at once, without
                // waiting for the user to grant or deny anything.
                RequestPermissions(permissionGroup, 0);

            }
            catch(Exception ex)
            {
            }
        }

        /// <summary>
        /// Opens the link stored in MyStatic_Class._Apps_Link with a view intent. If the link
        /// cannot be parsed or no app can handle it, the exception is caught and the tap has no
        /// visible effect.
        /// </summary>
        private void Imgv_rating_Click(object sender, EventArgs e)
        {
            String url = MyStatic_Class._Apps_Link;
            try
            {
                Intent i = new Intent(Intent.ActionView, Android.Net.Uri.Parse(url));
                i.AddFlags(ActivityFlags.NewTask);
                StartActivity(i);
            }
            catch(Exception ex)
            {

            }
        }

        /// <summary>
        /// The company-info image opens LT_Video_Tutorial_Activity.
        /// </summary>
        private void Imgv_com_info_Click(object sender, EventArgs e)
        {
            var intent = new Intent(this, typeof(LT_Video_Tutorial_Activity));
            this.StartActivity(intent);
        }

        private async void Set_LT_Extend_Expiry_Date_Ins_Upd_Del()
        {
            try
            {
                if (et_username.Text.Trim() == "")
                {
                    return;
                }
                if (!new MyCommon_BLL().isInternetAviable(this))
                {
                    new MyMessageForm().Information_Message(this, MyMessage_String.no_internet_conn);
                    return;
                }

                BO.DB_Access_BO _dabo = new BO.Master_BO();
                _dabo._c_code = et_username.Text.Trim();
                _dabo._op = 1;

                BO.Result_BO _result = new BO.Result_BO();

            }
            catch (Exception)
            {

            }
        }


        private void Img_onoff_Click(object sender, EventArgs e)
        {
            // Option 2 is the toggle path of populate_ON_OFF.
            populate_ON_OFF(2);
        }

        /// <summary>
        /// Keeps one stored location-service flag. Option 2 flips it and Option 1 only reports when
        /// it is OFF. When nothing is stored yet, ON is saved for either option, with no toast,
        /// image change or alarm. Option 1 with a stored ON flag does nothing at all.
        /// </summary>
        private void populate_ON_OFF(int Option)
        {
            try
            {
                List<BO.Location_Service_BO> _list = new List<BO.Location_Service_BO>();
                BO.Location_Service_BO _obj = new BO.Location_Service_BO();               

                //Local Database
                db.Location_Service_BO_CreateTable();
                // Only the first row is consulted, because the toggle below always leaves exactly
                // one row.
                _list = db.Location_Service_BO_Select();

                // Example: the first tap on an empty table stores ON and changes nothing on
                // screen. The second tap reads true, stores false, shows the OFF image and shows a
                // toast.
                if(_list.Count == 0)
                {
                    _obj.IsON = true;
                    db.Location_Service_BO_Insert(_obj);
                }
                else
                {
                    // Option 1 with the flag OFF: it warns the user, sets the OFF image and
                    // returns without writing anything.
                    if (_list[0].IsON == false && Option == 1)
                    {
                        _obj.IsON = false;
                        RunOnUiThread(() =>
                        {
                            Toast.MakeText(this, "Your location is OFF Line mode. Please turn ON it from login screen ON/OFF button", ToastLength.Long).Show();
                        });
                        this.img_onoff.SetImageResource(Resource.Drawable.off_btn);
                        return;
                    }
                    else
                    {
                        if (Option==2)   //Button click
                        {
                            if (_list[0].IsON == true)
                            {
                                _obj.IsON = false;
                                RunOnUiThread(() =>
                                {
                                    Toast.MakeText(this, "You have turned OFF your location service.", ToastLength.Long).Show();
                                });
                                this.img_onoff.SetImageResource(Resource.Drawable.off_btn);
                            }
                            else
                            {
                                img_onoff.SetImageResource(Resource.Drawable.on_btn);
                                _obj.IsON = true;
                                RunOnUiThread(() =>
                                {
                                    Toast.MakeText(this, "You have turned ON your location service.", ToastLength.Long).Show();
                                });
                            }

                            // Deleting all rows and then inserting keeps the table at exactly one
                            // row, which the [0] reads above depend on.
                            db.Location_Service_BO_Delete_All();
                            db.Location_Service_BO_Insert(_obj);
                            // Only a switch to ON reschedules the alarm. Switching to OFF only
                            // stores the flag and updates the image.
                            if (_obj.IsON) Start_Location_Update();
                        }
                    }
                }


            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Manual one-off upload. It requires a stored user, active location services and internet
        /// access. It then validates the user on the server, reads the current position and posts
        /// it as a tracking record, reporting each outcome in a message.
        /// </summary>
        private void Img_Location_Update_Click(object sender, EventArgs e)
        {
            try
            {
                // Reloaded from the database so that a login done after OnCreate is taken into
                // account.
                _user_list = db.LT_User_Access_BO_Select();

                if (_user_list.Count == 0)
                {
                    new MyMessageForm().Information_Message(this, "Please loging first.");
                    // This return sits inside the try block, so it ends the whole handler and none
                    // of the later checks run.
                    return;
                }

            }
            catch (Exception ex)
            {

            }

            try
            {
                GoogleMap_Utility _gmap_utility = new GoogleMap_Utility();
                // When location services are off, the user sees the message and is sent to the
                // location settings screen. The handler returns whether or not that screen could
                // be opened.
                if (!_gmap_utility.Is_Location_Service_ON(this))
                {
                    new MyMessageForm().Information_Message(this, "No Location Found. Please ON your GPS with high accuracy or ON GPS with Google location accuracy. Please go to setting > location >set high accuracy or ON google location accuracy .");
                    try
                    {
                        Intent intent = new Intent(Android.Provider.Settings.ActionLocationSourceSettings);
                        intent.SetFlags(ActivityFlags.NewTask);
                        StartActivity(intent);
                    }
                    catch (Exception ex)
                    {

                    }
                    return;
                }
                if (!new MyCommon_BLL().isInternetAviable(this))
                {
                    new MyMessageForm().Information_Message(this, "Please check your internet connection to send data to server.");
                    return;
                }

                BO.LT_User_Access_BO _uabo = new BO.LT_User_Access_BO();
                _uabo._op = 2;
                _uabo._uid = et_username.Text.Trim();
                _uabo._pwd = et_password.Text.Trim();
                // _os is filled with the app's package version name, read from the package info.
                _uabo._os = PackageManager.GetPackageInfo(Android.App.Application.Context.PackageName, PackageInfoFlags.MetaData).VersionName;
                _uabo._model = Android.OS.Build.Model;
                _uabo._manufacturer = Android.OS.Build.Manufacturer;
                _uabo._device_id = Android.OS.Build.Serial;
                // Uses the token cached in MyStatic_Class._firebaseToken, and asks
                // FirebaseInstanceId for it only when the cached one is null.
                _uabo._token = MyStatic_Class._firebaseToken == null ? Firebase.Iid.FirebaseInstanceId.Instance.Token : MyStatic_Class._firebaseToken;

                var prodialog = new MyCommon_BLL().Get_ProgressDialog(this, "Location Updating...");

                try
                {
                    prodialog.Show();

                    // The work runs on a new thread so the dialog stays responsive. Because the
                    // lambda is async, the thread itself ends at the first await, and the rest,
                    // including the final Dismiss, runs where the awaited task resumes.
                    Thread backgroundThread = new Thread(
                       async () =>
                       {
                           try
                           {
                               // This call is synchronous and blocks the background thread until
                               // the server answers.
                               BO.LT_User_Access_BO _user_bo = new LT_WebService_Access().Get_LT_Valid_User(_uabo);

                               // "0" or null means rejected, and any other value passes. On
                               // rejection the server's message is shown and the dialog is closed
                               // before returning.
                               if (_user_bo._isvalid_user == "0" || _user_bo._isvalid_user == null) //Wrong
                               {
                                   RunOnUiThread(() =>
                                   {
                                       new MyMessageForm().Information_Message(this, _user_bo._message);
                                   });

                                   prodialog.Dismiss();
                                   return;
                               }

                               List<BO.LT_Location_BO> _lib = new List<BO.LT_Location_BO>();
                               BO.LT_Location_BO _obj = new BO.LT_Location_BO();
                               BO.LT_Location_BO _loc_bo = await new GoogleMap_Utility().Get_Current_Location();

                               // A null location, or a longitude string of "0", is treated as no
                               // fix.
                               if (_loc_bo != null && _loc_bo._longitude != "0")
                               {
                                   _loc_bo._Proc_Option = 1; // Insert Mode
                                   _loc_bo._user_id = _user_bo._uid;

                                   _lib = new List<BO.LT_Location_BO>();
                                   _lib.Add(_loc_bo);
                                   // The single fix is wrapped in a list and converted into the
                                   // upload object. The user id and modes are then set on that
                                   // returned object, because it is the one that gets sent.
                                   _obj = new GoogleMap_Utility().Get_Location_Object_For_WebService(_lib);
                                   _obj._user_id = _user_bo._uid;
                                   _obj._Proc_Option = 1; // Insert Mode
                                   _obj._data_mode = "1"; //Struct Mode
                                   BO.Result_BO _rbo = await new LT_WebService_Access().Set_LT_Location_Tracking_Ins_Upd_Del(_obj);
                                   if (_rbo._Result)
                                   {
                                       RunOnUiThread(() =>
                                       {
                                           new MyMessageForm().Information_Message(this, "Location updated successfully.");
                                       });
                                   }
                                   else
                                   {
                                       RunOnUiThread(() =>
                                       {
                                           new MyMessageForm().Information_Message(this, "Location found but cannot send to server.");
                                       });
                                   }

                               }
                               else
                               {
                                   RunOnUiThread(() =>
                                   {
                                       new MyMessageForm().Information_Message(this, "No GPS Location found. Please try again.");
                                   });
                               }

                           }
                           catch (Exception ex)
                           {
                           }
                           // Reached after success, after any of the result messages and after a
                           // caught exception. Only the rejected-user branch closes the dialog
                           // earlier.
                           prodialog.Dismiss();


                       }
                   );

                    backgroundThread.Start();

                }
                catch (Exception ex)
                {
                            
                }

            }
            catch(Exception ex)
            {

            }

           
        }

        /// <summary>
        /// Compares against the exact visible-password flag combination. Any other input type,
        /// including the hidden type the field may start with, switches to visible first. Example:
        /// the first tap on a hidden field shows the text, and the next tap hides it again.
        /// </summary>
        private void Btn_eye_Click(object sender, EventArgs e)
        {
            if (et_password.InputType == (InputTypes.ClassText | InputTypes.TextVariationVisiblePassword))
            {
                et_password.InputType = InputTypes.ClassText | InputTypes.TextVariationPassword;
            }
            else
            {
                et_password.InputType = InputTypes.ClassText | InputTypes.TextVariationVisiblePassword;
            }
        }

        private void HandleEvents()
        {
        }

        /// <summary>
        /// A silent form of the location upload. It returns without a message when location is off,
        /// the internet is unavailable or no fix is found. It takes the user id from the stored
        /// own-info record instead of validating on the server, and it ignores the upload result.
        /// </summary>
        public async Task Send_Current_DateTime()
        {
            try
            {
                GoogleMap_Utility _gmap_utility = new GoogleMap_Utility();
                if (!_gmap_utility.Is_Location_Service_ON(this))
                {
                    return;
                }

                if (!new MyCommon_BLL().isInternetAviable(this))
                {
                    return;
                }

                List<BO.LT_Location_BO> _lib = new List<BO.LT_Location_BO>();
                BO.LT_Location_BO _obj = new BO.LT_Location_BO();
                BO.LT_Location_BO _loc_bo = await new GoogleMap_Utility().Get_Current_Location();

                if (_loc_bo != null && _loc_bo._longitude != "0")
                {
                    BO.LT_User_Access_BO _user_bo = new DataBase().LT_User_Own_Info_Select();
                    _loc_bo._Proc_Option = 1; // Insert Mode
                    _loc_bo._user_id = _user_bo._uid;

                    _lib=new List<BO.LT_Location_BO>();
                    _lib.Add(_loc_bo);
                    _obj = new GoogleMap_Utility().Get_Location_Object_For_WebService(_lib);
                    _obj._user_id = _user_bo._uid;
                    _obj._Proc_Option = 1; // Insert Mode
                    _obj._data_mode = "1"; //Struct Mode
                    await new LT_WebService_Access().Set_LT_Location_Tracking_Ins_Upd_Del(_obj);
                    
                }

            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Fetches the theme list for the given code with option "1" and keeps only the first
        /// entry. It then tries to attach the downloaded logo bytes and replaces the local theme
        /// table with that one record. An empty list throws at [0], so the stored theme stays
        /// untouched.
        /// </summary>
        public async Task Theme_Update(string _c_code)
        {
            try
            {
                BO.Theme_BO _param = new BO.Theme_BO();
                _param._c_code = _c_code;
                _param._option = "1";       //Load Company Logo
                List<BO.Theme_BO> _tbo = await new LT_WebService_Access().Get_Theme_Information(_param);   //Get theme from server

                // The record is stamped with this activity's _login_date field.
                _tbo[0]._date = _login_date;

                try
                {
                    using (WebClient webClient = new WebClient())
                    {
                        var data = await webClient.DownloadDataTaskAsync(new System.Uri(new MyCommon_BLL().Get_logo_Image_URL(_tbo[0]._c_code)));
                        // An empty or failed download leaves _img_byte as the server returned it.
                        // Any download exception is caught, and the theme is still saved.
                        if (data != null && data.Length > 0)
                        {
                            _tbo[0]._img_byte = data;
                        }
                    }

                }catch (Exception ex) 
                { 
                }

                // The table is cleared only after the fetch and the [0] access have succeeded, so
                // a failed fetch keeps the previous theme.
                db.Theme_BO_CreateTable();
                db.Theme_BO_Delete_All();
                db.Theme_BO_Insert(_tbo[0]);

            }
            catch(Exception ex)
            {
            }
        }

        /// <summary>
        /// Reads the stored theme and applies its colors to the app name, input fields, next
        /// button, header, footer and login panel, then sets the logo from the stored bytes or a
        /// placeholder. If ParseColor throws on a null or malformed color, the catch shows the
        /// placeholder logo, and the colors already applied stay on screen.
        /// </summary>
        public void Customize_Theme_Apply()
        {
            try
            {
                BO.Theme_BO themebo = db.Theme_BO_Select();

                // A null theme or an empty app name only shows the placeholder logo, and no colors
                // change. A null app name passes this check but then throws at Trim, which leads
                // to the same placeholder through the catch.
                if(themebo!=null && themebo._app_name != "")
                {
                    FindViewById<TextView>(Resource.Id.txt_app_name).Text = themebo._app_name;
                    // A name shorter than 16 characters after trimming gets text size 30, and a
                    // longer one keeps the layout's size. Example: "Field Sales" has 11
                    // characters, so it is shown at size 30.
                    if (themebo._app_name.Trim().Length < 16)
                    {
                        FindViewById<TextView>(Resource.Id.txt_app_name).TextSize = 30;
                    }
                    FindViewById<TextView>(Resource.Id.txt_app_name).SetTextColor(Android.Graphics.Color.ParseColor(themebo._bottom_color));

                    FindViewById<EditText>(Resource.Id.et_lt_username).SetTextColor(Android.Graphics.Color.ParseColor(themebo._bottom_color));
                    FindViewById<EditText>(Resource.Id.et_lt_password).SetTextColor(Android.Graphics.Color.ParseColor(themebo._bottom_color));

                    // The next button is looked up as a TextView, which works because Button
                    // derives from TextView.
                    FindViewById<TextView>(Resource.Id.btnlt_next).SetBackgroundColor(Android.Graphics.Color.ParseColor("#ffffff"));
                    FindViewById<TextView>(Resource.Id.btnlt_next).SetTextColor(Android.Graphics.Color.ParseColor(themebo._bottom_color));

                    FindViewById<LinearLayout>(Resource.Id.linearLayout2).SetBackgroundColor(Android.Graphics.Color.ParseColor(themebo._top_color));
                    FindViewById<LinearLayout>(Resource.Id.login_footer).SetBackgroundColor(Android.Graphics.Color.ParseColor(themebo._bottom_color));
                    FindViewById<LinearLayout>(Resource.Id.btn_login2).SetBackgroundColor(Android.Graphics.Color.ParseColor(themebo._bottom_color));
                    
                    if (themebo._img_byte == null || themebo._img_byte.Length==0)
                    {
                        FindViewById<FFImageLoading.Views.ImageViewAsync>(Resource.Id.img_login_logo).SetBackgroundResource(Resource.Drawable.No_logopng);
                    }
                    else
                    {
                        // DecodeByteArray returns null for bytes it cannot decode, which leaves
                        // the logo view without a bitmap.
                        FindViewById<ImageView>(Resource.Id.img_login_logo).SetImageBitmap(BitmapFactory.DecodeByteArray(themebo._img_byte, 0, themebo._img_byte.Length));
                    }
                }
                else
                {
                    FindViewById<FFImageLoading.Views.ImageViewAsync>(Resource.Id.img_login_logo).SetBackgroundResource(Resource.Drawable.No_logopng);
                }

            }
            catch(Exception ex)
            {
                try
                {
                    FindViewById<FFImageLoading.Views.ImageViewAsync>(Resource.Id.img_login_logo).SetBackgroundResource(Resource.Drawable.No_logopng);
                }
                catch(Exception e)
                {

                }
            }
        }

        /// <summary>
        /// Opens company setup in every case except when the internet check fails. When location is
        /// off, the user is shown the message and the settings screen, and then the handler still
        /// goes on to the setup screen. An exception in the checks also falls through to it.
        /// </summary>
        private void Btn_Register_Click(object sender, EventArgs e)
        {
            try
            {
                if (!new MyCommon_BLL().isInternetAviable(this))
                {
                    new MyMessageForm().Information_Message(this, "Please check your internet connection.");
                    return;
                }
                GoogleMap_Utility _gmap_utility = new GoogleMap_Utility();
                if (!_gmap_utility.Is_Location_Service_ON(this))
                {
                    new MyMessageForm().Information_Message(this, "No Location Found. Please ON your GPS with high accuracy or ON GPS with Google location accuracy. Please go to setting > location >set high accuracy or ON google location accuracy .");
                    try
                    {
                        Intent settingsIntent = new Intent(Android.Provider.Settings.ActionLocationSourceSettings);
                        settingsIntent.SetFlags(ActivityFlags.NewTask);
                        StartActivity(settingsIntent);
                    }
                    catch (Exception ex)
                    {

                    }
                }

            }catch(Exception ex)
            {

            }
            
          var intent = new Intent(this, typeof(LT_Company_Setup_Activity));
          this.StartActivity(intent);
        }
        /// <summary>
        /// Login flow on a background thread. It checks the inputs and the connection, then
        /// validates with the server. Next it replaces the master and product tables, updates the
        /// product caches in MyStatic_Class and stores the enriched user as the only local user.
        /// Finally it reschedules the location alarm, resets the theme colors and opens the
        /// ordering menu.
        /// </summary>
        private void Btn_Next_Click(object sender, EventArgs e)
        {
            var prodialog = new MyCommon_BLL().Get_ProgressDialog(this, "Login....Please wait");

            try
            {
                prodialog.Show();

                Thread backgroundThread = new Thread(
                   async () => {
                       try
                       {
                           try
                           {
                               // Both inputs are trimmed before the check, so whitespace alone
                               // counts as empty. Each failure closes the dialog and returns
                               // before anything is sent.
                               if (et_username.Text.Trim() == "")
                               {
                                   RunOnUiThread(() =>
                                   {
                                       new MyMessageForm().Information_Message(this, "Please enter username.");
                                   });

                                   prodialog.Dismiss();
                                   return;
                               }

                               if (et_password.Text.Trim() == "")
                               {
                                   RunOnUiThread(() =>
                                   {
                                       new MyMessageForm().Information_Message(this, "Please enter password.");
                                   });

                                   prodialog.Dismiss();
                                   return;
                               }

                               BO.Common_BO _op_bo = new BO.Common_BO();
                               _op_bo._op = 2;
                               _op_bo._User_Id = et_username.Text.Trim();
                               _op_bo._Password = et_password.Text.Trim();
                               _op_bo._User_Name = MyStatic_Class._Device_Mobile_Number;
                           }
                           catch (Exception ex)
                           {
                           
                           }

                           BO.LT_User_Access_BO _uabo = new BO.LT_User_Access_BO();
                           try
                           {
                               _uabo._uid = et_username.Text.Trim();
                               _uabo._pwd = et_password.Text.Trim();
                               _uabo._op = 2;
                               _uabo._name = "";
                               // Unlike the location button's request, this one sends a fixed _os
                               // value and leaves the model, manufacturer and device id empty.
                               _uabo._os = "12";
                               _uabo._model = "";
                               _uabo._manufacturer = "";
                               _uabo._device_id = "";
                               _uabo._token = MyStatic_Class._firebaseToken == null ? Firebase.Iid.FirebaseInstanceId.Instance.Token : MyStatic_Class._firebaseToken;
                           }
                           catch (Exception ex)
                           {

                           }

                           try
                           {
                               if (!new MyCommon_BLL().isInternetAviable(this))
                               {
                                   RunOnUiThread(() =>
                                   {
                                       new MyMessageForm().Information_Message(this, "No internet found. Please check your internet.");
                                   });
                                   prodialog.Dismiss();
                                   return;
                               }

                           }
                           catch (Exception ex)
                           {
                           }

                           BO.LT_User_Access_BO _user_bo = new BO.LT_User_Access_BO();
                           try
                           {
                               _user_bo = new LT_WebService_Access().Get_LT_Valid_User_Login(_uabo);

                               // Same rejection rule as the location upload. The server message is
                               // shown, or a fixed fallback text when that message is null.
                               if (_user_bo._isvalid_user == "0" || _user_bo._isvalid_user == null) //Wrong
                               {
                                   RunOnUiThread(() =>
                                   {
                                       new MyMessageForm().Information_Message(this, _user_bo._message == null ? "Login Failed !!! Please check your internet balance." : _user_bo._message);
                                   });

                                   prodialog.Dismiss();
                                   return;

                               }

                               // Master Data Update
                               try
                               {
                                   // The master and product tables are each replaced completely:
                                   // create, delete all, then insert. Errors here are caught
                                   // inside, so login continues even if this local refresh fails.
                                   List<BO.Master_BO> _lmbo = _user_bo._list_master;

                                   db.Main_Master_BO_CreateTable();
                                   db.Main_Master_BO_Delete_All();
                                   db.Main_Master_BO_Insert(_lmbo);

                                   //Product Data Update
                                   db.Product_BO_CreateTable();
                                   db.Product_BO_Delete_All();
                                   db.Product_BO_Insert(_user_bo._list_product);

                                   // Keeps the full product list, together with the active subset
                                   // chosen by Get_Active_Product, in MyStatic_Class for use by
                                   // other screens.
                                   MyStatic_Class._list_product_pbo = _user_bo._list_product;
                                   MyStatic_Class._list_product_active_pbo = new MyCommon_BLL().Get_Active_Product(_user_bo._list_product);

                               }
                               catch (Exception ex)
                               {
                               }
                           }
                           catch (Exception ex)
                           {
                               // An exception from the service call, or from reading its result,
                               // ends the login with a failure message and never reaches the
                               // navigation.
                               RunOnUiThread(() =>
                               {
                                   new MyMessageForm().Information_Message(this, "Login Failed !!! Please check your internet balance.");
                               });

                               prodialog.Dismiss();
                               return;
                           }

                           try
                           {
                               try
                               {

                                   // The returned _uid is copied into _admin_uid and _uid_Backend,
                                   // and _cc into _cc_Backend. The login date is normalized
                                   // through Get_Valid_DateString before storing.
                                   _user_bo._isvalid_user = "1";
                                   _user_bo._admin_uid = _user_bo._uid; //here _user_bo._uid is admin user id. It actually comes for server
                                   _user_bo._uid_Backend = _user_bo._uid;
                                   _user_bo._cc_Backend = _user_bo._cc;
                                   _user_bo._cc = _user_bo._cc;
                                   _user_bo._login_date = new MyCommon_BLL().Get_Valid_DateString(_user_bo._login_date);

                                   // The image saved with the earlier local user is reused. Only
                                   // when none exists is it downloaded, and a failed download is
                                   // caught and leaves the image null.
                                   if (_user_list.Count > 0)
                                   {
                                       _user_bo._user_image = _user_list[0]._user_image;
                                   }

                                   if (_user_bo._user_image == null)
                                   {
                                       using (WebClient webClient = new WebClient())
                                       {
                                           var data = await webClient.DownloadDataTaskAsync(new System.Uri(new MyCommon_BLL().Get_User_Image_URL(_user_bo)));
                                           _user_bo._user_image = data;
                                       }
                                   }

                               }catch(Exception ex) { }

                               //Update local database
                               db.LT_User_Access_BO_CreateTable();
                               // Both branches end with exactly one stored user. The count only
                               // decides whether the old rows are deleted first.
                               if (db.LT_User_Access_BO_Select().Count == 0)
                               {
                                   db.LT_User_Access_BO_Insert(_user_bo);
                               }
                               else
                               {
                                   db.LT_User_Access_BO_Delete_All();
                                   db.LT_User_Access_BO_Insert(_user_bo);
                               }
                               // This runs after the user row is stored, because
                               // Start_Location_Update reads the interval from the stored own-info
                               // record.
                               Start_Location_Update();

                               try
                               {
                                   // Every successful login replaces any stored theme with one
                                   // record holding only these fixed colors, and its other fields
                                   // keep the record's defaults.
                                   BO.Theme_BO _tbo = new BO.Theme_BO();
                                   db.Theme_BO_CreateTable();
                                   _tbo._bottom_color = "#008000";
                                   _tbo._top_color = "#008000";
                                   _tbo._menu_color = "#DFD788";
                                   db.Theme_BO_Delete_All();
                                   db.Theme_BO_Insert(_tbo);
                               }
                               catch(Exception ex)
                               {

                               }
                           }
                           catch (Exception ex)
                           {
                               // Storage errors are shown with an "Error3" prefix, but the flow
                               // still closes the dialog and opens the menu.
                               RunOnUiThread(() =>
                               {
                                   new MyMessageForm().Information_Message(this, "Error3: " + ex.Message);
                               });
                           }

                           // Reached after success or an Error3 message. The early returns above
                           // skip both the dismissal here and the navigation.
                           prodialog.Dismiss();

                           // Failures at this point or earlier in the outer block are caught below
                           // and shown with an "Error4" prefix.
                           var intent = new Intent(this, typeof(OR_MainMenu_Ordering_Activity));
                           this.StartActivity(intent);
                       }
                       catch (Exception ex)
                       {
                           RunOnUiThread(() =>
                           {
                               new MyMessageForm().Information_Message(this, "Error4:" + ex.Message);
                           });
                       }
                   
               });

                backgroundThread.Start();


            }
            catch (Exception ex)
            {
                
            }

        }

        private void Btn_pwd_change_Click(object sender, EventArgs e)
        {
            // Password change opens its own screen without any local check first.
            var intent = new Intent(this, typeof(User_PasswordChange_Activity));
            this.StartActivity(intent);
        }
        private void Bt_pwd_forgate_Click(object sender, EventArgs e)
        {
            // Forgot-password only shows a message and makes no network call.
            new MyMessageForm().Information_Message(this, "Please contact with your company administrator.");
        }

        private void Btn_Purchase_Click(object sender, EventArgs e)
        {
        }

    }
}
