/*
 * Screen for sending one vehicle meter reading, either the start or the end reading depending on
 * the "option" extra, with a photo that is optional or required. OnCreate reads that extra;
 * FindViews then loads the user record from the local database, HandleEvents wires the buttons,
 * and Initial_View fills the date or, for option 10, shows a stored record read-only. Edit opens
 * LT_Vehicle_Search_Activity, and OnActivityResult loads the chosen record into the form. Send and
 * Delete ask for confirmation, then Set_LT_Vehicle_Ins_Upd_Del validates the form and posts it on
 * a background thread. The Initialize_ and Invisible_ helpers set which buttons show.
 */
using System;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using BO;
using Newtonsoft.Json;
using Plugin.Geolocator;
using Plugin.Media;
using Plugin.Media.Abstractions;

namespace ERP
{
    /// <summary>
    /// ConfigurationChanges lists screen size and orientation, so rotating the device keeps this
    /// instance, with the typed reading and photo, instead of recreating it. The date picker calls
    /// OnDateSet here through IOnDateSetListener.
    /// </summary>
    [Activity(Label = "", ConfigurationChanges = Android.Content.PM.ConfigChanges.ScreenSize | Android.Content.PM.ConfigChanges.Orientation)]
    public class LT_Vehicle_Entry_Activity : Activity, DatePickerDialog.IOnDateSetListener
    {
        /// <summary>
        /// FindViews replaces this with the user row read from the local database. Its
        /// _meter_image, _login_date, _uid and _cc drive the photo rule, the default date and the
        /// data sent.
        /// </summary>
        LT_User_Access_BO _me = new LT_User_Access_BO();

        #region Global Variable 

        private EditText et_meter_number;
        private TextView tv_date;
        private TextView tv_ref_no;
        private Button btn_edit;
        private Button btn_send;
        private Button btn_delete;
        private Button btn_undo;
        private DatePickerFragment dialog;
        /// <summary>
        /// ShowDatePickerDialog sets this to say which field the picked date is for. This screen
        /// has only tv_date, so every value ends up there.
        /// </summary>
        private int Option;
        /// <summary>
        /// Same "option" extra as _from_option, but read in Initial_View with default 0. Value 10
        /// opens a record read-only, and the value is sent as _type.
        /// </summary>
        private int _option;
        /// <summary>
        /// True only while img_view holds a photo meant to be sent. TakePhoto sets it, and so does
        /// Populate_Vehicle_Meter_Info when the server image exists; Clear Photo and clear_form
        /// reset it.
        /// </summary>
        private bool is_photo_found;
        private FFImageLoading.Views.ImageViewAsync img_view;
        private Button btn_take_photo;
        private Button btn_clear_photo;
        /// <summary>
        /// 2 selects the end-reading title and fields, any other value the start ones. It defaults
        /// to 1 when the extra is absent.
        /// </summary>
        private int _from_option = 1;
        string _ref_no = "";
        #endregion

        #region START
        /// <summary>
        /// START
        /// </summary>
        /// <param name="bundle"></param>
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            ActionBar.Hide();
            // Must be read before FindViews, which uses it to choose the screen title.
            _from_option = Intent.GetIntExtra("option", 1);
            SetContentView(Resource.Layout.LT_Vehicle_Entry_Screen);

            // Order matters: FindViews assigns the views and _me that HandleEvents and
            // Initial_View rely on.
            FindViews();
            HandleEvents();
            Initial_View();
        }
        #endregion

        #region FindViews

