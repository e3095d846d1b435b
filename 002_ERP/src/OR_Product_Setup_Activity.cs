/*
 * Lets the user create or edit a product and send it to the web service. Initial_View loads the
 * status, type and unit lists once and fills three spinners from them. Picking a product on the
 * edit screen fills the form through OnActivityResult. The Save dialog turns the form back into a
 * product object with Get_Product_Object, validates it and posts it. A successful save sets
 * _is_modified, and the next back press then refreshes cached static data on a background thread
 * instead of leaving the screen.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using Newtonsoft.Json;

namespace ERP
{
    [Activity(Label = "Product Setup", ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]
    public class OR_Product_Setup_Activity : Activity
    {
        #region Initial Value *********************************

        /// <summary>
        /// Set only after a successful save and cleared by the background refresh in OnBackPressed.
        /// While it is true, back does not close the activity.
        /// </summary>
        private bool _is_modified = false;
        BO.LT_User_Access_BO _me = new BO.LT_User_Access_BO();

        #endregion

        #region Initial Spinner **********************************
        private Spinner spinner_status, spinner_prd_type, spinner_unit;
        private SpinnerAdapterCommon adapter;
        /// <summary>
        /// Get_Product_Object and Populate_Product_Info index these lists by spinner position, so
        /// each list's order must match the items in its spinner.
        /// </summary>
        private List<BO.Master_BO> list_status, list_prdtype, list_unit;
        #endregion

        #region Initial Control ********************************

        private TextView tv_prd_id;
        private EditText et_prd_name, et_sales_rate, et_discount, et_vat, et_reorder_level;
        private Button btn_send, btn_undo, btn_edit;

        #endregion

        #region Default Activities **************************

        protected override void OnCreate(Bundle savedInstanceState)
        {
            this.ActionBar.Hide();
            base.OnCreate(savedInstanceState);

            // Create your application here
            SetContentView(Resource.Layout.LT_Product_Setup);

            // FindViews must run first so that Initial_View and HandleEvents find assigned view
            // fields. Initial_View fills the lists that the later selection code indexes.
            FindViews();
            Initial_View();
            HandleEvents();
        }

        public override void OnBackPressed()
        {
            try
            {
                // After a save, the first back press stays on this screen and starts the refresh.
                // The flag is cleared inside the thread, so a later back press falls through to
                // base.OnBackPressed and closes the activity.
                if (_is_modified)
                {
                    var progDailog = new MyCommon_BLL().Get_ProgressDialog(this, "Updating...");
                    try
                    {
                        progDailog.Show();
                        new Thread(async delegate ()
                        {
                            try
                            {
                                this._is_modified = false;
                                // Passes 2 to the reload when the user's _has_access_mm is "1",
                                // and 1 otherwise.
                                if (this._me._has_access_mm == "1")
                                {
                                    new TempDatabase_Update().Load_Initial_Static_Variable(2);
                                }
                                else
                                {
                                    new TempDatabase_Update().Load_Initial_Static_Variable(1);
                                }

                            }
                            catch { }
                            // The dialog is dismissed even when the reload throws, because the
                            // inner catch sits above this call.
                            progDailog.Dismiss();
                        }).Start();
                    }
                    catch { }
                    // Returning here skips base.OnBackPressed, so the activity stays open while
                    // the refresh runs.
                    return;
                }
                base.OnBackPressed();
            }
            catch (Exception) { base.OnBackPressed(); }
        }

        private void FindViews()
        {
            // The user record is read here because Get_Product_Object later takes the user id and _cc
            // from it.
            _me = new DataBase().LT_User_Own_Info_Select();

            FindViewById<TextView>(Resource.Id.textView_title).Text = "PRODUCT SETUP";
            new MyCommon_BLL().Set_Login_User_Image(FindViewById<ImageView>(Resource.Id.imageButton_home));
            tv_prd_id = FindViewById<TextView>(Resource.Id.tv_prd_id);
            et_prd_name = FindViewById<EditText>(Resource.Id.et_prd_name);
            et_sales_rate = FindViewById<EditText>(Resource.Id.et_sales_rate);
            et_discount = FindViewById<EditText>(Resource.Id.et_discount);
            et_vat = FindViewById<EditText>(Resource.Id.et_vat);
            et_reorder_level = FindViewById<EditText>(Resource.Id.et_reorder_level);
            this.spinner_prd_type = FindViewById<Spinner>(Resource.Id.Spinner_prd_type);
            this.spinner_unit = FindViewById<Spinner>(Resource.Id.Spinner_unit);
            this.spinner_status = FindViewById<Spinner>(Resource.Id.Spinner_status);

            btn_send = FindViewById<Button>(Resource.Id.btn_send);
            btn_undo = FindViewById<Button>(Resource.Id.btn_undo);
            btn_edit = FindViewById<Button>(Resource.Id.btn_edit);
            ((RelativeLayout)FindViewById(Resource.Id.lay_main)).RequestFocus();

            //Design
            try
            {
                // Colors only the header, using _bottom_color. A missing theme or an unreadable
                // color leaves the layout default.
                var _db = new DataBase();
                var _tbo = _db.Theme_BO_Select();
                if (_tbo != null && _tbo._app_name != "")
                {
                    ((LinearLayout)FindViewById(Resource.Id.linearHeader)).SetBackgroundColor(Android.Graphics.Color.ParseColor(_tbo._bottom_color));
                }
            }
            catch (Exception) { }
        }

        private void Initial_View()
        {
            try
            {
                // These three lists back the spinners for lookups by position. If any call throws,
                // the catch leaves the later lists null and the buttons in their layout state.
                this.list_status = new TempDatabase_Update().Get_Status_List();
                this.list_prdtype = new TempDatabase_Update().Get_ProductType_List();
                this.list_unit = new TempDatabase_Update().Get_Product_Unit_List();

                new LT_Load_Spinner().Load_Status(this, spinner_status);
                new LT_Load_Spinner().LT_Load_Product_Type(this, spinner_prd_type);
                new LT_Load_Spinner().LT_Load_Product_Unit(this, spinner_unit); 

                // Start state: edit and save are shown, and undo stays hidden until a save or a
                // loaded product makes clearing useful.
                this.btn_edit.Visibility = ViewStates.Visible;
                this.btn_undo.Visibility = ViewStates.Gone;
                this.btn_send.Visibility = ViewStates.Visible;
            }
            catch (Exception) { }
        }

        private void HandleEvents()
        {
            try
            {
                this.btn_undo.Click += Btn_undo_Click;
                this.btn_edit.Click += Btn_edit_Click;
                this.btn_send.Click += Btn_send_Click; ;
            }
            catch (Exception) { }
        }

        #endregion

        #region Events **************************************

        private void Btn_undo_Click(object sender, EventArgs e)
        {
            try
            {
                // Clears the text fields and the product id but leaves the spinners as they are.
                // With an empty id, the next save builds an object with _op 1.
                Clear_View();
                this.btn_undo.Visibility = ViewStates.Gone;
                this.btn_send.Visibility = ViewStates.Visible;
                this.btn_edit.Visibility = ViewStates.Visible;
            }
            catch { }
        }

        private void Btn_edit_Click(object sender, EventArgs e)
        {
            try
            {

                Intent _objActivity = new Intent(this, typeof(OR_ProductInfo_Activity));
                // Passes option as an int, unlike the string extras in the menus, and uses request
                // code 1, which OnActivityResult checks.
                _objActivity.PutExtra("option", 1);
                StartActivityForResult(_objActivity, 1);

            }
            catch (Exception) { }
        }

        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            try
            {
                base.OnActivityResult(requestCode, resultCode, data);
                if (requestCode == 1)
                {
                    if (resultCode == Result.Ok)
                    {
                        // The form is cleared before populating, so a failure partway through
                        // Populate_Product_Info does not mix in values from the earlier product.
                        this.Clear_View();
                        this.btn_edit.Visibility = ViewStates.Visible;
                        this.btn_undo.Visibility = ViewStates.Visible;
                        this.btn_send.Visibility = ViewStates.Visible;

                        // Expects the result Intent to carry the product as JSON under
                        // "OR_Product_BO". If the extra is absent, GetStringExtra returns null,
                        // deserialization throws, the catch swallows it, and the form stays
                        // cleared.
                        var obj_res_cbo = Newtonsoft.Json.JsonConvert.DeserializeObject<BO.OR_Product_BO>(data.GetStringExtra("OR_Product_BO"));
                        this.Populate_Product_Info(obj_res_cbo);
                    }

                }
            }
            catch (Exception) { }
        }

        private void Btn_send_Click(object sender, EventArgs e)
        {
            try
            {
                Android.App.AlertDialog.Builder alert = new Android.App.AlertDialog.Builder(this);
                // The dialog uses a custom layout with its own yes/no buttons. The handlers are
                // attached after Show and close over dialog1 so that each handler can dismiss it.
                Android.Views.View view = LayoutInflater.Inflate(Resource.Layout.LT_Common_NewDialogWithogut2Button, null);
                Button button_yes = view.FindViewById<Button>(Resource.Id.button_add_new_yes);
                Button button_no = view.FindViewById<Button>(Resource.Id.button_add_new_no);
                TextView text_header = view.FindViewById<TextView>(Resource.Id.textView_title);
                TextView label_only = view.FindViewById<TextView>(Resource.Id.textView_message_label);

                text_header.Text = "Save Info";
                label_only.Text = "Do you want to save ?";

                alert.SetView(view);

                Android.App.AlertDialog dialog1 = alert.Create();
                dialog1.Show();
                button_yes.Click += (a, b) =>
                {
                    dialog1.Dismiss();
                    var isValid = true;
                    var r_BO = new BO.Result_BO();

                    var cbo = this.Get_Product_Object();
                    // Both checks always run, and the second overwrites the message. For example,
                    // an empty name together with a rate of 0 shows only "Please enter product
                    // rate."
                    if (cbo._pnm == "")
                    {
                        r_BO._Message = "Please enter product name.";
                        isValid = false;
                    }
                    if (cbo._rate <= 0)
                    {
                        r_BO._Message = "Please enter product rate.";
                        isValid = false;
                    }
                    if (isValid)
                    {
                        // The web call is made only when both checks pass. Its _Result chooses
                        // between the success and failure messages.
                        r_BO = new LT_WebService_Access().Set_Product(cbo);
                        if (r_BO._Result)
                        {
                            // Marks that cached product data must be reloaded before this screen
                            // closes.
                            this._is_modified = true;
                            new MyMessageForm().Succesfull_Message(this, "Information has saved successfully.");
                            // Reuses Btn_undo_Click to clear the form and reset the buttons, so
                            // the next save starts with an empty id.
                            this.btn_undo.PerformClick();
                        }
                        else
                        {
                            new MyMessageForm().Failure_Message(this, "Failure.");
                        }
                    }
                    else
                    {
                        Toast.MakeText(this, r_BO._Message, ToastLength.Long).Show();
                    }


                };
                button_no.Click += (a, b) =>
                {
                    dialog1.Dismiss();
                };
            }
            catch (Exception) { }
        }

        private void Button_btn_new_Click(object sender, EventArgs e)
        {
            try
            {
                Clear_View();
                this.btn_undo.Visibility = ViewStates.Visible;
                this.btn_send.Visibility = ViewStates.Visible;
            }
            catch { }
        }

        #endregion

        #region Method ************************************

        /// <summary>
        /// Copies the text fields, then sets each spinner to the first list entry whose _Code
        /// equals the product's code. If no entry matches, that spinner keeps its current
        /// selection. A null code makes Equals throw, and the catch then skips the remaining
        /// spinners.
        /// </summary>
        private void Populate_Product_Info(BO.OR_Product_BO _cbo)
        {
            try
            {
                this.tv_prd_id.Text = _cbo._pid;
                this.et_prd_name.Text = _cbo._pnm;
                this.et_sales_rate.Text = _cbo._rate.ToString();
                this.et_reorder_level.Text = _cbo._rlb;
                this.et_vat.Text = _cbo._vat.ToString();
                this.et_discount.Text = _cbo._dis_credit.ToString();

                for (int i = 0; i < this.list_prdtype.Count; i++)
                {
                    if (_cbo._tid.Equals(this.list_prdtype[i]._Code))
                    {
                        this.spinner_prd_type.SetSelection(i);
                        break;
                    }
                }

                for (int i = 0; i < this.list_unit.Count; i++)
                {
                    if (_cbo._uid.Equals(this.list_unit[i]._Code))
                    {
                        this.spinner_unit.SetSelection(i);
                        break;
                    }
                }

                for (int i = 0; i < this.list_status.Count; i++)
                {
                    if (_cbo._st.Equals(this.list_status[i]._Code))
                    {
                        this.spinner_status.SetSelection(i);
                        break;
                    }
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Resets only the text fields and the id. The spinner selections carry over to the next
        /// entry.
        /// </summary>
        private void Clear_View()
        {
            this.et_prd_name.Text = "";
            this.tv_prd_id.Text = "";
            this.et_reorder_level.Text = "";
            this.et_vat.Text = "";
            this.et_sales_rate.Text = "";
            this.et_discount.Text = "";
        }

        /// <summary>
        /// Builds the object from the form in field order. If any step throws, the catch returns
        /// the partly filled object, and every field after the failing step keeps its default
        /// value.
        /// </summary>
        private BO.OR_Product_BO Get_Product_Object()
        {
            var cbo = new BO.OR_Product_BO();

            try
            {
                cbo._pid = this.tv_prd_id.Text.Trim();
                cbo._pnm = this.et_prd_name.Text.Trim();
                cbo._rate = new MyCommon_BLL().Convert_Decimal_Value(this.et_sales_rate.Text);
                cbo._dis_credit = new MyCommon_BLL().Convert_Decimal_Value(this.et_discount.Text);
                cbo._vat = new MyCommon_BLL().Convert_Decimal_Value(this.et_vat.Text);
                cbo._rlb = this.et_reorder_level.Text.Trim();
                // Status is read from a freshly fetched status list rather than list_status, so
                // the spinner position must also be valid in that new list.
                cbo._st = new TempDatabase_Update().Get_Status_List()[spinner_status.SelectedItemPosition]._Code;
                cbo._tid = this.list_prdtype[spinner_prd_type.SelectedItemPosition]._Code;
                cbo._uid = this.list_unit[spinner_unit.SelectedItemPosition]._Code;
                cbo._userid = this._me._uid;
                cbo._cc = this._me._cc;
                // _op is 1 when the id field is empty, as after Clear_View, and 2 when a product
                // id was loaded through the edit screen.
                cbo._op = this.tv_prd_id.Text.Trim() == "" ? 1 : 2;
            }
            catch (Exception) { }

            return cbo;
        }

        #endregion

    }
}
