/*
 * Lets the signed-in user view and edit their own profile and photo, then sends the changes to the
 * web service. OnCreate loads the stored user record into _me and clears the form. A web lookup on
 * a worker thread then fills the form. A new photo comes from the camera followed by a crop, or
 * from the gallery, and arrives through OnActivityResult, which sets is_photo_changed. Sending
 * asks for confirmation, builds the record with Get_User_Object and posts it on a worker thread.
 * On success it refreshes the stored user image.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Provider;
using Android.Views;
using Android.Widget;
using FFImageLoading.Views;

namespace ERP
{
    [Activity(Label = "User Setup", ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]
    public class LT_User_Setup_Own_Activity : Activity
    {
        #region -------------- Global Variable Declared -----------
        /// <summary>
        /// Replaced in FindViews by the stored own-user record. Its _uid and _cc key the web lookup
        /// and the outgoing record, and it is rewritten to the local table after a successful send.
        /// </summary>
        BO.LT_User_Access_BO _me = new BO.LT_User_Access_BO();

        int _img_option = 1;
        TextView tv_user_id;
        EditText et_f_name, et_email, et_mobile;

        ImageViewAsync _user_image;
        Button btn_camera, btn_gallery, btn_nothing, btn_send;

        /// <summary>
        /// uri and file point at the camera output file created in btn_camera_Click, and uri is
        /// what Crop_Image crops. is_photo_changed decides whether Get_User_Object attaches an
        /// image.
        /// </summary>
        Android.Net.Uri uri; Java.IO.File file; bool is_photo_changed;
        #endregion

        #region -------------- Application Override Event -----------
        protected override void OnCreate(Bundle savedInstanceState)
        {
            ActionBar.Hide();
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.LT_User_Setup_Own_Layout);
            // The order matters: FindViews loads _me and the view fields that Initial_View reads,
            // and the handlers are attached last.
            FindViews();
            Initial_View();
            HandleEvents();
        }
        #endregion

        #region -------------- Activity Specific Function -----------
        void FindViews()
        {
            // Read before any view is touched, so _me is ready for Initial_View and
            // Get_User_Object.
            _me = new DataBase().LT_User_Own_Info_Select();
            //------------ Toolbar setup -------------
            FindViewById<TextView>(Resource.Id.toolbar_title).Text = "OFFICER SETUP";
            new MyCommon_BLL().Set_Login_User_Image(FindViewById<ImageView>(Resource.Id.toolbar_image));
            //----------------------------------------
            tv_user_id = FindViewById<TextView>(Resource.Id.tv_user_id);
            et_f_name = FindViewById<EditText>(Resource.Id.et_f_name);
            et_email = FindViewById<EditText>(Resource.Id.et_email);
            et_mobile = FindViewById<EditText>(Resource.Id.et_mobile);

            _user_image = FindViewById<ImageViewAsync>(Resource.Id.user_image);
            btn_camera = FindViewById<Button>(Resource.Id.btn_camera);
            btn_gallery = FindViewById<Button>(Resource.Id.btn_gallery);
            btn_nothing = FindViewById<Button>(Resource.Id.btn_nothing);
            btn_send = FindViewById<Button>(Resource.Id.btn_send);


            // Blanks the four fields before the background lookup refills them.
            Clear_View();
            FindViewById<RelativeLayout>(Resource.Id.my_main_layout).RequestFocus();
            try
            {
                var db = new DataBase(); var _paint_bo = db.Theme_BO_Select();
                // The colour is applied only when a theme row exists with a non-empty app name. A
                // colour string that Color.ParseColor rejects throws and is swallowed by the empty
                // catch.
                if (_paint_bo != null && _paint_bo._app_name != "")
                {
                    FindViewById<LinearLayout>(Resource.Id.linearLayout1).SetBackgroundColor(Color.ParseColor(_paint_bo._bottom_color));
                }
            }
            catch (Exception) { }
        }

        void Initial_View()
        {
            try
            {
                _user_image.SetImageResource(Resource.Drawable.user_default_icon);
                btn_send.Visibility = ViewStates.Visible;
                // Shows the locally stored id at once, before the lookup returns.
                tv_user_id.Text = _me._uid;
                // Makes a web request and then a HEAD request on a worker thread; any failure,
                // including an empty result list, leaves the cleared fields as they are.
                Populate_User_Information();
            }
            catch (Exception) { }
        }

        void HandleEvents()
        {
            try
            {
                btn_send.Click += Btn_send_Click;

                btn_camera.Click += btn_camera_Click;
                btn_gallery.Click += Btn_gallery_Click;
                btn_nothing.Click += Btn_nothing_Click;

                _user_image.Click += _user_image_Click;
            }
            catch (Exception) { }
        }
        #endregion

        #region ---------------- Button Event --------------
        /// <summary>
        /// Builds a yes/no dialog from the Msg layout. Only Yes goes on to Set_Officer_Information,
        /// and the dialog is hidden either way.
        /// </summary>
        void Btn_send_Click(object sender, EventArgs e)
        {
            try
            {
                var dialogBuilder = new Android.App.AlertDialog.Builder(this);
                Android.Views.View promptView = LayoutInflater.Inflate(Resource.Layout.Msg, null);

                var btn_yes = promptView.FindViewById<Button>(Resource.Id.btn_yes);
                var btn_no = promptView.FindViewById<Button>(Resource.Id.btn_no);
                var tv_title = promptView.FindViewById<TextView>(Resource.Id.toolbar_title);
                var tv_message = promptView.FindViewById<TextView>(Resource.Id.textView5);
                tv_title.Text = "Send Info";
                tv_message.Text = "Do you want to send ?";

                dialogBuilder.SetView(promptView);
                var alert = dialogBuilder.Create();
                alert.Show();

                btn_yes.Click += (a, b) =>
                {
                    alert.Hide();
                    Set_Officer_Information();
                };

                btn_no.Click += (a, b) =>
                {
                    alert.Hide();
                };

            }
            catch (Exception) { }
        }

        /// <summary>
        /// Validates on the UI thread, then runs the web call on a new thread while the progress
        /// dialog shows. Every user message is posted back with RunOnUiThread.
        /// </summary>
        async void Set_Officer_Information()
        {
            var rbo = new BO.Result_BO();
            var bo = Get_User_Object();
            // Checks run in order and stop at the first failure: full name, then mobile, then
            // email. An empty email passes, and a non-empty one must pass my_IsValid_EmailAddress.
            if (bo._fn == "")
            {
                new MyMessageForm().Information_Message(this,"Please enter full name."); return;
            }
            if (bo._mob == "")
            {
                new MyMessageForm().Information_Message(this, "Please enter your mobile number."); return;
            }
            if (new MyCommon_BLL().my_IsValid_EmailAddress(bo._em) == false && bo._em != "")
            {
                new MyMessageForm().Information_Message(this,"Please enter valid email address."); return;
            }

            var prodialog = new MyCommon_BLL().Get_ProgressDialog(this, "Sending Please wait...");
            try
            {
                prodialog.Show();
                // The blocking web call and image download run here so the UI thread stays free.
                Thread thread = new Thread(async delegate ()
                {
                    try
                    {
                        // rbo carries _Result and, on failure, the server's _Message, which is
                        // shown unchanged.
                        rbo = new LT_WebService_Access().Set_Lt_User_Ins_Upd_Del(bo);
                        if (rbo._Result == true)
                        {
                            // On success the user's image is fetched again, on this thread, and
                            // the local user table is wiped and rewritten with _me, so the toolbar
                            // picture follows the new photo. A failed download skips that refresh
                            // but the success message still shows.
                            try
                            {
                                using (var webClient = new System.Net.WebClient())
                                {
                                    byte[] imageBytes = webClient.DownloadData(new Uri(new MyCommon_BLL().Get_User_Image_URL(_me)));
                                    // Only the image bytes of _me change here. The name, email and
                                    // mobile just sent are not copied into it before it is stored.
                                    _me._user_image = imageBytes;
                                    new DataBase().LT_User_Access_BO_Delete_All();
                                    new DataBase().LT_User_Access_BO_Insert(_me);
                                }
                            }
                            catch { }
                            this.RunOnUiThread(() => {
                                new MyMessageForm().Succesfull_Message(this, "Information Saved Successfully.");
                            });
                        }
                        else
                        {
                            this.RunOnUiThread(() =>
                            {
                                new MyMessageForm().Information_Message(this, rbo._Message);
                            });
                        }
                    }
                    catch (Exception) { }
                    // Runs after both branches and after a swallowed exception, so the dialog
                    // closes in every case.
                    prodialog.Dismiss();

                });
                //start the thread!
                thread.Start();
            }
            catch { }
        }
        #endregion

        #region --------------- Function & Event -------------
        /// <summary>
        /// Uses request code 0. OnActivityResult answers it by starting the crop, so a camera photo
        /// is only shown after cropping.
        /// </summary>
        void btn_camera_Click(object sender, EventArgs e)
        {
            try
            {
                Intent intent = new Intent(MediaStore.ActionImageCapture);
                // Creates a new GUID-named file in the external storage root on every tap. The uri
                // field is overwritten, so Crop_Image works on the latest capture.
                file = new Java.IO.File(Android.OS.Environment.ExternalStorageDirectory, "file_" + Guid.NewGuid().ToString());
                uri = Android.Net.Uri.FromFile(file);
                intent.PutExtra(MediaStore.ExtraOutput, uri);
                intent.PutExtra("return-data", true);

                StartActivityForResult(intent, 0);
            }
            catch (Exception ex)
            {
                new MyMessageForm().Information_Message(this, "Camera " + ex.Message);
            }
        }
        void Btn_gallery_Click(object sender, EventArgs e)
        {
            try
            {
                Intent imageIntent = new Intent(Intent.ActionPick, MediaStore.Images.Media.ExternalContentUri);
                // Uses request code 2. The picked content URI is shown directly, without cropping.
                StartActivityForResult(Intent.CreateChooser(imageIntent, "Select photo"), 2);
            }
            catch (Exception) { }
        }
        /// <summary>
        /// Puts the default icon back in the view. is_photo_changed is left as it is.
        /// </summary>
        void Btn_nothing_Click(object sender, EventArgs e)
        {
            try
            {
                _user_image.SetImageResource(Resource.Drawable.user_default_icon);
            }
            catch (Exception) { }
        }
        /// <summary>
        /// Tapping the picture reruns the crop on uri, which is only set by btn_camera_Click.
        /// </summary>
        void _user_image_Click(object sender, EventArgs e)
        {
            Crop_Image();
        }
        void Crop_Image()
        {
            try
            {
                Intent cropIntent = new Intent("com.android.camera.action.CROP");
                cropIntent.SetDataAndType(uri, "image/*");
                cropIntent.PutExtra("crop", "true");
                cropIntent.PutExtra("aspectX", 1);
                cropIntent.PutExtra("aspectY", 1);
                // Asks for a 150 by 200 output. Get_User_Object later resizes whatever is shown to
                // 130 by 160 before sending.
                cropIntent.PutExtra("outputX", 150);
                cropIntent.PutExtra("outputY", 200);
                cropIntent.PutExtra("scaleUpIfNeeded", true);
                cropIntent.PutExtra("return-data", true);

                // Uses request code 1. With return-data set, the cropped bitmap comes back inside
                // the result intent under the key data.
                StartActivityForResult(cropIntent, 1);
            }
            catch (Exception ex)
            {
                new MyMessageForm().Information_Message(this, "Crop " + ex.Message);
            }
        }
        /// <summary>
        /// A gallery pick and a cropped camera photo both set is_photo_changed, so either is sent.
        /// </summary>
        protected override void OnActivityResult(int requestCode, Android.App.Result resultCode, Intent data)
        {
            try
            {
                base.OnActivityResult(requestCode, resultCode, data);
                if (requestCode == 0 && resultCode == Android.App.Result.Ok) // On taking a photo, request code will be zero, let's crop the image and provide a result.
                {
                    Crop_Image();
                }
                else if (requestCode == 2 && resultCode == Android.App.Result.Ok)
                {
                    _user_image.SetImageURI(data.Data);
                    is_photo_changed = true;
                }
                else if (requestCode == 1 && data != null)
                {
                    // The crop branch tests only that data is not null, not the result code.
                    Bitmap bitmap = (Bitmap)data.GetParcelableExtra("data");
                    _user_image.SetImageBitmap(bitmap);
                    is_photo_changed = true;
                }
            }
            catch (Exception) { }
        }
        /// <summary>
        /// Runs one lookup by the user's id and company code on a worker thread and copies the
        /// returned user into the form. It then loads the server photo only if a HEAD probe finds
        /// it.
        /// </summary>
        void Populate_User_Information()
        {
            var prodialog = new MyCommon_BLL().Get_ProgressDialog(this, "Loading...");
            try
            {
                prodialog.Show();
                // The lookup and the HEAD probe run off the UI thread; the views are set back on
                // it through RunOnUiThread.
                new Thread(new ThreadStart(() =>
                {
                    try
                    {
                        var _bo = new BO.LT_User_BO();
                        // Department and location are sent as 0 and the id comes from _me, so the
                        // lookup targets only the stored user.
                        _bo._cc = _me._cc.ToString();
                        _bo._dept = "0"; _bo._loc = "0";
                        _bo._id = _me._uid; _bo._op = 5;
                        var _list = new LT_WebService_Access().Get_Lt_User_Info(_bo);
                        // Only the first entry is used, and any further entries are ignored.
                        var _user = _list[0];
                        RunOnUiThread(() =>
                        {
                            tv_user_id.Text = _user._id;
                            et_f_name.Text = _user._fn;
                            et_email.Text = _user._em;
                            et_mobile.Text = _user._mob;
                        });

                        // The photo URL is built from the same id and company code as the lookup.
                        var imgFullPath = new MyCommon_BLL().Get_User_Image_URL_UserId(_bo._id, _bo._cc);
                        if (URLExists(imgFullPath))
                        {
                            RunOnUiThread(() => new ImageHelper().Set_Image_FromUrl_Async(imgFullPath, _user_image));
                        }
                    }
                    catch (Exception) { }
                    // Reached whether the lookup succeeded or threw, so the progress dialog always
                    // closes.
                    prodialog.Dismiss();
                })).Start();
            }
            catch (Exception) { }
        }
        /// <summary>
        /// Returns true only when a HEAD request gets a response. Any exception, including a
        /// timeout or an HTTP error status, yields false.
        /// </summary>
        public bool URLExists(string url)
        {
            bool result = true;
            try
            {
                var webRequest = System.Net.WebRequest.Create(url);
                // Timeout is in milliseconds, so the probe waits at most 1.2 seconds. GetResponse
                // blocks, which is why it runs on the lookup thread.
                webRequest.Timeout = 1200;
                webRequest.Method = "HEAD";
                webRequest.GetResponse();
            }
            catch
            {
                result = false;
            }
            return result;
        }
        void Clear_View()
        {
            tv_user_id.Text = "";
            et_f_name.Text = "";
            et_email.Text = "";
            et_mobile.Text = "";
        }
        /// <summary>
        /// Builds the record that Set_Officer_Information sends from the current form. On any
        /// exception it returns the fields set so far, with the rest at their defaults.
        /// </summary>
        BO.LT_User_BO Get_User_Object()
        {
            // Uses en-US title casing: "jane doe" becomes "Jane Doe", while a word typed entirely
            // in capitals is left unchanged.
            var cultInfo = new System.Globalization.CultureInfo("en-US", false).TextInfo;
            var bo = new BO.LT_User_BO();
            try
            {
                // The id comes from the label, which holds the stored id or the one returned by
                // the lookup.
                bo._id = tv_user_id.Text.Trim();
                bo._cc = _me._cc.ToString();
                bo._nm = "";
                bo._pwd = "";
                bo._fn = cultInfo.ToTitleCase(et_f_name.Text.Trim());
                bo._em = et_email.Text.Trim();
                bo._mob = et_mobile.Text.Trim();
                bo._doj = ""; bo._st = "";
                bo._dept = ""; bo._loc = ""; bo._des = "";
                bo._eby = _me._uid.ToString();
                bo._op = 5;

                if (is_photo_changed)
                {
                    // The cast needs the view to hold a BitmapDrawable. If it does not, the
                    // exception is swallowed and the record goes out without an image.
                    Bitmap originalImage = ((Android.Graphics.Drawables.BitmapDrawable)_user_image.Drawable).Bitmap;
                    MemoryStream stream = new MemoryStream();
                    originalImage.Compress(Bitmap.CompressFormat.Jpeg, 100, stream);
                    byte[] _originalImagelByte = stream.ToArray();

                    // ResizeImageAndroid scales the bitmap to 130 by 160, and only those resized
                    // bytes go into _img_byte.
                    var _new_width = (float)130.0; var _new_height = (float)160.0;
                    byte[] resizedImagelByte = new MyCommon_BLL().ResizeImageAndroid(originalImage, _new_width, _new_height);
                    bo._img_byte = resizedImagelByte;
                }
            }
            catch (Exception) { }
            return bo;
        }
        #endregion
    }
}