        private void FindViews()
        {
            // Loaded first because the photo rule and the default dates below depend on it.
            _me = new DataBase().LT_User_Own_Info_Select();

            // With _meter_image "0" the photo controls are hidden. Set_LT_Vehicle_Ins_Upd_Del
            // demands a photo only when it is "1".
            if (_me._meter_image == "0")
            {
                FindViewById<LinearLayout>(Resource.Id.layout_photo).Visibility = ViewStates.Gone;
            }
            FindViewById<TextView>(Resource.Id.txt_meter_reading).Text = "Start Meter Reading Send";
            if (_from_option == 2)
            {
                FindViewById<TextView>(Resource.Id.txt_meter_reading).Text = "End Meter Reading Send";
            }
            new MyCommon_BLL().Set_Login_User_Image(FindViewById<ImageView>(Resource.Id.profile_image));

            tv_ref_no = FindViewById<TextView>(Resource.Id.tv_ref_no);
            tv_date = FindViewById<TextView>(Resource.Id.tv_date);
            et_meter_number = FindViewById<EditText>(Resource.Id.et_meter_number);

            btn_edit = FindViewById<Button>(Resource.Id.btn_edit);
            btn_send = FindViewById<Button>(Resource.Id.btn_save);
            btn_delete = FindViewById<Button>(Resource.Id.btn_delete);
            btn_undo = FindViewById<Button>(Resource.Id.btn_undo);

            img_view = FindViewById<FFImageLoading.Views.ImageViewAsync>(Resource.Id.img_meter);
            btn_take_photo = FindViewById<Button>(Resource.Id.btn_take_photo);
            btn_clear_photo = FindViewById<Button>(Resource.Id.btn_clear_photo);

            // Starts in the new-entry state: Edit and Send visible, form cleared to the login
            // date.
            Initialize_Button();

            FindViewById<RelativeLayout>(Resource.Id.my_top_lyt).RequestFocus();
            try
            {
                DataBase db = new DataBase();
                Theme_BO _cbo = db.Theme_BO_Select();

                // The theme colour is applied only when a theme row with a non-empty app name
                // exists. A colour string that Color.ParseColor cannot read throws and is
                // swallowed, leaving the layout's own colour.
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
            try
            {
                btn_edit.Click += Btn_edit_Click;
                btn_send.Click += Btn_send_Click;
                btn_delete.Click += Btn_Delete_Click;
                btn_undo.Click += Btn_Undo_Click;
                btn_take_photo.Click += btn_Take_Photo_Click;
                btn_clear_photo.Click += Btn_Clear_Photo_Click;

                // Passes 1 so UpdateDisplay writes the picked date back to tv_date.
                tv_date.Click += delegate { ShowDatePickerDialog(tv_date, 1); };
            }
            catch (Exception ex)
            {
            }
        }
        #endregion
        #region Initial_View

        private void Initial_View()
        {

            try
            {
                // The default date is the login date from the user record.
                tv_date.Text = _me._login_date;


                // Same extra as in OnCreate, but with default 0, so an absent extra never matches
                // 10.
                _option = Intent.GetIntExtra("option", 0);

                // Option 10 shows a record passed in as JSON with every action button hidden, so
                // nothing can be sent or deleted from this view.
                if (_option == 10)
                {
                    LT_Vehicle_BO bo = JsonConvert.DeserializeObject<LT_Vehicle_BO>(Intent.GetStringExtra("LT_Vehicle_BO"));

                    btn_edit.Visibility = ViewStates.Gone;
                    btn_send.Visibility = ViewStates.Gone;
                    btn_delete.Visibility = ViewStates.Gone;
                    btn_undo.Visibility = ViewStates.Gone;

                    Populate_Vehicle_Meter_Info(bo);
                }


            }catch(Exception e) { }
        }
        #endregion
        #region ShowDatePickerDialog

        private void ShowDatePickerDialog(TextView tv_control, int local_option)
        {
            // An empty field opens the picker on today. Otherwise the text is parsed with
            // Convert.ToDateTime, which throws on text it cannot read.
            if (tv_control.Text == "")
            {
                dialog = new DatePickerFragment(this, System.DateTime.Now, this);
            }
            else
            {
                dialog = new DatePickerFragment(this, Convert.ToDateTime(tv_control.Text), this);
            }
            Option = local_option;

            dialog.Show(this.FragmentManager, null);

        }
        #endregion
        #region DISPLAY DATE.
        /// <summary>
        /// DISPLAY DATE.
        /// </summary>
        /// <param name="view"></param>
        /// <param name="year"></param>
        /// <param name="monthOfYear"></param>
        /// <param name="dayOfMonth"></param>
        public void OnDateSet(DatePicker view, int year, int monthOfYear, int dayOfMonth)
        {
            // The picker's month is zero-based: month 0 with day 5 becomes the 5th of January.
            DateTime selectedDate = new DateTime(year, monthOfYear + 1, dayOfMonth);

            UpdateDisplay(selectedDate);
        }
        #endregion
        #region UpdateDisplay
        /// <summary>
        /// UpdateDisplay
        /// </summary>
        /// <param name="selectedDate"></param>
        private void UpdateDisplay(System.DateTime selectedDate)
        {
            // Both branches write tv_date in yyyy-MM-dd form, the text the send path passes on as
            // shown.
            if (Option == 1)
            {
                tv_date.Text = selectedDate.ToString("yyyy-MM-dd");
            }
            else
            {
                tv_date.Text = selectedDate.ToString("yyyy-MM-dd");
            }
        }
        #endregion

        #region Btn_send_Click

        private void Btn_send_Click(object sender, EventArgs e)
        {
            try
            {
                // Builds a yes/no dialog from a custom layout. The click handlers are attached
                // after Show and close the dialog with Hide.
                Android.App.AlertDialog.Builder builder = new Android.App.AlertDialog.Builder(this);
                View view = LayoutInflater.Inflate(Resource.Layout.Custom_Dialog_Message_Yes_No_Landscape, null);
                Button btn_yes = view.FindViewById<Button>(Resource.Id.btn_dialog_ok);
                Button btn_no = view.FindViewById<Button>(Resource.Id.btn_dialog_no);
                TextView tv_title = view.FindViewById<TextView>(Resource.Id.txt_dia_title);
                TextView tv_message = view.FindViewById<TextView>(Resource.Id.txt_dia_message);
                tv_title.Text = "Send Info";
                tv_message.Text = "Do you want to send meter reading ?";

                builder.SetView(view);
                Android.App.AlertDialog ad = builder.Create();
                ad.Show();

                btn_yes.Click += delegate
                {                    
                    // Disabling Yes first stops a second tap from sending the same reading twice.
                    btn_yes.Enabled = false;
                    ad.Hide();

                    // A reference number on screen means a record loaded through Edit, so op 2 is
                    // sent for it. An empty reference sends op 1 for a new reading.
                    int option = 1;
                    if (tv_ref_no.Text.Trim() != "")
                    {
                        option = 2;
                    }
                    Set_LT_Vehicle_Ins_Upd_Del(option);
                };
                btn_no.Click += (s, arg) =>
                {
                    ad.Hide();
                };

            }
            catch (Exception ex)
            {

            }

        }
        #endregion
        #region Btn_Delete_Click

        private void Btn_Delete_Click(object sender, EventArgs e)
        {
            try
            {
               
                Android.App.AlertDialog.Builder builder = new Android.App.AlertDialog.Builder(this);
                View view = LayoutInflater.Inflate(Resource.Layout.Custom_Dialog_Message_Yes_No_Landscape, null);
                Button btn_yes = view.FindViewById<Button>(Resource.Id.btn_dialog_ok);
                Button btn_no = view.FindViewById<Button>(Resource.Id.btn_dialog_no);
                TextView tv_title = view.FindViewById<TextView>(Resource.Id.txt_dia_title);
                TextView tv_message = view.FindViewById<TextView>(Resource.Id.txt_dia_message);
                tv_title.Text = "Delete Info";
                tv_message.Text = "Do you want to delete vehicle meter reading ?";

                builder.SetView(view);
                Android.App.AlertDialog ad = builder.Create();
                ad.Show();

                btn_yes.Click += delegate
                {
                    btn_yes.Enabled = false;
                    ad.Hide();
                    // Op 3 is the delete request. It still passes the same date, reading and photo
                    // checks as a send.
                    Set_LT_Vehicle_Ins_Upd_Del(3);
                };
                btn_no.Click += (s, arg) =>
                {
                    ad.Hide();
                };
            }
            catch (Exception ex)
            {
            }
        }
        #endregion

        #region Btn_edit_Click

        private void Btn_edit_Click(object sender, EventArgs e)
        {
            try
            {
                // Only the user id is filled, and the search screen reads it from the LT_User_BO
                // extra.
                LT_User_BO c_user = new LT_User_BO();
                c_user._id = _me._uid;

                Intent intent = new Intent(this, typeof(LT_Vehicle_Search_Activity));
                intent.PutExtra("LT_User_BO", JsonConvert.SerializeObject(c_user));
                // With option 3 the search screen queries by the logged-in user's id. Both range
                // ends are the login date, so it lists one day's readings.
                intent.PutExtra("option", 3);
                intent.PutExtra("_from_option", _from_option);
                intent.PutExtra("fr_date", _me._login_date);
                intent.PutExtra("to_date", _me._login_date);

                // Request code 3 is the one OnActivityResult checks before reading the chosen
                // record.
                StartActivityForResult(intent, 3);
            }
            catch (Exception ex)
            {
            }
        }
        #endregion

        #region Btn_Undo_Click

        private void Btn_Undo_Click(object sender, EventArgs e)
        {
            // Undo returns to the new-entry state, dropping any loaded record.
            Initialize_Button();
        }

        #endregion

        #region OnActivityResult

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            try
            {
                base.OnActivityResult(requestCode, resultCode, data);
                if (requestCode == 3)
                {
                    if (resultCode == Result.Ok)
                    {
                        // The form is cleared and the buttons reset first. Undo and Delete are
                        // then shown for the loaded record before its values are filled in.
                        Initialize_Button();
                        LT_Vehicle_BO bo = JsonConvert.DeserializeObject<LT_Vehicle_BO>(data.GetStringExtra("LT_Vehicle_BO"));

                        btn_undo.Visibility = ViewStates.Visible;
                        btn_delete.Visibility = ViewStates.Visible;

                        Populate_Vehicle_Meter_Info(bo);
                    }
                }
            }catch(Exception e) { }
        }
        #endregion

