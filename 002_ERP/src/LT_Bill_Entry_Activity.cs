/*
 * Provides a screen where the logged-in user records a bill (date, bill type, amount, description
 * and an optional photo), sends it as a new entry, an update or a deletion, and can reopen an
 * earlier bill picked in LT_Bill_Search_Activity. OnCreate wires views, events and starting state
 * in that order, and Initial_View then loads the bill types; when launched with option 10 it shows
 * a passed-in bill read-only. The photo comes from the camera plugin or the gallery and is tracked
 * by is_photo_found. Set_LT_Bill_Ins_Upd_Del validates the form, builds an LT_Bill_BO with an
 * operation code and posts it on a background thread. Button visibility and form reset change
 * together through Initialize_Button and its helpers.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Provider;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Plugin.Media;
using Newtonsoft.Json;
using System.Collections.Generic;
using FFImageLoading.Views;
using System.IO;
using Plugin.Media.Abstractions;
using Android;
using AndroidX.Core.App;
using AndroidX.Core.Content;
using Android.Graphics;

namespace ERP
{
    /// <summary>
    /// Orientation and screen-size changes are handled without recreating the activity, so the form
    /// contents and any picked photo survive a rotation.
    /// </summary>
    [Activity(Label = "", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class LT_Bill_Entry_Activity : Activity, DatePickerDialog.IOnDateSetListener
    {
        /// <summary>
        /// Holds the logged-in user's stored info (uid, company code, login date); FindViews
        /// replaces it before any other method reads it.
        /// </summary>
        BO.LT_User_Access_BO _me = new BO.LT_User_Access_BO();
        Spinner spinner_bill;
        EditText et_amount, et_description;
        TextView tv_date, tv_ref_no;
        Button btn_edit, btn_send, btn_delete, btn_undo;
        /// <summary>
        /// The date picker currently shown; it is rebuilt on every tap of tv_date so it opens on
        /// that field's current date.
        /// </summary>
        DatePickerFragment dialog;
        /// <summary>
        /// Records which date field opened the picker, because OnDateSet gets no reference to the
        /// field; only the value 1 is ever passed.
        /// </summary>
        int Option;
        /// <summary>
        /// Launch mode read from the intent extra "option"; 10 means an existing bill is shown
        /// read-only.
        /// </summary>
        int _option;

        /// <summary>
        /// Marks that img_view holds a photo to upload; it gates the image encoding in
        /// Set_LT_Bill_Ins_Upd_Del and is cleared whenever the image is hidden.
        /// </summary>
        bool is_photo_found;
        ImageViewAsync img_view;
        Button btn_take_photo, btn_clear_photo, btn_gallery;
        /// <summary>
        /// Read by spinner position in Populate_Bill_Info and Set_LT_Bill_Ins_Upd_Del, so it must
        /// list the bill types in the same order the spinner was filled with.
        /// </summary>
        List<BO.Master_BO> _list_bill_type = new List<BO.Master_BO>();
        string _ref_no = "";

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            ActionBar.Hide();
            SetContentView(Resource.Layout.Activity_LT_Bill_Entry);
            // FindViews must run first because HandleEvents and Initial_View use the view fields
            // it assigns.
            FindViews();
            HandleEvents();
            Initial_View();
        }
        private void FindViews()
        {
            // _me is loaded before Initialize_Button below, whose clear_form writes the login date
            // into tv_date.
            _me = new DataBase().LT_User_Own_Info_Select();
            FindViewById<TextView>(Resource.Id.tv_page_title).Text = "BILL ENTRY";
            new MyCommon_BLL().Set_Login_User_Image(FindViewById<ImageView>(Resource.Id.iv_user));
            tv_ref_no = FindViewById<TextView>(Resource.Id.tv_ref_no);
            tv_date = FindViewById<TextView>(Resource.Id.tv_date);
            et_description = FindViewById<EditText>(Resource.Id.et_description);
            et_amount = FindViewById<EditText>(Resource.Id.et_amount);
            spinner_bill = FindViewById<Spinner>(Resource.Id.spinner_bill);
            btn_edit = FindViewById<Button>(Resource.Id.btn_edit);
            btn_send = FindViewById<Button>(Resource.Id.btn_send);
            btn_delete = FindViewById<Button>(Resource.Id.btn_delete);
            btn_undo = FindViewById<Button>(Resource.Id.btn_undo);
            img_view = FindViewById<ImageViewAsync>(Resource.Id.img);
            btn_take_photo = FindViewById<Button>(Resource.Id.btn_take);
            btn_clear_photo = FindViewById<Button>(Resource.Id.btn_clear);
            btn_gallery = FindViewById<Button>(Resource.Id.btn_gallery);

            // Clears the form and shows only Edit and Send, the starting state for a new bill.
            Initialize_Button();
            // Gives initial focus to the root layout rather than to an input field.
            FindViewById<RelativeLayout>(Resource.Id.rl_main).RequestFocus();
            Customize_Theme_Apply();
        }
        private void HandleEvents()
        {
            // Option 1 tells UpdateDisplay that the picked date belongs to tv_date.
            tv_date.Click += (a, b) => { ShowDatePickerDialog(tv_date, 1); };

            btn_edit.Click += Btn_edit_Click;
            btn_send.Click += Btn_send_Click;
            btn_delete.Click += Btn_Delete_Click;
            btn_undo.Click += Btn_Undo_Click;
            btn_take_photo.Click += btn_Take_Photo_Click;
            btn_clear_photo.Click += Btn_Clear_Photo_Click;
            btn_gallery.Click += Btn_gallery_Click;
        }
        private void Initial_View()
        {
            try
            {
                // The spinner is filled by LT_Load_Bill_Type, while the matching list of codes
                // comes from the local temp database; later lookups pair the two by index.
                new LT_Load_Spinner().LT_Load_Bill_Type(this, spinner_bill);
                _list_bill_type = new TempDatabase_Update().Get_BillType_List();
                tv_date.Text = _me._login_date;
                _option = Intent.GetIntExtra("option", 0);
                // Option 10 opens an existing bill read-only: all four action buttons are hidden
                // and the bill passed as JSON in the LT_Bill_BO extra is shown.
                if (_option == 10)
                {
                    BO.LT_Bill_BO _cbo = JsonConvert.DeserializeObject<BO.LT_Bill_BO>(Intent.GetStringExtra("LT_Bill_BO"));

                    btn_edit.Visibility = ViewStates.Gone;
                    btn_send.Visibility = ViewStates.Gone;
                    btn_delete.Visibility = ViewStates.Gone;
                    btn_undo.Visibility = ViewStates.Gone;
                    Populate_Bill_Info(_cbo);
                }
            }
            catch (Exception ex) { }
        }
        /// <summary>
        /// Applies the stored theme's bottom bar colour only when a theme row exists with a
        /// non-empty app name; a colour string ParseColor cannot read throws and the default colour
        /// stays.
        /// </summary>
        public void Customize_Theme_Apply()
        {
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
        private void Btn_gallery_Click(object sender, EventArgs e)
        {
            try
            {
                // Request code 2 routes the picked image's URI to the gallery branch of
                // OnActivityResult.
                Intent intent = new Intent(Intent.ActionPick, Android.Provider.MediaStore.Images.Media.ExternalContentUri);
                StartActivityForResult(Intent.CreateChooser(intent, "Select photo"), 2);
            }
            catch (Exception ex) { }
        }
        void ShowDatePickerDialog(TextView tv_control, int local_option)
        {
            try
            {
                // An empty date field opens the picker on today; otherwise the field text is
                // parsed, and text Convert.ToDateTime cannot read throws, so no dialog appears.
                if (tv_control.Text == "")
                {
                    dialog = new DatePickerFragment(this, DateTime.Now, this);
                }
                else
                {
                    dialog = new DatePickerFragment(this, Convert.ToDateTime(tv_control.Text), this);
                }
                // Stored before the dialog shows, so OnDateSet can tell where the date goes.
                Option = local_option;
                dialog.Show(FragmentManager, null);
            }
            catch (Exception ex) { }
        }
        public void OnDateSet(DatePicker view, int year, int monthOfYear, int dayOfMonth)
        {
            // DatePicker months are zero-based, so picking March gives monthOfYear 2, which
            // becomes month 3 here.
            DateTime selectedDate = new DateTime(year, monthOfYear + 1, dayOfMonth);
            UpdateDisplay(selectedDate);
        }
        void UpdateDisplay(DateTime selectedDate)
        {
            // Both branches write tv_date as yyyy-MM-dd text.
            if (Option == 1)
            {
                tv_date.Text = selectedDate.ToString("yyyy-MM-dd");
            }
            else
            {
                tv_date.Text = selectedDate.ToString("yyyy-MM-dd");
            }
        }
        private void Btn_send_Click(object sender, EventArgs e)
        {
            try
            {
                AlertDialog.Builder builder = new AlertDialog.Builder(this); // for showing pop up window
                View view = LayoutInflater.Inflate(Resource.Layout.MessageConfirmForm, null); // specifying the ui components
                Button btn_yes = view.FindViewById<Button>(Resource.Id.btn_yes);
                Button btn_no = view.FindViewById<Button>(Resource.Id.btn_no);
                TextView tv_header = view.FindViewById<TextView>(Resource.Id.tv_page_title);
                TextView tv_label = view.FindViewById<TextView>(Resource.Id.textView28);
                tv_header.Text = "Send Info";
                tv_label.Text = "Do you want to send ?";
                builder.SetView(view);
                AlertDialog ad = builder.Create();
                ad.Show();
                // The operation code follows the reference number: an empty tv_ref_no means a bill
                // not yet saved (1), while a reference, filled only by Populate_Bill_Info, gives
                // 2.
                btn_yes.Click += (a, b) =>
                {
                    // Disabling Yes before hiding stops a second tap from sending the same bill
                    // twice from this dialog.
                    btn_yes.Enabled = false;
                    ad.Hide();

                    int option = 1;
                    if (tv_ref_no.Text.Trim() != "")
                    {
                        option = 2;
                    }
                    Set_LT_Bill_Ins_Upd_Del(option);
                };
                btn_no.Click += (a, b) =>
                {
                    ad.Hide();
                };
            }
            catch (Exception ex) { }
        }
        /// <summary>
        /// Asks for confirmation and sends operation code 3; the Delete button becomes visible
        /// after a bill is loaded from the search screen, so tv_ref_no then holds that bill's
        /// reference.
        /// </summary>
        private void Btn_Delete_Click(object sender, EventArgs e)
        {
            try
            {
                AlertDialog.Builder builder = new AlertDialog.Builder(this); // for showing pop up window
                View view = LayoutInflater.Inflate(Resource.Layout.MessageConfirmForm, null); // specifying the ui components
                Button btn_yes = view.FindViewById<Button>(Resource.Id.btn_yes);
                Button btn_no = view.FindViewById<Button>(Resource.Id.btn_no);
                TextView tv_header = view.FindViewById<TextView>(Resource.Id.tv_page_title);
                TextView tv_label = view.FindViewById<TextView>(Resource.Id.textView28);
                tv_header.Text = "Delete Info";
                tv_label.Text = "Do you want to delete bill ?";
                builder.SetView(view);
                AlertDialog ad = builder.Create();
                ad.Show();
                btn_yes.Click += (a, b) =>
                {
                    btn_yes.Enabled = false;
                    ad.Hide();

                    int option = 3;
                    Set_LT_Bill_Ins_Upd_Del(option);
                };
                btn_no.Click += (a, b) =>
                {
                    ad.Hide();
                };
            }
            catch (Exception ex) { }
        }

        /// <summary>
        /// Opens the bill search in mode 3 for the current user, with the login date as both from
        /// and to dates; request code 3 brings the chosen bill back to OnActivityResult.
        /// </summary>
        private void Btn_edit_Click(object sender, EventArgs e)
        {
            try
            {
                BO.LT_User_BO _mbo = new BO.LT_User_BO();
                _mbo._id = _me._uid;

                Intent intent = new Intent(this, typeof(LT_Bill_Search_Activity));
                intent.PutExtra("LT_User_BO", JsonConvert.SerializeObject(_mbo));
                intent.PutExtra("option", 3);
                intent.PutExtra("fr_date", _me._login_date);
                intent.PutExtra("to_date", _me._login_date);
                StartActivityForResult(intent, 3);
            }
            catch (Exception ex) { }
        }
        private void Btn_Undo_Click(object sender, EventArgs e)
        {
            // Undo drops the loaded bill by clearing the form and returning to the Edit and Send
            // state.
            Initialize_Button();
        }
        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            try
            {
                base.OnActivityResult(requestCode, resultCode, data);
                // Request code 3: the form is reset first, then the returned bill is shown with
                // Undo and Delete added, leaving all four buttons visible.
                if ((requestCode == 3) && (resultCode == Result.Ok))
                {
                    Initialize_Button();

                    BO.LT_Bill_BO _cbo = JsonConvert.DeserializeObject<BO.LT_Bill_BO>(data.GetStringExtra("LT_Bill_BO"));

                    btn_undo.Visibility = ViewStates.Visible;
                    btn_delete.Visibility = ViewStates.Visible;
                    Populate_Bill_Info(_cbo);
                }
                else if ((requestCode == 2) && (resultCode == Result.Ok))
                {
                    // Request code 2: the gallery URI is shown directly, and is_photo_found lets
                    // the send step re-encode it from the view's drawable.
                    img_view.Visibility = ViewStates.Visible;
                    img_view.SetImageURI(data.Data);
                    is_photo_found = true;
                }
            }
            catch (Exception ex) { }
        }
        private void btn_Take_Photo_Click(object sender, EventArgs e)
        {
            try
            {
                #region permission
                try
                {
                    // RequestPermissions returns at once, so TakePhoto below runs whether or not
                    // the user has answered yet.
                    if (ContextCompat.CheckSelfPermission(Android.App.Application.Context, Manifest.Permission.Camera) != Android.Content.PM.Permission.Granted)
                    {
                        ActivityCompat.RequestPermissions(this,
                            new[] { Manifest.Permission.Camera }, 1);
                    }
                }
                catch (Exception ex)
                {
                }
                #endregion
                TakePhoto();
            }
            catch (Exception ex)
            {

            }

        }
        private void Btn_Clear_Photo_Click(object sender, EventArgs e)
        {
            try
            {
                img_view.Visibility = ViewStates.Gone;
                is_photo_found = false;
            }
            catch (Exception ex) { }
        }
        private async void TakePhoto()
        {
            try
            {
                // The media plugin must be initialized before CrossMedia.Current is used for
                // capture.
                await CrossMedia.Current.Initialize();

                IMedia mymedia = CrossMedia.Current;
                StoreCameraMediaOptions MediaOption = new StoreCameraMediaOptions()
                {
                    PhotoSize = PhotoSize.Full,
                    CompressionQuality = 100,
                    Name = "my_bill.jpg",
                    Directory = "sample"
                };
                MediaFile m_File = await mymedia.TakePhotoAsync(MediaOption);
                // A null file means no photo was taken, so the current image and flag stay as they
                // were.
                if (m_File == null)
                {
                    return;
                }
                // The saved file is read back and decoded into a bitmap, so img_view ends up
                // holding a BitmapDrawable, which the send step casts to.
                byte[] byteArray_All = System.IO.File.ReadAllBytes(m_File.Path);
                Android.Graphics.Bitmap bitmap = Android.Graphics.BitmapFactory.DecodeByteArray(byteArray_All, 0, byteArray_All.Length);

                try
                {
                    img_view.Visibility = ViewStates.Visible;
                    // Clears the old drawable and cache first; errors here are ignored so the new
                    // bitmap is still set.
                    img_view.SetImageDrawable(null);
                    img_view.DestroyDrawingCache();
                }
                catch (Exception ex) { }

                img_view.SetImageBitmap(bitmap);
                is_photo_found = true;
            }
            catch (Exception ex)
            {
            }
        }
        private void Populate_Bill_Info(BO.LT_Bill_BO _cbo)
        {
            try
            {
                // Fills the fields from the bill object; the spinner moves to the first bill type
                // whose code equals _btpc and keeps its selection if none matches.
                tv_ref_no.Text = _cbo._ref;
                tv_date.Text = _cbo._bdt;
                et_amount.Text = _cbo._bamt;
                et_description.Text = _cbo._bdesc;
                for (int i = 0; i < _list_bill_type.Count; i++)
                {
                    if (_cbo._btpc.Equals(_list_bill_type[i]._Code))
                    {
                        spinner_bill.SetSelection(i);
                        break;
                    }
                }

                // The photo flag is cleared here, so an image shown from the server URL is not
                // re-sent unless the user takes or picks a new photo.
                string image_url = new MyCommon_BLL().Get_Bill_Image_URL(_cbo._ref);
                img_view.Visibility = ViewStates.Gone;
                is_photo_found = false;
                if (new MyCommon_BLL().Is_URL_Exists(image_url))
                {
                    img_view.Visibility = ViewStates.Visible;
                    new ImageHelper().Set_Image_FromUrl_Async(image_url, img_view);
                }
            }
            catch (Exception ex) { }
        }
        /// <summary>
        /// Resets to a blank new-bill state dated with the login date; the bill type spinner keeps
        /// its current selection.
        /// </summary>
        private void clear_form()
        {
            try
            {
                tv_date.Text = _me._login_date;
                tv_ref_no.Text = "";
                et_amount.Text = "";
                et_description.Text = "";
                is_photo_found = false;
                img_view.Visibility = ViewStates.Gone;
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// Option becomes the request's _op: 1 for a bill without a reference, 2 for one with a
        /// reference, 3 from Delete.
        /// </summary>
        private async void Set_LT_Bill_Ins_Upd_Del(int Option)
        {
            try
            {
                #region check
                // These checks run for deletions too, so a loaded bill must still show a date and
                // a positive amount.
                if (tv_date.Text == "")
                {
                    new MyMessageForm().Information_Message(this, "Please enter valid date.");
                    return;
                }

                // An amount that converts to zero or less stops the send with a message.
                if (new MyCommon_BLL().Convert_Decimal_Value(et_amount.Text) <= 0)
                {
                    new MyMessageForm().Information_Message(this, "Please enter bill amount.");
                    return;
                }
                #endregion

                BO.LT_Bill_BO _rbo = new BO.LT_Bill_BO();
                _rbo._ref = tv_ref_no.Text.Trim();
                _rbo._bdt = string.Format(tv_date.Text.Trim(), "yyyy-MM-dd");
                _rbo._bdesc = et_description.Text.Trim();
                _rbo._bamt = et_amount.Text.Trim();
                // The spinner position indexes _list_bill_type, pairing the shown name with its
                // code.
                _rbo._btpc = _list_bill_type[spinner_bill.SelectedItemPosition]._Code;
                _rbo._uid = _me._uid;
                _rbo._eby = _me._uid;
                _rbo._cc = _me._cc.ToString();
                _rbo._op = Option.ToString();

                #region
                // With a photo attached, the bitmap is taken from img_view's drawable and the
                // bytes from ResizeImageAndroid with 300 and 450 are what _img_byte carries; a
                // drawable that is not a BitmapDrawable makes the cast throw and the outer catch
                // ends the send.
                if (is_photo_found)
                {
                    Bitmap bitmap = ((Android.Graphics.Drawables.BitmapDrawable)img_view.Drawable).Bitmap;
                    MemoryStream stream = new MemoryStream();
                    bitmap.Compress(Bitmap.CompressFormat.Jpeg, 100, stream);
                    byte[] array = stream.ToArray();
                    byte[] ResizedImageBytes = new MyCommon_BLL().ResizeImageAndroid(bitmap, 300, 450);
                    _rbo._img_byte = ResizedImageBytes;
                }
                #endregion

                BO.Result_BO _result_bo = new BO.Result_BO();
                ProgressDialog pd = new MyCommon_BLL().Get_ProgressDialog(this, "Sending Please wait...");

                try
                {
                    pd.Show();

                    // The web call runs on a new thread; messages and the form reset go back
                    // through RunOnUiThread, and the progress dialog is dismissed after either
                    // outcome or an exception.
                    new System.Threading.Thread(new System.Threading.ThreadStart(async () =>
                    {
                        try
                        {
                            _result_bo = await new LT_WebService_Access().Set_LT_Bill_Ins_Upd_Del(_rbo);
                            if (_result_bo._Result == true)
                            {
                                this.RunOnUiThread(() =>
                                {
                                    new MyMessageForm().Succesfull_Message(this, _result_bo._Message);
                                    // On success the form returns to the Edit and Send state,
                                    // ready for another bill.
                                    Initialize_Button();
                                });
                            }
                            else
                            {
                                this.RunOnUiThread(() =>
                                {
                                    new MyMessageForm().Information_Message(this, _result_bo._Message);
                                });
                            }
                        }
                        catch (Exception ex) { }

                        pd.Dismiss();
                    })).Start();
                }
                catch
                {
                }
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// Hides every action button and clears the form; callers then show only the buttons their
        /// state needs.
        /// </summary>
        private void Invisible_All_Button()
        {
            btn_undo.Visibility = ViewStates.Gone;
            btn_delete.Visibility = ViewStates.Gone;
            btn_send.Visibility = ViewStates.Gone;
            btn_edit.Visibility = ViewStates.Gone;
            clear_form();
        }
        private void Initialize_Button()
        {
            Invisible_All_Button();
            btn_edit.Visibility = ViewStates.Visible;
            btn_send.Visibility = ViewStates.Visible;
            clear_form();
        }
        /// <summary>
        /// Sets the Undo and Send state; the form is already cleared by Invisible_All_Button.
        /// </summary>
        private void Initialize_For_Button_New()
        {
            Invisible_All_Button();
            btn_undo.Visibility = ViewStates.Visible;
            btn_send.Visibility = ViewStates.Visible;
            clear_form();
        }
        /// <summary>
        /// Shows all four buttons; Invisible_All_Button has already cleared the form, so callers
        /// fill it afterwards.
        /// </summary>
        private void Initialize_For_Edit()
        {
            Invisible_All_Button();
            btn_undo.Visibility = ViewStates.Visible;
            btn_edit.Visibility = ViewStates.Visible;
            btn_delete.Visibility = ViewStates.Visible;
            btn_send.Visibility = ViewStates.Visible;
        }
    }
}
