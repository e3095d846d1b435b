/*
 * Each test fills a form while the service answers through Run, then sends only the final save
 * step through Run_Service_Down. Shows_The_Reason checks that the message body starts with the
 * connection failure text instead of being empty. Forms that depend on earlier records create
 * those records while the service is still up.
 */
using Xunit;

namespace ERP.Tests
{
    /// <summary>
    /// Saves tapped while the company's service cannot be reached: each screen shows the failure with its reason,
    /// not an empty message.
    /// </summary>
    public class ServiceDownTests : DeviceTest
    {
        public ServiceDownTests(ServiceFixture fixture) : base(fixture) { }

        /// <summary>
        /// Only the start of the label text is matched, so whatever follows "Connection refused"
        /// may vary.
        /// </summary>
        static void Shows_The_Reason(string screen) => Assert.Contains("label_mgs_body TextView \"Connection refused", screen);

        [Fact]
        public void Attendance_customer_visit_and_profile_saves_show_why_they_failed()
        {
            SignIn("officer1", "officer123");
            // A GPS position is set before the save so that the entry has a location to send.
            Run("start LT_MainMenu_Sub_Attendance_Activity", "tap cv_entry_in", "gps 23.7806 90.4193");
            Shows_The_Reason(Run_Service_Down("tap btn_save"));

            Run("back", "back", "back", "start LT_Customer_Entry_Activity", "tap btn_new", "type et_customer_name Down Day Stores");
            Shows_The_Reason(Run_Service_Down("tap btn_send", "tap btn_yes_cmd_dialog"));

            Run("back", "back", "start LT_Customer_Visit_Activity", "gps 23.7900 90.4000", "tap btn_loc", "tap btn_add", "search SearchView01 Rahman", "tap lv_list 0",
                "type et_desc Introduce new products", "tap btn_send");
            Shows_The_Reason(Run_Service_Down("tap btn_yes"));

            Run("back", "back", "start LT_User_Setup_Own_Activity", "type et_f_name Rahim Uddin", "type et_mobile 01700000001");
            Shows_The_Reason(Run_Service_Down("tap btn_send", "tap btn_yes"));
        }

        [Fact]
        public void Bill_tour_and_vehicle_saves_show_why_they_failed()
        {
            SignIn("officer1", "officer123");
            Run("start LT_MainMenu_Sub_Bill_Activity", "tap cv_entry", "select spinner_bill Food", "type et_amount 250.5", "tap btn_send");
            Shows_The_Reason(Run_Service_Down("tap btn_yes"));

            Run("back", "back", "back", "start LT_MainMenu_Sub_Tour_Activity", "type et_place Sylhet", "type et_description Market visit");
            Shows_The_Reason(Run_Service_Down("tap btn_send"));

            Run("back", "back", "start LT_MainMenu_Sub_Vehicle_Activity", "tap cv_entry_start", "type et_meter_number 1200", "tap btn_save");
            Shows_The_Reason(Run_Service_Down("tap btn_dialog_ok"));
        }

        [Fact]
        public void Supplier_opening_and_payment_saves_show_why_they_failed()
        {
            SignIn("admin", "admin123");
            // Down Day Oils is saved while the service answers, so the opening and payment forms
            // below can select it. Only the second supplier's save meets the failure.
            Run("start OR_SubMenu_Supplier_Activity", "tap cv_supp_entry", "type et_supp_name Down Day Oils", "tap btn_save", "back", "type et_supp_name Down Day Lubes");
            Shows_The_Reason(Run_Service_Down("tap btn_save"));

            Run("back", "back", "tap cv_opening", "select spinner_supplier Down Day Oils", "type et_amount 5000");
            Shows_The_Reason(Run_Service_Down("tap btn_save"));

            Run("back", "back", "tap cv_payment_entry", "select spinner_supplier Down Day Oils", "select spinner_mode Cash", "type et_amount 1200");
            Shows_The_Reason(Run_Service_Down("tap btn_save"));
        }
    }
}