        #region btn_Take_Photo_Click

        private void btn_Take_Photo_Click(object sender, EventArgs e)
        {
            try
            {
                try
                {
                    // RequestPermissions does not block, so TakePhoto is called straight after in
                    // both cases.
                    if (AndroidX.Core.Content.ContextCompat.CheckSelfPermission(Android.App.Application.Context, Android.Manifest.Permission.Camera) != Android.Content.PM.Permission.Granted)
                    {
                        AndroidX.Core.App.ActivityCompat.RequestPermissions(this, new String[] { Android.Manifest.Permission.Camera }, 1);
                    }
                }
                catch (Exception ex) { }

                // Any exception from the camera path is swallowed, leaving the form as it was.
                TakePhoto();
            }catch(Exception er) { }
        }
        #endregion


        #region Btn_Clear_Photo_Click

        private void Btn_Clear_Photo_Click(object sender, EventArgs e)
        {
            try
            {
                // Only hides the image and clears the flag. The bitmap stays in the view, but the
                // send path checks is_photo_found, so the bitmap is not sent.
                img_view.Visibility = ViewStates.Gone;

                is_photo_found = false;
            }
            catch (Exception ex)
            {

            }
        }

        #endregion


        #region Capture photo

        /// <summary>
        /// TakePhoto
        /// </summary>
        private async void TakePhoto()
        {
            try
            {
            // The media plugin must be initialised before TakePhotoAsync is called.
            await CrossMedia.Current.Initialize();

            IMedia media1 = CrossMedia.Current;
            StoreCameraMediaOptions cameraMediaOptions = new StoreCameraMediaOptions
            {
                PhotoSize = PhotoSize.Full,
                CompressionQuality = 100,

            };

            cameraMediaOptions.Name = "my_meter.jpg";
            cameraMediaOptions.Directory = "sample";

            MediaFile m_path = await media1.TakePhotoAsync(cameraMediaOptions);
                // A null result means no photo was taken, and the form is left unchanged.
                if (m_path == null)
                    return;
                // The saved file is read back and decoded into a bitmap for display.
                // Set_LT_Vehicle_Ins_Upd_Del later takes that bitmap from the view's drawable.
                byte[] imageBytes = System.IO.File.ReadAllBytes(m_path.Path);
                Bitmap bitRec = BitmapFactory.DecodeByteArray(imageBytes, 0, imageBytes.Length);

                try
                {
                    img_view.Visibility = ViewStates.Visible;
                    // Clears the previous image before the new bitmap is set. Errors here are
                    // ignored, so the new photo is still shown.
                    img_view.SetImageDrawable(null);
                    img_view.DestroyDrawingCache();
                }
                catch (Exception ex) { }
                img_view.SetImageBitmap(bitRec);
                is_photo_found = true;
            }
            catch (Exception e)
            {

            }

        }
        #endregion

