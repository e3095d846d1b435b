/*
 * Android screen for entering a customer record, picking it up again for editing, and sending
 * inserts, updates, deletes and lock changes to a web service. OnCreate runs FindViews, then
 * HandleEvents, then Initial_View: views are bound and the signed-in user's record is read from
 * the local database, click handlers are attached, and then the lookup lists and spinners are
 * filled. Edit opens a search screen (request code 1), whose result fills _cbo and the form; the
 * GPS button opens a map screen (request code 2), whose coordinates are then reverse-geocoded into
 * the address field. Save, delete and lock each ask for confirmation and then call
 * Set_LT_Customer_Ins_Upd_Del with an option code. That method rebuilds a customer object from the
 * form, checks it, and sends it on a background thread. Button visibility sets act as the screen's
 * modes (initial, new, edit).
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Locations;
using Android.OS;
using Android.Provider;
using Android.Views;
using Android.Widget;
using AndroidX.Core.App;
using AndroidX.Core.Content;
using BO;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace ERP
{
    [Activity(Label = "", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.KeyboardHidden)]
    public class LT_Customer_Entry_Activity : Activity
    {
        TextView tv_cid;
        EditText et_customer_name, et_customer_address, et_customer_email, et_customer_mobile, et_contact_person_name,
            et_contact_person_desig, et_contact_person_email, et_contact_person_mobile,
            et_remark, et_gps_latitude, et_gps_longitude;
        Button btn_loc;
        Spinner spinner_customer_location, spinner_officer, spinner_cust_type, spinner_status;
        Button btn_new, btn_edit, btn_send, btn_delete, btn_undo, btn_approve;
        /// <summary>
        /// Each of these four lists is read by index using a spinner's SelectedItemPosition, both
        /// when sending and when restoring a record. Each list must therefore hold the same items,
        /// in the same order, as the adapter of its spinner.
        /// </summary>
        private List<Master_BO> list_cust_loc;
        private List<Master_BO> list_officer;
        private List<Master_BO> list_cust_type;
        private List<Master_BO> list_status;
        int _option;
        /// <summary>
        /// The signed-in user's own record, replaced in FindViews. _customer_image controls the
        /// photo ("0" hides the photo area, "1" makes a photo mandatory), _isadmin shows the lock
        /// button, and _uid/_cc go into every submission.
        /// </summary>
        LT_User_Access_BO _me = new LT_User_Access_BO();
        /// <summary>
        /// The customer last returned by the search screen. Its _st chooses lock or unlock in
        /// Btn_Lock_Click and its _ref builds the image URL. Submissions do not send this object;
        /// they build a new one from the form.
        /// </summary>
        LT_Customer_BO _cbo = new LT_Customer_BO();

        /// <summary>
        /// True only while img_view shows a photo, either taken with the camera or loaded from the
        /// customer's URL. The send step uses it to decide whether to read the bitmap out of
        /// img_view.
        /// </summary>
        bool is_photo_found;
        FFImageLoading.Views.ImageViewAsync img_view;
        Button btn_take_photo;
        Button btn_clear_photo;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            this.ActionBar.Hide();
            // Create your application here  
            SetContentView(Resource.Layout.ERP_LT_Customer_Entry);
            // The order matters: HandleEvents attaches to fields that FindViews assigns, and
            // Initial_View fills spinners found there.
            FindViews();
            HandleEvents();
            Initial_View();
        }

        private void FindViews()
        {
            try
            {
                // Read first because the photo container's visibility depends on it. An exception
                // anywhere in this outer try skips every lookup after it, because the catch below
                // swallows it.
                _me = new DataBase().LT_User_Own_Info_Select();
                if(_me._customer_image == "0")
                {
                    FindViewById<LinearLayout>(Resource.Id.ll_pic_container).Visibility = ViewStates.Gone;
                }

                FindViewById<TextView>(Resource.Id.activity_header).Text = "CUSTOMER ENTRY";
                new MyCommon_BLL().Set_Login_User_Image(FindViewById<ImageView>(Resource.Id.profile_image));
                tv_cid = FindViewById<TextView>(Resource.Id.tv_cid);
                et_customer_name = FindViewById<EditText>(Resource.Id.et_customer_name);
                et_customer_address = FindViewById<EditText>(Resource.Id.et_customer_address);
                et_customer_email = FindViewById<EditText>(Resource.Id.et_customer_email);
                et_customer_mobile = FindViewById<EditText>(Resource.Id.et_customer_mobile);

                et_contact_person_name = FindViewById<EditText>(Resource.Id.et_contact_person_name);
                et_contact_person_desig = FindViewById<EditText>(Resource.Id.et_contact_person_desig);
                et_contact_person_email = FindViewById<EditText>(Resource.Id.et_contact_person_email);
                et_contact_person_mobile = FindViewById<EditText>(Resource.Id.et_contact_person_mobile);

                et_remark = FindViewById<EditText>(Resource.Id.et_remark);
                et_gps_latitude = FindViewById<EditText>(Resource.Id.et_gps_latitude);
                et_gps_longitude = FindViewById<EditText>(Resource.Id.et_gps_longitude);
                btn_loc = FindViewById<Button>(Resource.Id.btn_location);
                spinner_customer_location = FindViewById<Spinner>(Resource.Id.spinner_cust_loc);
                spinner_officer = FindViewById<Spinner>(Resource.Id.spinner_officer);
                spinner_cust_type = FindViewById<Spinner>(Resource.Id.spinner_cust_type);
                spinner_status = FindViewById<Spinner>(Resource.Id.spinner_status);

                btn_edit = FindViewById<Button>(Resource.Id.btn_edit);
                btn_send = FindViewById<Button>(Resource.Id.btn_send);
                btn_delete = FindViewById<Button>(Resource.Id.btn_delete);
                btn_new = FindViewById<Button>(Resource.Id.btn_new);
                btn_undo = FindViewById<Button>(Resource.Id.btn_undo);
                btn_approve = FindViewById<Button>(Resource.Id.btn_approve);

                img_view = FindViewById<FFImageLoading.Views.ImageViewAsync>(Resource.Id.imgView);
                             
                btn_take_photo = FindViewById<Button>(Resource.Id.btn_take_photo);
                btn_clear_photo = FindViewById<Button>(Resource.Id.btn_clear_photo);
                
                // Puts the screen into its initial mode (New and Edit visible, form cleared). This
                // needs all buttons and fields already found above.
                Initialize_Button();
                FindViewById<RelativeLayout>(Resource.Id.main_container_mylayout).RequestFocus();

                try
                {
                    DataBase db = new DataBase();
                    Theme_BO tbo = db.Theme_BO_Select();
                    // The bottom bar is recoloured only when a theme row exists with a non-empty
                    // app name. A colour string that ParseColor rejects throws, and the inner
                    // catch absorbs it so the rest of FindViews still counts as done.
                    if (tbo != null && tbo._app_name != "")
                    {
                        FindViewById<LinearLayout>(Resource.Id.bottom_layout).SetBackgroundColor(Android.Graphics.Color.ParseColor(tbo._bottom_color));
                    }
                }
                catch (Exception ex) { }

            }
            catch (Exception ex) { }
        }

        private void HandleEvents()
        {
            try
            {
                btn_new.Click += Btn_new_Click;
                btn_edit.Click += Btn_edit_Click;
                btn_send.Click += Btn_send_Click;
                btn_delete.Click += Btn_Delete_Click;
                btn_undo.Click += Btn_Undo_Click;
                btn_loc.Click += Btn_Loc_Click;
                // The approve button drives lock and unlock, not a separate approval step.
                btn_approve.Click += Btn_Lock_Click;

                btn_take_photo.Click += btn_Take_Photo_Click;
                btn_clear_photo.Click += Btn_Clear_Photo_Click;
            }
            catch (Exception ex) { }
        }

        private void Initial_View()
        {
            try
            {
                // Each list comes from a fresh TempDatabase_Update call. A failure in any of them
                // skips the spinner loading below.
                list_status = new TempDatabase_Update().Get_Status_List();
                list_cust_loc = new TempDatabase_Update().Get_SalesLocation_List();
                list_cust_type = new TempDatabase_Update().Get_Customer_Type_List();

                list_officer = new TempDatabase_Update().Get_Officer_List();

                // Status and location spinners are filled without being passed list_status and
                // list_cust_loc, while officer and type receive their lists. The index lookups
                // elsewhere rely on the loaders producing the same order as the lists read above.
                new LT_Load_Spinner().Load_Status(this, spinner_status);
                new LT_Load_Spinner().LT_Load_Sales_Location(this, spinner_customer_location);
                new LT_Load_Spinner().LT_Load_User(this, spinner_officer, list_officer);
                new LT_Load_Spinner().LT_Load_Common_Spinner(this, spinner_cust_type, list_cust_type);


            }
            catch (Exception ex) { }
        }

        /// <summary>
        /// Reverse-geocodes the coordinates and overwrites the address field, including anything
        /// the user typed. Parsing with InvariantCulture means "23.81" is read with a dot even on
        /// devices whose locale uses a comma. A parse error or null result is swallowed and the
        /// address is left unchanged. Callers do not await it, so they carry on before the address
        /// arrives.
        /// </summary>
        private async Task Update_Address(string _lat, string _lng)
        {
            try
            {              
                LT_Location_BO lbo = await new GoogleMap_Utility().Get_Address_From_Location(double.Parse(_lat, CultureInfo.InvariantCulture), double.Parse(_lng, CultureInfo.InvariantCulture));
                et_customer_address.Text = lbo._remark;           

            }
            catch(Exception ex) { }
        }

        /// <summary>
        /// Only reachable after Populate_Customer_Info has shown the button to an admin. If _st
        /// upper-cases to "LOCK" the prompt reads "unlock" and option 5 is sent; otherwise it reads
        /// "lock" and option 4 is sent. For example, "lock" becomes "LOCK", so the prompt is "Do
        /// you want to unlock ?" and option 5 is sent.
        /// </summary>
        private void Btn_Lock_Click(object sender, EventArgs e)
        {
            try
            {
                Android.App.AlertDialog.Builder alert = new Android.App.AlertDialog.Builder(this);
                View view = LayoutInflater.Inflate(Resource.Layout.ERP_CommonDialog2Btn, null);
                Button btn_yes = view.FindViewById<Button>(Resource.Id.btn_yes_cmd_dialog);
                Button btn_no = view.FindViewById<Button>(Resource.Id.btn_no_cmd_dialog);
                TextView tv1 = view.FindViewById<TextView>(Resource.Id.activity_header);
                TextView tv2 = view.FindViewById<TextView>(Resource.Id.tv_title_message);

                tv1.Text = "Info";
                // A null _st throws here, and the catch below drops the click with no dialog.
                tv2.Text = "Do you want to " + (_cbo._st.ToUpper() == "LOCK" ?"unlock":"lock")  + " ?"; 

                alert.SetView(view);

                Android.App.AlertDialog ad = alert.Create();
                ad.Show();

                btn_yes.Click += (a, b) =>
                {
                    // Disabling Yes stops a second tap on the same dialog from sending twice. Each
                    // click of the screen button builds a new dialog with fresh handlers.
                    btn_yes.Enabled = false;
                    ad.Hide();
                    Set_LT_Customer_Ins_Upd_Del(_cbo._st.ToUpper() == "LOCK" ? 5 : 4);

                };

                btn_no.Click += (a, b) =>
                {
                    ad.Hide();
                };
            }
            catch (Exception ex) { }
        }

        private void Btn_send_Click(object sender, EventArgs e)
        {
            try
            {
                // Only latitude is checked. The GPS flows always fill both fields together.
                if(et_gps_latitude.Text.Trim() == "")
                {
                    new MyMessageForm().Information_Message(this, "Please add GPS location for customer from GPS button.");
                    return;
                }

                Android.App.AlertDialog.Builder alert = new Android.App.AlertDialog.Builder(this);
                View view = LayoutInflater.Inflate(Resource.Layout.ERP_CommonDialog2Btn, null);
                Button btn_yes = view.FindViewById<Button>(Resource.Id.btn_yes_cmd_dialog);
                Button btn_no = view.FindViewById<Button>(Resource.Id.btn_no_cmd_dialog);
                TextView tv1 = view.FindViewById<TextView>(Resource.Id.activity_header);
                TextView tv2 = view.FindViewById<TextView>(Resource.Id.tv_title_message);

                tv1.Text = "Info";
                tv2.Text = "Do you want to save ?";

                alert.SetView(view);

                Android.App.AlertDialog ad = alert.Create();
                ad.Show();

                btn_yes.Click += (a, b) =>
                {
                    btn_yes.Enabled = false;
                    ad.Hide();
                    // An empty customer id means the record has not been stored yet, so option 1
                    // is used; a loaded record has an id and gets option 2.
                    Set_LT_Customer_Ins_Upd_Del(tv_cid.Text == "" ? 1 : 2);

                };

                btn_no.Click += (a, b) =>
                {
                    ad.Hide();
                };
            }
            catch (Exception ex) { }
        }

        private void Btn_Delete_Click(object sender, EventArgs e)
        {
            try
            {
                // Delete checks connectivity before asking. Save and lock do not check it here.
                if (!new MyCommon_BLL().isInternetAviable(this))
                {
                    new MyMessageForm().Information_Message(this, "Please check your internet connection to send data to server.");
                    return;
                }

                Android.App.AlertDialog.Builder alert = new Android.App.AlertDialog.Builder(this);
                View view = LayoutInflater.Inflate(Resource.Layout.ERP_CommonDialog2Btn, null);
                Button btn_yes = view.FindViewById<Button>(Resource.Id.btn_yes_cmd_dialog);
                Button btn_no = view.FindViewById<Button>(Resource.Id.btn_no_cmd_dialog);
                TextView tv1 = view.FindViewById<TextView>(Resource.Id.activity_header);
                TextView tv2 = view.FindViewById<TextView>(Resource.Id.tv_title_message);

                tv1.Text = "Delete Info";
                tv2.Text = "Do you want to delete ?";

                alert.SetView(view);

                Android.App.AlertDialog ad = alert.Create();
                ad.Show();


                btn_yes.Click += (a, b) =>
                {
                    btn_yes.Enabled = false;
                    ad.Hide();
                    // Delete goes through the same form validation in Set_LT_Customer_Ins_Upd_Del
                    // as a save. It needs a name, valid spinner selections and, when photos are
                    // mandatory, a displayed photo.
                    Set_LT_Customer_Ins_Upd_Del(3);

                };

                btn_no.Click += (a, b) =>
                {
                    ad.Hide();
                };
            }
            catch (Exception ex) { }
        }

        private void Btn_edit_Click(object sender, EventArgs e)
        {
            try
            {
                // Request code 1 is what OnActivityResult uses to treat the reply as a chosen
                // customer.
                Intent intent = new Intent(this, typeof(LT_Customer_Search_Activity));
                intent.PutExtra("option", 1);
                StartActivityForResult(intent, 1);
            }
            catch (Exception ex) { }
        }

        private void Btn_Loc_Click(object sender, EventArgs e)
        {
            try
            {
                // With location services off, the user is told and sent to the system location
                // settings, and nothing else happens on this tap.
                if (!new GoogleMap_Utility().Is_Location_Service_ON(this))
                {
                    new MyMessageForm().Information_Message(this, "No Location Found. Please ON your GPS with high accuracy or ON GPS with Google location accuracy. Please go to setting > location >set high accuracy or ON google location accuracy .");
                    try
                    {
                        Intent intent = new Intent(Android.Provider.Settings.ActionLocationSourceSettings);
                        intent.SetFlags(ActivityFlags.NewTask);
                        StartActivity(intent);
                    }
                    catch (Exception ex) { }
                    return;
                }

                // With no coordinates yet, a current fix is fetched first to centre the map. With
                // existing coordinates, the map opens on them directly.
                if (et_gps_latitude.Text.Trim() == "")
                {
                    Android.App.ProgressDialog prodialog = new MyCommon_BLL().Get_ProgressDialog(this, "Loading GPS location...");
                    try
                    {
                        prodialog.Show();

                        // The thread only starts the async delegate. After its first await, work
                        // continues off the UI thread, which is why the intent is built inside
                        // RunOnUiThread.
                        new Thread(new ThreadStart(async delegate
                        {
                            try
                            {
                                LT_Location_BO lbo = await new GoogleMap_Utility().Get_Latitude_Longitude();
                                RunOnUiThread(() =>
                                {
                                    // A null result or a longitude of "0" counts as no fix, and
                                    // the map is not opened.
                                    if (lbo != null && lbo._longitude != "0")
                                    {
                                        LT_User_BO ubo = new LT_User_BO();
                                        ubo._nm = et_customer_name.Text;
                                        Intent intent = new Intent(this, typeof(LT_Location_LatLng_On_Map_Activity));
                                        intent.PutExtra("LT_User_BO", Newtonsoft.Json.JsonConvert.SerializeObject(ubo));
                                        // The fields are read again at callback time, so
                                        // coordinates entered meanwhile take precedence over the
                                        // fetched fix.
                                        intent.PutExtra("lat", et_gps_latitude.Text.Trim() == "" ? lbo._latitude : et_gps_latitude.Text.Trim());
                                        intent.PutExtra("lng", et_gps_longitude.Text.Trim() == "" ? lbo._longitude : et_gps_longitude.Text.Trim());
                                        StartActivityForResult(intent, 2);

                                    }

                                });
                            }
                            catch (Exception ex) { }
                            // Runs whether or not the fetch succeeded, so the progress dialog
                            // never stays open after an exception.
                            prodialog.Dismiss();

                        })).Start();
                    }
                    catch { }
                }
                else
                {
                    LT_User_BO ubo = new LT_User_BO();
                    ubo._nm = et_customer_name.Text;
                    Intent intent = new Intent(this, typeof(LT_Location_LatLng_On_Map_Activity));
                    intent.PutExtra("LT_User_BO", Newtonsoft.Json.JsonConvert.SerializeObject(ubo));
                    intent.PutExtra("lat", et_gps_latitude.Text.Trim());
                    intent.PutExtra("lng", et_gps_longitude.Text.Trim());
                    // Request code 2 returns "lat" and "lng" strings from the map screen to
                    // OnActivityResult.
                    StartActivityForResult(intent, 2);
                }
            }
            catch (Exception ex) { }
        }

        private void Btn_Undo_Click(object sender, EventArgs e)
        {
            // Resets to the initial mode and clears the form, dropping unsent edits and any photo.
            Initialize_Button();
        }

        /// <summary>
        /// Unlike the GPS button, New writes the fetched fix straight into the fields and the
        /// address, without opening the map.
        /// </summary>
        private async void Btn_new_Click(object sender, EventArgs e)
        {
            try
            {
                if (!new GoogleMap_Utility().Is_Location_Service_ON(this))
                {
                    new MyMessageForm().Information_Message(this, "No Location Found. Please ON your GPS with high accuracy or ON GPS with Google location accuracy. Please go to setting > location >set high accuracy or ON google location accuracy .");
                    try
                    {
                        Intent intent = new Intent(Android.Provider.Settings.ActionLocationSourceSettings);
                        intent.SetFlags(ActivityFlags.NewTask);
                        StartActivity(intent);
                    }
                    catch (Exception ex) { }
                    return;
                }

                // Switches to new mode, which clears the form through Invisible_All_Button. The
                // coordinate check below therefore normally finds the fields empty.
                Initialize_For_Button_New();
                if (et_gps_latitude.Text.Trim() != "")
                {
                    return;
                }

                Android.App.ProgressDialog prodialog = new MyCommon_BLL().Get_ProgressDialog(this, "Loading GPS location...");
                try
                {
                    prodialog.Show();

                    new Thread(new ThreadStart(async delegate
                    {
                        try
                        {
                            LT_Location_BO bo = await new GoogleMap_Utility().Get_Latitude_Longitude();

                            // The same "no fix" rule as the GPS button: null or longitude "0"
                            // leaves the fields empty.
                            if (bo != null && bo._longitude != "0")
                            {
                                RunOnUiThread(() =>
                                {
                                    Load_GPS_Info(bo);
                                });
                            }
                        }
                        catch (Exception ex) { }
                        // Dismissed after the fetch, whether it succeeded or failed. The UI update
                        // is queued separately through RunOnUiThread.
                        prodialog.Dismiss();

                    })).Start();
                }
                catch { }

                
            }
            catch (Exception ex) { }
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            try
            {
                base.OnActivityResult(requestCode, resultCode, data);

                // Edit mode is set before populating, because Invisible_All_Button clears the
                // form. Reversing these two steps would wipe the loaded record.
                if (requestCode == 1 && resultCode == Result.Ok)
                {
                    Initialize_For_Edit();
                    _option = data.GetIntExtra("option", 0);
                    // The search screen passes the customer as JSON under "LT_Customer_BO". A
                    // missing extra or a null data intent throws, and the outer catch absorbs it.
                    _cbo = Newtonsoft.Json.JsonConvert.DeserializeObject<LT_Customer_BO>(data.GetStringExtra("LT_Customer_BO"));
                    Populate_Customer_Info();
                }
                if (requestCode == 2 && resultCode == Result.Ok)
                {
                    et_gps_latitude.Text = data.GetStringExtra("lat");
                    et_gps_longitude.Text = data.GetStringExtra("lng");
                    // Coordinates from the map are stored as text exactly as returned, and then
                    // resolved into the address.
                    Update_Address(et_gps_latitude.Text, et_gps_longitude.Text);
                }

            }
            catch (Exception ex)
            {
            }

        }
        private void btn_Take_Photo_Click(object sender, EventArgs e)
        {
            try
            {
                
                try
                {
                    // Permission is requested under code 1 when not yet granted. TakePhoto is
                    // called straight after, without waiting for the user's answer.
                    if (ContextCompat.CheckSelfPermission(Android.App.Application.Context, Android.Manifest.Permission.Camera) != Android.Content.PM.Permission.Granted)
                    {
                        ActivityCompat.RequestPermissions(
                                        this,
                                        new String[] { Android.Manifest.Permission.Camera },
                                        1);
                    }
                    
                }
                catch (Exception ex)
                {
                }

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
                // The bitmap stays attached to img_view. Setting the flag false is what makes the
                // send step ignore it and apply the mandatory-photo rule.
                is_photo_found = false;
            }
            catch (Exception ex) { }
        }

        /// <summary>
        /// Takes a full-size photo at quality 100 through the Media plugin, saving it under a fixed
        /// file name. Cancelling the camera returns null, and the current image is left as it was.
        /// The file is read back and decoded into a bitmap. The old drawable is cleared before the
        /// new bitmap is set.
        /// </summary>
        private async void TakePhoto()
        {
            try
            {
                await Plugin.Media.CrossMedia.Current.Initialize();

                var media_object = Plugin.Media.CrossMedia.Current;


                var file = await media_object.TakePhotoAsync(new Plugin.Media.Abstractions.StoreCameraMediaOptions
                {
                    PhotoSize = Plugin.Media.Abstractions.PhotoSize.Full,
                    CompressionQuality = 100,
                    Name = "my_bill.jpg",
                    Directory = "sample"
                });
                if (file == null)
                    return;

                byte[] _array = System.IO.File.ReadAllBytes(file.Path);
                Android.Graphics.Bitmap bitmap = Android.Graphics.BitmapFactory.DecodeByteArray(_array, 0, _array.Length);

                try
                {
                    img_view.Visibility = ViewStates.Visible;
                    img_view.SetImageDrawable(null);
                    img_view.DestroyDrawingCache();
                }
                catch (Exception ex) { }

                img_view.SetImageBitmap(bitmap);
                // From here on, the send step will read this bitmap out of img_view as a
                // BitmapDrawable.
                is_photo_found = true;


            }
            catch (Exception ex)
            { }
        }

        /// <summary>
        /// Clears the form, copies _cbo's fields in, shows the lock button for admins, and selects
        /// each spinner by code. A failure in the first block still lets the image block below run.
        /// </summary>
        private void Populate_Customer_Info()
        {
            try
            {
                clear_form();

                tv_cid.Text = this._cbo._cid;
                et_customer_name.Text = _cbo._cnm;
                et_customer_address.Text = _cbo._cad;
                et_customer_email.Text = _cbo._cem;
                et_customer_mobile.Text = _cbo._cmo;

                et_contact_person_name.Text = _cbo._pnm;
                et_contact_person_desig.Text = _cbo._pdg;
                et_contact_person_email.Text = _cbo._pem;
                et_contact_person_mobile.Text = _cbo._pmo;
                et_remark.Text = _cbo._rem;
                et_gps_latitude.Text = _cbo._lat;
                et_gps_longitude.Text = _cbo._lng;

                if (new MyCommon_BLL().Convert_Bool_Value(_me._isadmin))
                {
                    btn_approve.Visibility = ViewStates.Visible;
                    // The grey icon marks an already locked record; the other icon marks an
                    // unlocked one.
                    if (_cbo._st.ToUpper() == "LOCK")
                    {
                        btn_approve.SetBackgroundResource(Resource.Drawable.ic_lock_gray);
                    }
                    else
                    {
                        btn_approve.SetBackgroundResource(Resource.Drawable.ic_lock_with_bg);
                    }

                }

                // Picks the first list entry whose _Code equals the stored code. For example, if
                // _lid matches list_cust_loc[3]._Code, position 3 is selected. With no match the
                // spinner keeps its current selection, and a null stored code throws, skipping the
                // remaining spinners.
                for (int i = 0; i < list_cust_loc.Count; i++)
                {
                    if (_cbo._lid.Equals(list_cust_loc[i]._Code))
                    {
                        spinner_customer_location.SetSelection(i);
                        break;
                    }
                }

                for (int i = 0; i < list_officer.Count; i++)
                {
                    if (_cbo._oid.Equals(list_officer[i]._Code))
                    {
                        spinner_officer.SetSelection(i);
                        break;
                    }
                }

                for (int i = 0; i < list_status.Count; i++)
                {
                    if (_cbo._st_a.Equals(list_status[i]._Code))
                    {
                        spinner_status.SetSelection(i);
                        break;
                    }
                }

                for (int i = 0; i < list_cust_type.Count; i++)
                {
                    if (_cbo._ctype.Equals(list_cust_type[i]._Code))
                    {
                        spinner_cust_type.SetSelection(i);
                        break;
                    }
                }

            }
            catch (Exception ex) { }

            // The photo is hidden and the flag reset first, so a customer without an image never
            // shows the previous one. The flag is set true before the image finishes loading.
            try
            {
                var Url = new MyCommon_BLL().Get_Customer_Image_URL(_cbo._ref);
                img_view.Visibility = ViewStates.Gone;
                is_photo_found = false;
                if (new MyCommon_BLL().Is_URL_Exists(Url))
                {
                    is_photo_found = true;
                    img_view.Visibility = ViewStates.Visible;
                    new ImageHelper().Set_Image_FromUrl_Async(Url, img_view);
                }
            }
            catch (Exception ex) { }
        }

        /// <summary>
        /// Resets text fields and the photo only. Spinner selections are kept.
        /// </summary>
        private void clear_form()
        {
            try
            {
                tv_cid.Text = "";
                et_customer_name.Text = "";
                et_customer_address.Text = "";
                et_customer_email.Text = "";
                et_customer_mobile.Text = "";

                et_contact_person_name.Text = "";
                et_contact_person_desig.Text = "";
                et_contact_person_email.Text = "";
                et_contact_person_mobile.Text = "";
                et_remark.Text = "";
                et_gps_latitude.Text = "";
                et_gps_longitude.Text = "";

                is_photo_found = false;
                img_view.Visibility = ViewStates.Gone;
            }
            catch(Exception ex) { }
        }

        /// <summary>
        /// Option codes come from the callers: 1 or 2 from save, 3 from delete, 4 or 5 from lock.
        /// Every option builds the record from the current form and goes through the same checks.
        /// </summary>
        private async void Set_LT_Customer_Ins_Upd_Del(int Option)
        {
            try
            {

                // The check is on the untrimmed text; the value actually sent is trimmed below.
                if (et_customer_name.Text == "")
                {
                    new MyMessageForm().Information_Message(this, "Please eneter customer name.");
                    return;
                }

                LT_Customer_BO cbo = new LT_Customer_BO();
                cbo._cid = tv_cid.Text.Trim();
                cbo._cc = _me._cc.ToString();
                cbo._cnm = et_customer_name.Text.Trim();
                cbo._cad = et_customer_address.Text.Trim();
                cbo._cem = et_customer_email.Text.Trim();
                cbo._cmo = et_customer_mobile.Text.Trim();
                cbo._pnm = et_contact_person_name.Text.Trim();
                cbo._pdg = et_contact_person_desig.Text.Trim();
                cbo._pem = et_contact_person_email.Text.Trim();
                cbo._pmo = et_contact_person_mobile.Text.Trim();
                cbo._rem = et_remark.Text.Trim();
                cbo._lat = et_gps_latitude.Text.Trim();
                cbo._lng = et_gps_longitude.Text.Trim();
                cbo._uid = _me._uid;
                cbo._op = Option.ToString();


                // A position of -1 (nothing selected), a position past the end of the list, or a
                // null list throws here. That is reported as a missing selection and stops the
                // send.
                try
                {
                    cbo._lid = list_cust_loc[spinner_customer_location.SelectedItemPosition]._Code;
                }
                catch (Exception ex)
                {
                    new MyMessageForm().Information_Message(this, "Please select customer location.");
                    return;
                }

                try
                {
                    cbo._oid = list_officer[spinner_officer.SelectedItemPosition]._Code;
                }
                catch (Exception ex)
                {
                    new MyMessageForm().Information_Message(this, "Please select officer.");
                    return;
                }

                try
                {
                    cbo._st = list_status[spinner_status.SelectedItemPosition]._Code;
                }
                catch (Exception ex)
                {
                    new MyMessageForm().Information_Message(this, "Please select customer status.");
                    return;
                }

                try
                {
                    cbo._ctype = list_cust_type[spinner_cust_type.SelectedItemPosition]._Code;
                }
                catch (Exception ex)
                {
                    new MyMessageForm().Information_Message(this, "Please select customer type.");
                    return;
                }

                // The displayed bitmap is resized through ResizeImageAndroid with 300 and 400
                // before being attached.
                if (is_photo_found)
                {
                    Android.Graphics.Bitmap bm = ((Android.Graphics.Drawables.BitmapDrawable)this.img_view.Drawable).Bitmap;

                    MemoryStream stream = new MemoryStream();
                    bm.Compress(Android.Graphics.Bitmap.CompressFormat.Jpeg, 100, stream);
                    var ss = stream.ToArray();
                    byte[] _img = new MyCommon_BLL().ResizeImageAndroid(bm, 300, 400);
                    cbo._img_byte = _img;
                    // An empty image blocks the send only when photos are mandatory ("1").
                    // Otherwise the empty bytes are sent as they are.
                    if ((cbo._img_byte.Length == 0 || cbo._img_byte == null) && _me._customer_image == "1")
                    {
                        new MyMessageForm().Information_Message(this, "No picture found. Please add picture to register customer.");
                        return;
                    }

                }
                else if(_me._customer_image == "1")
                {
                    new MyMessageForm().Information_Message(this, "No picture found. Please add picture to register customer.");
                    return;
                }

                
                Android.App.ProgressDialog prodialog = new MyCommon_BLL().Get_ProgressDialog(this, "Sending...");
                try
                {
                    prodialog.Show();

                    // Two calls run in sequence: first a location-tracking record for the user,
                    // then the customer itself. The tracking call's errors are swallowed so the
                    // customer is still sent, and rbo is overwritten by the customer result.
                    new Thread(new ThreadStart(async delegate
                    {
                        try
                        {

                            Result_BO rbo = new Result_BO();

                            try
                            {
                                // The current location is converted into the web-service format
                                // with option 1 and data mode "1". _user_id and _Proc_Option are
                                // set again on the converted object because the conversion returns
                                // a new one.
                                LT_Location_BO lbo = await new GoogleMap_Utility().Get_Current_Location();


                                lbo._Proc_Option = 1;
                                lbo._user_id = _me._uid;

                                List<LT_Location_BO> llbo = new List<LT_Location_BO>();
                                llbo.Add(lbo);

                                lbo = new GoogleMap_Utility().Get_Location_Object_For_WebService(llbo);
                                lbo._user_id = _me._uid;

                                lbo._Proc_Option = 1;
                                lbo._data_mode = "1";

                                rbo = await new LT_WebService_Access().Set_LT_Location_Tracking_Ins_Upd_Del(lbo);
                            }
                            catch (Exception ex) { }

                            rbo = await new LT_WebService_Access().Set_LT_Customer_Ins_Upd_Del(cbo);

                            // A null result throws here, and the catch closes the progress dialog
                            // without a message.
                            if (rbo._Result)
                            {
                                RunOnUiThread(() =>
                                {
                                    new MyMessageForm().Succesfull_Message(this, rbo._Message);
                                    // On success the screen goes back to initial mode with a
                                    // cleared form. On failure the form is kept so the user can
                                    // retry.
                                    this.Initialize_Button();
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
                        catch (Exception ex) { }
                        prodialog.Dismiss();

                    })).Start();
                }
                catch { }
            }
            catch { }
        }

        /// <summary>
        /// Touches views, so callers must run it on the UI thread, as Btn_new_Click does through
        /// RunOnUiThread.
        /// </summary>
        private void Load_GPS_Info(LT_Location_BO bo)
        {
            et_gps_latitude.Text = bo._latitude;
            et_gps_longitude.Text = bo._longitude;
            Update_Address(et_gps_latitude.Text, et_gps_longitude.Text);
        }

        /// <summary>
        /// Every mode setter starts here, so switching mode always hides all actions and clears the
        /// form first.
        /// </summary>
        private void Invisible_All_Button()
        {
            btn_new.Visibility = ViewStates.Gone;

            btn_undo.Visibility = ViewStates.Gone;
            btn_delete.Visibility = ViewStates.Gone;
            btn_send.Visibility = ViewStates.Gone;
            btn_edit.Visibility = ViewStates.Gone;
            btn_approve.Visibility = ViewStates.Gone;

            clear_form();
        }

        /// <summary>
        /// Initial mode: only New and Edit are offered.
        /// </summary>
        private void Initialize_Button()
        {
            Invisible_All_Button();
            btn_new.Visibility = ViewStates.Visible;

            btn_edit.Visibility = ViewStates.Visible;

            clear_form();

        }

        /// <summary>
        /// New mode: Undo returns to initial mode and Send saves. No id exists yet, so Send uses
        /// option 1.
        /// </summary>
        private void Initialize_For_Button_New()
        {
            Invisible_All_Button();

            btn_undo.Visibility = ViewStates.Visible;
            btn_send.Visibility = ViewStates.Visible;
        }

        /// <summary>
        /// Edit mode. The lock button is not shown here; Populate_Customer_Info adds it afterwards
        /// for admins.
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
