/*
 * Records a customer visit on an Android screen and sends it to a web service as an insert, update
 * or delete. The user picks one customer through a search screen, captures GPS coordinates and an
 * optional photo, and fills in purpose, feedback, amount and a yes/no follow-up with its date.
 * OnCreate finds the views, then attaches handlers, then sets the starting state, and later steps
 * rely on that order. A past visit comes back from a search screen (request code 3) for editing,
 * or arrives in the launch intent with option 10 to be shown read-only. Network calls run on
 * worker threads behind a progress dialog and report back through RunOnUiThread, and a successful
 * send resets the form.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Core.App;
using AndroidX.Core.Content;
using BO;
using Newtonsoft.Json;
using Plugin.Media;
using Plugin.Media.Abstractions;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using static Android.App.DatePickerDialog;
using static Android.Graphics.BitmapFactory;
using AlertDialog = Android.App.AlertDialog;
using Result = Android.App.Result;

namespace ERP
{
    /// <summary>
    /// Declaring Orientation and ScreenSize changes means Android does not recreate the activity on
    /// rotation, so the typed text, the chosen customer and the photo flag survive turning the
    /// device.
    /// </summary>
    [Activity(Label = "", ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]
    public class LT_Customer_Visit_Activity : Activity, IOnDateSetListener
    {
        /// <summary>
        /// Holds the logged-in user, replaced in FindViews from the local database; its _uid, _cc
        /// and _login_date feed the request, and the login date is both the default follow-up date
        /// and its lower bound.
        /// </summary>
        private BO.LT_User_Access_BO _me = new BO.LT_User_Access_BO();
        private LT_Adapter_Listview_Customer_Short adapter_listview;
        /// <summary>
        /// Follow-up choices, read by spinner position throughout
        /// (_list_yesno[SelectedItemPosition]), so their order must match the spinner's; code "1"
        /// makes a follow-up date mandatory and code "0" hides the date.
        /// </summary>
        private List<Master_BO> _list_yesno = new List<Master_BO>();
        /// <summary>
        /// Customers bound to lv_customer: empty after clear_form, otherwise replaced by a
        /// one-element list; element 0 is the visit's customer and the origin for distance.
        /// </summary>
        private List<LT_Customer_View_BO> _clist = new List<LT_Customer_View_BO>();

        private EditText et_desc, et_location, et_feedback, et_lat, et_lng, et_distance, et_amount;
        private TextView tv_fol_date, lb_fol_date, tv_ref_no;
        private Spinner spinner_followup;
        private Button btn_add, btn_loc, btn_edit, btn_send, btn_delete, btn_undo;
        private ListView lv_customer;
        private string _ref_no = "";
        private DatePickerFragment dialog;
        /// <summary>
        /// Set by ShowDatePickerDialog so UpdateDisplay knows which field the picked date belongs
        /// to.
        /// </summary>
        private int Option;
        /// <summary>
        /// Launch mode taken from the "option" intent extra; 0 when the extra is absent.
        /// </summary>
        private int _option;

        /// <summary>
        /// True only while img_view shows a photo taken on this screen; it decides whether an image
        /// is attached when sending.
        /// </summary>
        private bool is_photo_found;
        private FFImageLoading.Views.ImageViewAsync img_view;
        private Button btn_take_photo, btn_clear_photo;

        /// <summary>
        /// The three calls run in a set order: handlers can only attach once FindViews has filled
        /// the view fields, and Initial_View needs _me and the spinner from FindViews.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            this.ActionBar.Hide();
            SetContentView(Resource.Layout.LT_Customer_Visit_Activity);

            FindViews();

            HandleEvents();

            Initial_View();

        }

        private void FindViews()
        {
            // Loaded first because Initialize_Button, called further down, resets the follow-up
            // date to _me._login_date.
            _me = new DataBase().LT_User_Own_Info_Select();

            TextView tv = FindViewById<TextView>(Resource.Id.toolbar_title);
            tv.Text = "CUSTOMER VISIT";

            var img = FindViewById<ImageView>(Resource.Id.img_nav_head);
            new MyCommon_BLL().Set_Login_User_Image(img);

            et_lat = FindViewById<EditText>(Resource.Id.et_lat);
            et_lng = FindViewById<EditText>(Resource.Id.et_lng);

            et_desc = FindViewById<EditText>(Resource.Id.et_desc);
            et_feedback = FindViewById<EditText>(Resource.Id.et_feedback);
            et_location = FindViewById<EditText>(Resource.Id.et_location);
            et_distance = FindViewById<EditText>(Resource.Id.et_distance);
            et_amount = FindViewById<EditText>(Resource.Id.et_amount);
            tv_ref_no = FindViewById<TextView>(Resource.Id.tv_ref_no);
            lv_customer = FindViewById<ListView>(Resource.Id.lv_customer);

            spinner_followup = FindViewById<Spinner>(Resource.Id.spinner_followup);
            tv_fol_date = FindViewById<TextView>(Resource.Id.tv_fol_date);
            lb_fol_date = FindViewById<TextView>(Resource.Id.lb_fol_date);

            btn_add = FindViewById<Button>(Resource.Id.btn_add);
            btn_loc = FindViewById<Button>(Resource.Id.btn_loc);
            btn_edit = FindViewById<Button>(Resource.Id.btn_edit);
            btn_send = FindViewById<Button>(Resource.Id.btn_send);
            btn_delete = FindViewById<Button>(Resource.Id.btn_delete);
            btn_undo = FindViewById<Button>(Resource.Id.btn_undo);

            img_view = FindViewById<FFImageLoading.Views.ImageViewAsync>(Resource.Id.image_Camera);
            btn_take_photo = FindViewById<Button>(Resource.Id.btn_take_photo);
            btn_clear_photo = FindViewById<Button>(Resource.Id.btn_clear_photo);

            // Starts in the new-visit state: edit and send visible, form cleared, distance and
            // amount set to "0.0".
            Initialize_Button();

            var view = FindViewById<RelativeLayout>(Resource.Id.view);
            // Moves focus onto the root layout so the screen opens without an edit field already
            // focused.
            view.RequestFocus();

            try
            {
                DataBase _db = new DataBase();
                Theme_BO _theme = _db.Theme_BO_Select();

                // The toolbar takes the theme colour only when a theme row exists with a non-empty
                // app name; a colour string ParseColor cannot read throws, the catch swallows it,
                // and the default colour stays.
                if (_theme != null && _theme._app_name != "")
                {
                    var toolbar_layout = FindViewById<LinearLayout>(Resource.Id.toolbar_layout);
                    toolbar_layout.SetBackgroundColor(Android.Graphics.Color.ParseColor(_theme._bottom_color));

                }
            }
            catch (Exception ex)
            { }

        }

        private void HandleEvents()
        {
            // Option 2 routes the picked date into tv_fol_date.
            tv_fol_date.Click += delegate
            { ShowDatePickerDialog(tv_fol_date, 2); };

            btn_edit.Click += Btn_edit_Click;

            btn_send.Click += Btn_send_Click;

            btn_delete.Click += Btn_Delete_Click;

            btn_undo.Click += Btn_Undo_Click;

            btn_add.Click += Btn_add_Click;

            btn_loc.Click += btn_location_Click;

            btn_take_photo.Click += btn_Take_Photo_Click;
            btn_clear_photo.Click += Btn_Clear_Photo_Click;

            // ItemSelected also fires after SetSelection from code, so the follow-up date's
            // visibility keeps up with loaded visits as well as user choices.
            this.spinner_followup.ItemSelected += new System.EventHandler<AdapterView.ItemSelectedEventArgs>(Spinner_Followup_ItemSelected);
        }

        private void Initial_View()
        {
            try
            {
                // Defaults the follow-up date to the login date before anything is loaded.
                tv_fol_date.Text = _me._login_date;

                _list_yesno = new TempDatabase_Update().Get_YES_NO_List();
                new LT_Load_Spinner().Load_YES_NO(this, spinner_followup);
                Load_Followup();

                _option = Intent.GetIntExtra("option", 0);
                // Any value other than 10, including the default 0, leaves the form editable.
                if (_option == 10)  // option 10 opens an existing visit read-only
                {
                    // The visit arrives as a JSON string extra and is shown through the same
                    // Populate_Visit_Info path used after an edit search.
                    LT_Visit_BO _cbo = JsonConvert.DeserializeObject<LT_Visit_BO>(Intent.GetStringExtra("LT_Visit_BO"));

                    btn_edit.Visibility = ViewStates.Gone;
                    btn_send.Visibility = ViewStates.Gone;
                    btn_delete.Visibility = ViewStates.Gone;
                    btn_undo.Visibility = ViewStates.Gone;

                    Populate_Visit_Info(_cbo);
                }
            }
            catch (System.Exception ex) { }
        }


        /// <summary>
        /// Opens the picker preset to the date already in the field, or to today when it is empty;
        /// Convert.ToDateTime reads the text with the current culture.
        /// </summary>
        private void ShowDatePickerDialog(TextView tv_control, int local_option)
        {
            if (tv_control.Text == "")
            {
                // Passing this as the listener routes the pick back to OnDateSet.
                dialog = new DatePickerFragment(this, DateTime.Now, this);
            }
            else
            {
                dialog = new DatePickerFragment(this, Convert.ToDateTime(tv_control.Text), this);
            }

            // Recorded before the dialog shows, because OnDateSet has only the date to go on.
            Option = local_option;
            dialog.Show(FragmentManager, null);
        }

        public void OnDateSet(DatePicker view, int year, int monthOfYear, int dayOfMonth)
        {
            // Android's DatePicker counts months from zero, so monthOfYear 0 becomes month 1
            // (January).
            DateTime selectedDate = new DateTime(year, monthOfYear + 1, dayOfMonth);
            UpdateDisplay(selectedDate);
        }

        private void UpdateDisplay(DateTime selectedDate)
        {
            if (Option == 2)
            {
                // Writes yyyy-MM-dd, the form that DateTime.Parse reads back during the send
                // check.
                tv_fol_date.Text = selectedDate.ToString("yyyy-MM-dd");
            }
            else
            {
                tv_fol_date.Text = selectedDate.ToString("yyyy-MM-dd");
            }
        }

        /// <summary>
        /// Opens the customer search with the string extra "1"; the choice returns under request
        /// code 1 in OnActivityResult.
        /// </summary>
        private void Btn_add_Click(object sender, System.EventArgs e)
        {
            try
            {
                Intent intent = new Intent(this, typeof(LT_Customer_Search_View_Activity));
                intent.PutExtra("option", "1");
                StartActivityForResult(intent, 1);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Confirms with a custom yes/no dialog before sending; the save itself runs in
        /// Set_LT_Customer_Visit_Ins_Upd_Del.
        /// </summary>
        private void Btn_send_Click(object sender, System.EventArgs e)
        {
            try
            {
                AlertDialog.Builder alert = new AlertDialog.Builder(this);
                View alertView = LayoutInflater.Inflate(Resource.Layout.YesNo_Alert_Layout, null);
                Button btn_yes = alertView.FindViewById<Button>(Resource.Id.btn_yes);
                Button btn_no = alertView.FindViewById<Button>(Resource.Id.btn_no);
                TextView tvTitle = alertView.FindViewById<TextView>(Resource.Id.img_title);
                TextView tvmsg = alertView.FindViewById<TextView>(Resource.Id.lbl_msg);
                tvTitle.Text = "Send Info";
                tvmsg.Text = "Do you want to send visit ?";

                alert.SetView(alertView);
                AlertDialog ad = alert.Create();
                ad.Show();

                btn_yes.Click += (sender, evt) =>
                {
                    // Disabling yes stops a second tap from queuing a duplicate send.
                    btn_yes.Enabled = false;
                    ad.Hide();
                    int option = 1;
                    // A reference number is shown only for a loaded visit, so an empty one means
                    // insert (1) and a filled one means update (2).
                    if (tv_ref_no.Text.Trim() != "")
                    {
                        option = 2;
                    }
                    Set_LT_Customer_Visit_Ins_Upd_Del(option);
                };

                btn_no.Click += (sender, evt) =>
                {
                    ad.Hide();
                };
            }
            catch (System.Exception ex)
            { }
        }

        /// <summary>
        /// Unlike send, delete checks for internet before even asking, and shows the shared
        /// no-connection message when there is none.
        /// </summary>
        private void Btn_Delete_Click(object sender, System.EventArgs e)
        {
            try
            {
                if (new MyCommon_BLL().isInternetAviable(this) == false)
                {
                    new MyMessageForm().Information_Message(this, MyMessage_String.no_internet_conn);
                    return;
                }

                AlertDialog.Builder alert = new AlertDialog.Builder(this);

                View alertView = LayoutInflater.Inflate(Resource.Layout.YesNo_Alert_Layout, null);
                Button btn_yes = alertView.FindViewById<Button>(Resource.Id.btn_yes);
                Button btn_no = alertView.FindViewById<Button>(Resource.Id.btn_no);
                TextView tvTitle = alertView.FindViewById<TextView>(Resource.Id.img_title);
                TextView tvmsg = alertView.FindViewById<TextView>(Resource.Id.lbl_msg);
                tvTitle.Text = "Delete Info";
                tvmsg.Text = "Do you want to delete visit ?";

                alert.SetView(alertView);
                AlertDialog ad = alert.Create();
                ad.Show();

                btn_yes.Click += (sender, evt) =>
                {
                    btn_yes.Enabled = false;
                    ad.Hide();
                    // Delete goes through the same validation and request building as send, with
                    // operation 3, so the loaded form must still pass every check.
                    Set_LT_Customer_Visit_Ins_Upd_Del(3);
                };

                btn_no.Click += (sender, evt) =>
                {
                    ad.Hide();
                };
            }
            catch (System.Exception ex)
            { }
        }

        /// <summary>
        /// Searches the current user's visits for the login date only (from and to both set to it);
        /// the picked visit returns under request code 3.
        /// </summary>
        private void Btn_edit_Click(object sender, EventArgs e)
        {
            try
            {
                LT_User_BO _ubo = new LT_User_BO();
                _ubo._id = _me._uid;

                Intent intent = new Intent(this, typeof(LT_Customer_Visit_Search_Activity));
                intent.PutExtra("LT_User_BO", JsonConvert.SerializeObject(_ubo));
                intent.PutExtra("option", 3);

                intent.PutExtra("fr_date", _me._login_date);
                intent.PutExtra("to_date", _me._login_date);

                StartActivityForResult(intent, 3);
            }
            catch (System.Exception ex)
            {
            }
        }

        /// <summary>
        /// Discards the loaded or typed visit and returns to the empty new-visit state.
        /// </summary>
        private void Btn_Undo_Click(object sender, System.EventArgs e)
        {
            Initialize_Button();
        }

        /// <summary>
        /// Request 1 brings back a chosen customer and request 3 a chosen visit; results with any
        /// other code, or not Ok, change nothing.
        /// </summary>
        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            try
            {
                base.OnActivityResult(requestCode, resultCode, data);

                if ((requestCode == 1) && (resultCode == Result.Ok))
                {
                    // Replaces any earlier customer, so a visit always has one customer.
                    LT_Customer_View_BO _cbo = JsonConvert.DeserializeObject<LT_Customer_View_BO>(data.GetStringExtra("LT_Customer_BO"));

                    _clist = new List<LT_Customer_View_BO>();
                    _clist.Add(_cbo);

                    if (_clist != null)
                    {
                        adapter_listview = new LT_Adapter_Listview_Customer_Short(this, Resource.Layout.LT_Customer_Listview_Item_Short, _clist, 2);
                        try
                        {
                            // Distance runs from the customer's stored coordinates to the captured
                            // GPS point, parsed with invariant culture; before GPS is captured the
                            // parse throws, the catch keeps the old distance, and
                            // btn_location_Click computes it later.
                            et_distance.Text = new GoogleMap_Utility().distance(double.Parse(_cbo._lat, CultureInfo.InvariantCulture), double.Parse(_cbo._lng, CultureInfo.InvariantCulture), double.Parse(et_lat.Text.Trim(), CultureInfo.InvariantCulture), double.Parse(et_lng.Text.Trim(), CultureInfo.InvariantCulture), 'K').ToString();
                        }
                        catch (Exception ex)
                        {

                        }
                    }
                    lv_customer.Adapter = adapter_listview;
                    lv_customer.NestedScrollingEnabled = true;

                }
                else if ((requestCode == 3) && (resultCode == Result.Ok))
                {
                    // Resetting first clears the form and shows edit and send; undo and delete are
                    // then added, and the fields are filled last, since filling before the reset
                    // would be wiped.
                    Initialize_Button();

                    LT_Visit_BO _cbo = JsonConvert.DeserializeObject<LT_Visit_BO>(data.GetStringExtra("LT_Visit_BO"));
                    btn_undo.Visibility = ViewStates.Visible;
                    btn_delete.Visibility = ViewStates.Visible;

                    Populate_Visit_Info(_cbo);
                }
            }
            catch (Exception ex) { }
        }

        private void Spinner_Followup_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            Load_Followup();
        }

        /// <summary>
        /// Requests camera permission with request code 1 when it is not yet granted, then starts
        /// the capture straight away.
        /// </summary>
        private void btn_Take_Photo_Click(object sender, EventArgs e)
        {
            try
            {
                try
                {
                    if (ContextCompat.CheckSelfPermission(Application.Context, Android.Manifest.Permission.Camera) != Android.Content.PM.Permission.Granted)
                    {
                        ActivityCompat.RequestPermissions(this, new[] { Android.Manifest.Permission.Camera }, 1);
                    }
                }
                catch (Exception ex)
                { }

                TakePhoto();
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Hides the preview and clears the flag so the next send carries no image; the bitmap
        /// stays in the hidden view.
        /// </summary>
        private void Btn_Clear_Photo_Click(object sender, EventArgs e)
        {
            try
            {
                img_view.Visibility = ViewStates.Gone;
                is_photo_found = false;
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Captures a full-size photo at quality 100 through the Media plugin, decodes the saved
        /// file into a bitmap and shows it; a cancelled capture returns null and leaves the form
        /// unchanged.
        /// </summary>
        private async void TakePhoto()
        {
            try
            {
                await CrossMedia.Current.Initialize();
                var media_object = CrossMedia.Current;
                var option = new StoreCameraMediaOptions()
                {
                    PhotoSize = PhotoSize.Full,
                    CompressionQuality = 100,
                    Name = "my_bill.jpg",
                    Directory = "sample"
                };

                MediaFile file = await media_object.TakePhotoAsync(option);

                if (file == null)
                {
                    return;
                }

                var photo_byteArr = System.IO.File.ReadAllBytes(file.Path);
                // Decodes at full resolution; shrinking to upload size happens only at send time.
                var bitm = DecodeByteArray(photo_byteArr, 0, photo_byteArr.Length);

                try
                {
                    img_view.Visibility = ViewStates.Visible;
                    // Clears the previous drawable and drawing cache before the new bitmap is set.
                    img_view.SetImageDrawable(null);
                    img_view.DestroyDrawingCache();
                }
                catch (Exception ex)
                { }

                img_view.SetImageBitmap(bitm);
                // Set only after the bitmap is in place, so a failed decode or display leaves the
                // flag false.
                is_photo_found = true;
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Fills the form from a saved visit and rebuilds the one-customer list from the visit's
        /// own fields, then shows the server image if one exists.
        /// </summary>
        private void Populate_Visit_Info(LT_Visit_BO _cbo)
        {
            try
            {
                tv_ref_no.Text = _cbo._ref;
                et_desc.Text = _cbo._desc;
                et_feedback.Text = _cbo._fed;
                et_location.Text = _cbo._add;
                tv_fol_date.Text = _cbo._fdt;
                et_lat.Text = _cbo._lat;
                et_lng.Text = _cbo._lng;
                et_distance.Text = _cbo._dist;
                et_amount.Text = _cbo._amt;

                // Selects the first follow-up choice whose code equals the visit's; with no match
                // the spinner keeps its current position.
                for (int i = 0; i < _list_yesno.Count; i++)
                {
                    if (_cbo._fol.Equals(_list_yesno[i]._Code))
                    {
                        spinner_followup.SetSelection(i);
                        break;
                    }
                }

                // Called directly so the follow-up date's visibility is correct at once, without
                // waiting for the spinner's event.
                Load_Followup();

                _clist = new List<LT_Customer_View_BO>();
                LT_Customer_View_BO c = new LT_Customer_View_BO();

                c._cid = _cbo._cid;
                c._cnm = _cbo._cnm;
                c._cad = _cbo._add;
                c._lnm = _cbo._lnm;
                // The customer row takes the visit's coordinates and address, so a later GPS
                // capture measures distance from where this visit was recorded.
                c._lat = _cbo._lat;
                c._lng = _cbo._lng;
                _clist.Add(c);

                if (_clist != null)
                {
                    adapter_listview = new LT_Adapter_Listview_Customer_Short(this, Resource.Layout.LT_Customer_Listview_Item_Short, _clist, 2);
                }
                lv_customer.Adapter = adapter_listview;
                lv_customer.NestedScrollingEnabled = true;
            }
            catch (Exception ex)
            {

            }

            // Kept in its own try so the image step still runs when filling the fields failed.
            try
            {
                String _url = new MyCommon_BLL().Get_Customer_Visit_Image_URL(_cbo._ref);
                img_view.Visibility = ViewStates.Gone;
                // Stays false even when the server image is shown, so re-sending uploads an image
                // only if a new photo is taken.
                is_photo_found = false;
                if (new MyCommon_BLL().Is_URL_Exists(_url))
                {
                    img_view.Visibility = ViewStates.Visible;
                    new ImageHelper().Set_Image_FromUrl_Async(_url, img_view);
                }
            }
            catch (Exception ex)
            { }
        }

        /// <summary>
        /// Shows the follow-up date label and field unless the selected choice has code "0"; the
        /// choice is looked up in a freshly loaded list at the spinner's position.
        /// </summary>
        private void Load_Followup()
        {
            try
            {
                int i = spinner_followup.SelectedItemPosition;
                Master_BO _sbo = new Master_BO();
                var _list = new TempDatabase_Update().Get_YES_NO_List();
                // SelectedItemPosition is -1 when nothing is selected, which makes the index
                // throw; the catch leaves visibility as it was.
                _sbo = _list[spinner_followup.SelectedItemPosition];

                if (_sbo._Code == "0")
                {
                    lb_fol_date.Visibility = ViewStates.Gone;
                    tv_fol_date.Visibility = ViewStates.Gone;
                }
                else
                {
                    lb_fol_date.Visibility = ViewStates.Visible;
                    tv_fol_date.Visibility = ViewStates.Visible;
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Resets every field to new-visit defaults and binds an empty customer list, so a send
        /// fails the customer check until one is added; the follow-up spinner keeps its selection.
        /// </summary>
        private void clear_form()
        {
            try
            {
                tv_fol_date.Text = _me._login_date;
                et_desc.Text = "";
                et_feedback.Text = "";
                et_location.Text = "";
                et_lat.Text = "";
                et_lng.Text = "";
                tv_ref_no.Text = "";
                // "0.0" rather than empty, so an unmeasured distance or amount still sends a
                // number.
                et_distance.Text = "0.0";
                et_amount.Text = "0.0";
                is_photo_found = false;
                img_view.Visibility = ViewStates.Gone;

                lv_customer.Adapter = null;
                et_desc.Enabled = true;

                _clist = new List<LT_Customer_View_BO>();
                adapter_listview = new LT_Adapter_Listview_Customer_Short(this, Resource.Layout.LT_Customer_Listview_Item_Short, _clist, 2);
                lv_customer.Adapter = adapter_listview;
            }
            catch (Exception ex)
            { }
        }

        /// <summary>
        /// Validates the form, builds an LT_Visit_BO and sends it on a worker thread; the Option
        /// parameter hides the field of the same name, so inside this method it is the operation
        /// code.
        /// </summary>
        private async void Set_LT_Customer_Visit_Ins_Upd_Del(int Option)
        {
            try
            {
                // Checks run in order and stop at the first failure: purpose of at least 5
                // characters after trimming, a customer, a location, then a follow-up date when
                // required.
                if (et_desc.Text.Trim().Length < 5)
                {
                    new MyMessageForm().Information_Message(this, "Please enter visit purpose. Length minimum 5 character.");
                    return;
                }

                if (_clist.Count == 0)
                {
                    new MyMessageForm().Information_Message(this, "Please add customer for visit.");
                    return;
                }
                // A loaded visit (reference number shown) may be sent without a new GPS capture.
                if (et_location.Text.Trim().Length == 0 && tv_ref_no.Text == "")
                {
                    new MyMessageForm().Information_Message(this, "Please add GPS location by clicking GPS button.");
                    return;
                }

                int pos1 = spinner_followup.SelectedItemPosition;
                if (_list_yesno[pos1]._Code == "1")
                {
                    if (tv_fol_date.Text.Trim() == "")
                    {
                        new MyMessageForm().Information_Message(this, "Please enter follow up date.");
                        return;
                    }
                }

                //----- send data

                LT_Visit_BO _cbo = new LT_Visit_BO();

                _cbo._ref = tv_ref_no.Text.Trim();
                _cbo._desc = et_desc.Text.Trim();
                _cbo._fol = _list_yesno[spinner_followup.SelectedItemPosition]._Code;
                // The text passes through unchanged, since it contains no format item, so the date
                // keeps the yyyy-MM-dd form UpdateDisplay wrote.
                _cbo._fdt = string.Format(tv_fol_date.Text.Trim(), "yyyy-MM-dd");
                // Only the first customer is sent; the list never holds more than one.
                _cbo._cid = _clist[0]._cid;
                _cbo._uid = _me._uid;
                _cbo._cc = _me._cc.ToString();
                _cbo._op = Option.ToString(); // 1 = ins, 2= update , 3 = delete
                _cbo._fed = et_feedback.Text.Trim();
                _cbo._add = et_location.Text.Trim();
                _cbo._lat = et_lat.Text.Trim();
                _cbo._lng = et_lng.Text.Trim();
                _cbo._dist = et_distance.Text.Trim();
                _cbo._amt = et_amount.Text.Trim();
                if (_list_yesno[spinner_followup.SelectedItemPosition]._Code == "1")
                {
                    if (tv_fol_date.Text.Trim() != "")
                    {
                        // Login date minus follow-up date: login on day 10 with follow-up on day 9
                        // gives Days 1 and is rejected, while the same day gives 0 and passes.
                        TimeSpan ts = DateTime.Parse(_me._login_date).Subtract(DateTime.Parse(_cbo._fdt));
                        if (ts.Days > 0)
                        {
                            new MyMessageForm().Information_Message(this, "Follow up date cannot less than visit date. Please enter valid date.");
                            return;
                        }
                    }
                }

                if (is_photo_found)
                {
                    // The cast works because TakePhoto put a bitmap into the view with
                    // SetImageBitmap.
                    Android.Graphics.Bitmap x = ((Android.Graphics.Drawables.BitmapDrawable)img_view.Drawable).Bitmap;

                    var _stream = new System.IO.MemoryStream();
                    x.Compress(Android.Graphics.Bitmap.CompressFormat.Jpeg, 100, _stream);

                    // Convert the stream to a byte array
                    var myBytes = _stream.ToArray();
                    // The image sent is the one produced by ResizeImageAndroid from the bitmap,
                    // with the sizes 300 and 450.
                    var _imageArray = new MyCommon_BLL().ResizeImageAndroid(x, 300, 450);
                    _cbo._img_byte = _imageArray;
                }


                Result_BO _Result_BO = new Result_BO();

                // Shown on the UI thread here and dismissed from the worker thread once the send
                // ends.
                ProgressDialog prodialog = new MyCommon_BLL().Get_ProgressDialog(this, "Sending Please wait...");
                prodialog.Show();
                // The worker first posts the device's current location to the tracking service,
                // then sends the visit; the second result overwrites the first, so only the
                // visit's outcome is reported.
                new System.Threading.Thread(new ThreadStart(async () =>
                {
                    try
                    {
                        try
                        {
                            // A failure anywhere in this location post is ignored so the visit
                            // itself is still sent.
                            LT_Location_BO _lbo = await new GoogleMap_Utility().Get_Current_Location();
                            _lbo._Proc_Option = 1;
                            _lbo._user_id = _me._uid;

                            List<LT_Location_BO> _list_lbo = new List<LT_Location_BO>();
                            _list_lbo.Add(_lbo);

                            _lbo = new GoogleMap_Utility().Get_Location_Object_For_WebService(_list_lbo);

                            // User and options are set again on the object returned by
                            // Get_Location_Object_For_WebService, because that is the object sent.
                            _lbo._user_id = _me._uid;
                            _lbo._Proc_Option = 1;
                            _lbo._data_mode = "1";
                            _Result_BO = await new LT_WebService_Access().Set_LT_Location_Tracking_Ins_Upd_Del(_lbo);
                        }
                        catch (Exception ex)
                        { }

                        _Result_BO = await new LT_WebService_Access().Set_LT_Customer_Visit_Ins_Upd_Del(_cbo);

                        // On success the message is shown and the form reset; on failure the
                        // server's message is shown and the form stays filled for another try.
                        if (_Result_BO._Result == true)
                        {
                            RunOnUiThread(() =>
                            {
                                new MyMessageForm().Succesfull_Message(this, _Result_BO._Message);
                                Initialize_Button();
                            });
                        }
                        else
                        {
                            RunOnUiThread(() =>
                            {
                                new MyMessageForm().Information_Message(this, _Result_BO._Message);
                            });
                        }

                    }
                    catch (Exception ex)
                    { }

                    // Placed after the try so the dialog closes even if the send threw, though no
                    // message is shown then.
                    prodialog.Dismiss();
                })).Start();
            }
            catch (Exception ex)
            { }
        }

        /// <summary>
        /// Fills the location text and coordinates from the device's current position and
        /// recalculates the distance to the chosen customer.
        /// </summary>
        private async void btn_location_Click(object sender, EventArgs e)
        {
            try
            {
                if (new GoogleMap_Utility().Is_Location_Service_ON(this) == false)
                {
                    // With location services off, the user is sent to the system location settings
                    // and this tap ends; they must tap GPS again after turning it on.
                    new MyMessageForm().Information_Message(this, "No Location Found. Please ON your GPS with high accuracy or ON GPS with Google location accuracy. Please go to setting > location >set high accuracy or ON google location accuracy .");
                    try
                    {
                        var intent = new Android.Content.Intent(Android.Provider.Settings.ActionLocationSourceSettings);
                        // NewTask starts the settings screen as a separate task.
                        intent.SetFlags(Android.Content.ActivityFlags.NewTask);
                        this.StartActivity(intent);
                        return;
                    }
                    catch (Exception ex)
                    { return; }
                }

                if (!new MyCommon_BLL().isInternetAviable(this))
                {
                    new MyMessageForm().Information_Message(this, "Please check your internet connection to send data to server.");
                    return;
                }

                ProgressDialog prodialog = new MyCommon_BLL().Get_ProgressDialog(this, "Loading...");

                prodialog.Show();
                new Thread(new ThreadStart(async () =>
                {
                    try
                    {
                        // Runs off the UI thread; every view update below goes through
                        // RunOnUiThread.
                        LT_Location_BO _bl = await new GoogleMap_Utility().Get_Current_Location();

                        RunOnUiThread(() =>
                       {
                           try
                           {
                               // A longitude of "0" counts as no fix, and the user is asked to try
                               // again.
                               if (_bl != null && _bl._longitude != "0")
                               {
                                   et_location.Text = _bl._remark + ", " + "Latitude : " + _bl._latitude + ", " + "Longitude : " + _bl._longitude;
                                   et_lat.Text = _bl._latitude;
                                   et_lng.Text = _bl._longitude;

                                   try
                                   {
                                       // Distance is worked out only when a customer is already
                                       // chosen; otherwise OnActivityResult computes it once one
                                       // is picked.
                                       if (_clist.Count > 0)
                                       {
                                           et_distance.Text = new GoogleMap_Utility().distance(double.Parse(_clist[0]._lat, CultureInfo.InvariantCulture), double.Parse(_clist[0]._lng, CultureInfo.InvariantCulture), double.Parse(et_lat.Text.Trim(), CultureInfo.InvariantCulture), double.Parse(et_lng.Text.Trim(), CultureInfo.InvariantCulture), 'K').ToString();
                                       }
                                   }
                                   catch (Exception ex)
                                   {
                                   }

                               }
                               else
                               {
                                   new MyMessageForm().Information_Message(this, "No Location Found. Please try again.");
                               }

                           }
                           catch (Exception ex)
                           {

                           }
                       });
                    }
                    catch (Exception ex)
                    {
                        RunOnUiThread(() => new MyMessageForm().Information_Message(this, "No Location Found. Please try again."));
                    }
                    // Reached whether the location call succeeded or threw, so the progress
                    // dialog always closes.
                    prodialog.Dismiss();
                })).Start();

            }
            catch (Exception ex)
            {
            }
        }


        /// <summary>
        /// Hides all four action buttons and clears the form; each Initialize_ method below starts
        /// from this state.
        /// </summary>
        private void Invisible_All_Button()
        {
            btn_undo.Visibility = ViewStates.Gone;
            btn_delete.Visibility = ViewStates.Gone;
            btn_send.Visibility = ViewStates.Gone;
            btn_edit.Visibility = ViewStates.Gone;

            clear_form();
        }


        /// <summary>
        /// Default state for a new visit: edit and send visible.
        /// </summary>
        private void Initialize_Button()
        {
            Invisible_All_Button();
            btn_edit.Visibility = ViewStates.Visible;
            btn_send.Visibility = ViewStates.Visible;

            clear_form();
        }


        /// <summary>
        /// New-visit state with undo and send visible and the purpose field editable.
        /// </summary>
        private void Initialize_For_Button_New()
        {
            Invisible_All_Button();

            btn_undo.Visibility = ViewStates.Visible;
            btn_send.Visibility = ViewStates.Visible;
            et_desc.Enabled = true;

            clear_form();
        }

        /// <summary>
        /// Shows undo, edit, delete and send over the form cleared by Invisible_All_Button.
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