        #region Populate_Vehicle_Meter_Info
        private void Populate_Vehicle_Meter_Info(LT_Vehicle_BO _cbo)
        {
            try
            {
                // The start fields (_ref_s, _bst) are filled first and replaced by the end fields
                // (_ref_e, _bend) when _from_option is 2. The date comes from _bdt in both cases.
                tv_ref_no.Text = _cbo._ref_s;
                tv_date.Text = _cbo._bdt;
                et_meter_number.Text = _cbo._bst;
                // The image URL is built from the same reference that is shown, so an end reading
                // shows the end photo.
                String image_url = new MyCommon_BLL().Get_Vehicle_Image_URL(_cbo._ref_s);
                if (_from_option == 2)
                {
                    tv_ref_no.Text = _cbo._ref_e;
                    et_meter_number.Text = _cbo._bend;
                    image_url = new MyCommon_BLL().Get_Vehicle_Image_URL(_cbo._ref_e);
                }

                // The photo stays hidden and unflagged unless an image exists at that URL. If it
                // does, the view loads it asynchronously and is_photo_found is set, so a re-send
                // includes it.
                img_view.Visibility = ViewStates.Gone;
                is_photo_found = false;

                if (new MyCommon_BLL().Is_URL_Exists(image_url))
                {
                    is_photo_found = true;
                    img_view.Visibility = ViewStates.Visible;
                    new ImageHelper().Set_Image_FromUrl_Async(image_url, img_view);
                }

            }catch(Exception e) { }
        }
        #endregion

        #region clear_form

        /// <summary>
        /// Resets the form to a blank entry: login date, empty reference and reading, no photo.
        /// </summary>
        private void clear_form()
        {
            try
            {
                tv_date.Text = _me._login_date;
                tv_ref_no.Text = "";
                et_meter_number.Text = "";
                is_photo_found = false;
                img_view.Visibility = ViewStates.Gone;
            }
            catch (Exception ex) { }
        }

        #endregion

        #region Set_LT_Vehicle_Ins_Upd_Del
        /// <summary>
        /// Set_LT_Vehicle_Ins_Upd_Del
        /// </summary>
        /// <param name="Option"></param>  
        private async void Set_LT_Vehicle_Ins_Upd_Del(int Option)
        {
            try
            {
                // Checks run in order and stop at the first failure: date, then a reading above
                // zero, then the photo rule.
                if (tv_date.Text == "")
                {
                    new MyMessageForm().Information_Message(this, "Please enter valid date.");
                    return;
                }
                // Any reading text that converts to zero or less is rejected.
                if (new MyCommon_BLL().Convert_Decimal_Value(et_meter_number.Text) <= 0)
                {
                    new MyMessageForm().Information_Message(this, "Please enter meter number.");
                    return;
                }

                LT_Vehicle_BO bo = new LT_Vehicle_BO();

                // An empty reference goes with op 1. A loaded reference identifies the record for
                // ops 2 and 3.
                bo._ref = tv_ref_no.Text.Trim();
                // The date text is passed as the format string, so the value sent is the trimmed
                // text as shown: the login date or a yyyy-MM-dd date from UpdateDisplay.
                bo._bdt = string.Format(tv_date.Text.Trim(), "yyyy-MM-dd");
                bo._bst = et_meter_number.Text.Trim();

                bo._uid = _me._uid;
                bo._cc = _me._cc.ToString();

                bo._op = Option.ToString();
                // _type carries the "option" extra as read in Initial_View.
                bo._type = _option.ToString();

                // For a flagged photo, the bitmap is taken from the image view and passed to
                // ResizeImageAndroid with 300 and 450. The bytes it returns are what goes into
                // _img_byte.
                if (is_photo_found)
                {
                    Bitmap picBitmap = (img_view.Drawable as BitmapDrawable).Bitmap;
                    System.IO.MemoryStream stream = new System.IO.MemoryStream();
                    picBitmap.Compress(Bitmap.CompressFormat.Jpeg, 100, stream);
                    byte[] imageBytes = stream.ToArray();

                   
                    byte[] final_imgbytes = new MyCommon_BLL().ResizeImageAndroid(picBitmap, 300, 450);

                    bo._img_byte = final_imgbytes;


                    // When _meter_image is "1", an empty resized image stops the send with a
                    // message.
                    if ((bo._img_byte.Length == 0 || bo._img_byte == null) && _me._meter_image == "1")
                    {
                        new MyMessageForm().Information_Message(this, "No picture found. Please add picture to send meter reading.");
                        return;
                    }
                }
                else
                {
                     // Without a flagged photo, the send goes ahead unless _meter_image is "1".
                     if (_me._meter_image == "1")
                    {
                        new MyMessageForm().Information_Message(this, "No picture found. Please add picture to send meter reading.");
                        return;
                    }
                }

                Result_BO rbo = new Result_BO();
                ProgressDialog prodialog;

                prodialog = new MyCommon_BLL().Get_ProgressDialog(this, "Sending Please wait...");
                try
                {
                    prodialog.Show();
                    // The web call runs on a new thread, and messages go back through
                    // RunOnUiThread. The progress dialog is dismissed after success, failure or an
                    // exception.
                    new System.Threading.Thread(new System.Threading.ThreadStart(async () =>
                    {
                        try
                        {
                            rbo = await new LT_WebService_Access().Set_LT_Vehicle_Ins_Upd_Del(bo);
                            if (rbo._Result)
                            {
                                RunOnUiThread(() =>
                                {
                                    // On success the form is reset to the new-entry state, ready
                                    // for the next reading.
                                    new MyMessageForm().Succesfull_Message(this, rbo._Message);
                                    Initialize_Button();
                                });
                            }
                            else
                            {
                                RunOnUiThread(() =>
                                {
                                    new MyMessageForm().Information_Message(this, rbo._Message);
                                });
                            }
                        }
                        catch (Exception e) { RunOnUiThread(() => new MyMessageForm().Information_Message(this, "Not sent to server. Please try again.")); }
                        prodialog.Dismiss();
                    })).Start();
                }
                catch
                {
                    return;
                }
            }catch(Exception e) { }
        }

        #endregion
        #region Invisible_All_Button

        /// <summary>
        /// Hides all four action buttons and clears the form. The Initialize_ helpers start from
        /// this before showing their own buttons.
        /// </summary>
        private void Invisible_All_Button()
        {           
            btn_undo.Visibility = ViewStates.Gone;
            btn_delete.Visibility = ViewStates.Gone;
            btn_send.Visibility = ViewStates.Gone;
            btn_edit.Visibility = ViewStates.Gone;

            clear_form();
        }
        #endregion
        #region Initialize_Button

        /// <summary>
        /// New-entry state: only Edit and Send are shown.
        /// </summary>
        private void Initialize_Button()
        {
            Invisible_All_Button();
            btn_edit.Visibility = ViewStates.Visible;
            btn_send.Visibility = ViewStates.Visible;

            clear_form();
        }
        #endregion
        #region Initialize_For_Button_New

        private void Initialize_For_Button_New()
        {
            Invisible_All_Button();
            // Shows only Undo and Send, on a cleared form.
            btn_undo.Visibility = ViewStates.Visible;

            btn_send.Visibility = ViewStates.Visible;

            clear_form();
        }
        #endregion

        #region Initialize_For_Edit

        private void Initialize_For_Edit()
        {
            // Shows all four buttons. The form is still cleared by Invisible_All_Button.
            Invisible_All_Button();
            btn_undo.Visibility = ViewStates.Visible;
            btn_edit.Visibility = ViewStates.Visible;
            btn_delete.Visibility = ViewStates.Visible;
            btn_send.Visibility = ViewStates.Visible;
        }
        #endregion
    }
}
