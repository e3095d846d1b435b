/*
 * Drives the sign-in screen and the screens it opens through Run and SignIn, then checks the
 * screen text, the local DataBase and the service's Store. Some tests change service state, such
 * as a new company, a new password, stored locations or GPS-off periods, and then read it back.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace ERP.Tests
{
    /// <summary>
    /// The sign-in screen and the screens it opens, each job run from the launcher.
    /// </summary>
    public class SignInTests : DeviceTest
    {
        public SignInTests(ServiceFixture fixture) : base(fixture) { }

        [Fact]
        public void Demo_user_signs_in_and_the_landing_menu_opens_with_the_masters_stored()
        {
            var screen = SignIn("admin", "admin123");

            Assert.Contains("screen: OR_MainMenu_Ordering_Activity", screen);
            Assert.Contains("\"Demo Admin (admin)\"", screen);
            // Signing in schedules an RTC wakeup alarm every 300000 ms, which is five minutes,
            // aimed at JobBroadCastReceiver.
            Assert.Contains("alarm: RtcWakeup every 300000 ms -> JobBroadCastReceiver", screen);
            var db = new DataBase();
            var me = db.LT_User_Own_Info_Select();
            Assert.Equal("1001", me._cc);
            Assert.Equal("0", me._has_access_mm);
            Assert.NotEmpty(db.Main_Master_BO_Select((int)MyEnum.MasterType._location));
            Assert.NotEmpty(db.Product_BO_Select_All());
            var locations = new TempDatabase_Update().Get_Location_List_With_All();
            // The list with "All" puts an entry with code "0" first, ahead of the stored
            // locations.
            Assert.Equal(new[] { "0", "All" }, new[] { locations[0]._Code, locations[0]._Name });
        }

        [Fact]
        public void The_landing_menus_ordering_cards_answer_the_trial_message_and_tracking_and_home_open_their_menus()
        {
            var screen = SignIn("admin", "admin123");
            string som_date = new DataBase().LT_User_Own_Info_Select()._som_date;
            // Every card except tracking and sign-out is collected. Each of the 20 must answer
            // with the expired-trial message dated from the local user's _som_date, spelled
            // "trail" as the screen shows it.
            var cards = Regex.Matches(screen, @"(cv_\w+) CardView").Select(m => m.Groups[1].Value).Except(new[] { "cv_tracking", "cv_sign_out" }).ToList();
            Assert.Equal(20, cards.Count);
            foreach (var card in cards)
            {
                screen = Run("tap " + card);
                Assert.Contains("screen: OR_MainMenu_Ordering_Activity", screen);
                Assert.Contains("\"Your trail period has expired for sales ordering. Expiry date was : " + som_date + ". Please purchase license", screen);
                // Back closes the message so the next card is tapped on the landing menu.
                Run("back");
            }
            Assert.Contains("screen: LT_MainMenu_Tracker_Activity", Run("tap cv_tracking"));
            Assert.Contains("screen: LT_MainMenu_Activity", Run("back", "tap imageButton_home"));
        }

        [Fact]
        public void Wrong_password_shows_the_services_message_and_empty_fields_the_screens_own()
        {
            // The empty checks run in order: the username first, then the password once a username
            // is typed. Back dismisses each message.
            Assert.Contains("\"Please enter username.\"", Run("tap btnlt_next"));
            Assert.Contains("\"Please enter password.\"", Run("back", "type et_lt_username admin", "tap btnlt_next"));

            var screen = Run("back", "type et_lt_password nope", "tap btnlt_next");

            Assert.Contains("screen: UserLoging_Activity", screen);
            Assert.Contains("\"Invalid user name or password.\"", screen);
        }

        [Fact]
        public void A_new_company_registers_and_its_admin_signs_in()
        {
            Run("tap btn_lt_reg", "type et_company_name Acme Foods", "type et_address 12 Lake Road",
                "type et_user_name acme", "type et_password acme123", "type et_full_name Acme Boss",
                "type et_mobile 01711111111", "type et_email boss@acme.com", "type et_business Food");
            var screen = Run("tap btn_send");

            Assert.Contains("screen: UserLoging_Activity", screen);
            Assert.Contains("Company Acme Foods is registered", screen);
            screen = SignIn("acme", "acme123");
            Assert.Contains("\"Acme Boss (acme)\"", screen);
            // The signed-in local user's company code must match the one the service stored for
            // the new admin.
            Assert.Equal(new DataBase().LT_User_Own_Info_Select()._cc, Service.Store.User("acme")._cc);
            // Registering another company with the same user name is refused.
            Assert.Contains("already exists", Run("back", "start LT_Company_Setup_Activity",
                "type et_company_name Acme Two", "type et_address Road 1", "type et_user_name acme", "type et_password x1",
                "type et_full_name Someone", "type et_mobile 0170", "tap btn_send"));
        }

        [Fact]
        public void Password_change_then_the_new_one_signs_in_and_the_old_one_is_refused()
        {
            Run("tap btn_lt_pwd_change", "type et_user_name officer2", "type et_old_password officer123",
                "type et_new_password fresh456", "type et_confirm_password fresh456");
            Assert.Contains("\"Password changed successfully.\"", Run("tap btn_change"));
            // The same fields are sent again, but the old password has now changed, so the service
            // refuses it.
            Assert.Contains("\"Old password is not correct.\"", Run("back", "tap btn_change"));

            Run("back", "back");
            // The old password is refused and back closes the message, after which the new
            // password reaches the landing menu.
            Assert.Contains("\"Invalid user name or password.\"", SignIn("officer2", "officer123"));
            Run("back");
            Assert.Contains("screen: OR_MainMenu_Ordering_Activity", SignIn("officer2", "fresh456"));
        }

        [Fact]
        public void Forgot_password_rating_and_the_eye()
        {
            Assert.Contains("\"Please contact with your company administrator.\"", Run("tap btn_lt_pwd_forgate"));
            Assert.Contains("intent: action=android.intent.action.VIEW data=https://play.google.com/store/apps/details?id=com.example.tracker",
                Run("back", "tap imgv_rating"));
            // The eye shows the typed text plainly, so the dump no longer marks the field as a
            // password.
            var screen = Run("type et_lt_password secret", "tap btn_login_eye");
            Assert.Contains("et_lt_password EditText \"secret\"", screen);
            Assert.DoesNotContain("\"secret\" password", screen);
        }

        [Fact]
        public void The_tutorial_list_shows_and_a_row_opens_its_link()
        {
            var screen = Run("tap imgv_company_info");
            var first = Service.Store.Data.Tutorials[0];

            Assert.Contains("screen: LT_Video_Tutorial_Activity", screen);
            Assert.Contains("txt_title \"" + first._title + "\"", screen);
            Assert.Contains("intent: action=android.intent.action.VIEW data=" + first._link, Run("tap lv_tutorial 0"));
        }

        [Fact]
        public void The_location_update_icon_sends_the_devices_position()
        {
            // Before sign-in the icon refuses to send a position.
            Assert.Contains("\"Please loging first.\"", Run("tap btnfacebook"));
            SignIn("officer1", "officer123");

            var screen = Run("back", "gps 22.3569 91.7832", "tap btnfacebook");

            Assert.Contains("\"Location updated successfully.\"", screen);
            Assert.Contains(Service.Store.Locations_Of("officer1"), p => p._latitude == "22.3569" && p._longitude == "91.7832");
        }

        [Fact]
        public void The_tracking_switch_and_the_alarm_send_points_or_record_the_off_period()
        {
            SignIn("admin", "admin123");
            int before = Service.Store.Locations_Of("admin").Count;
            // The state after the first tap is not checked. The second tap is the one that must
            // report OFF.
            Run("back", "tap img_onoff");
            Assert.Contains("toast: You have turned OFF your location service.", Run("tap img_onoff"));
            // An alarm while tracking is off must store no point.
            Run("gps 23.1 90.2", "alarm");
            Assert.Equal(before, Service.Store.Locations_Of("admin").Count);

            Assert.Contains("toast: You have turned ON your location service.", Run("tap img_onoff"));
            Run("alarm");
            Assert.Contains(Service.Store.Locations_Of("admin"), p => p._latitude == "23.1");

            int off = Service.Store.Data.Gps_Off.Count;
            // When GPS is off, the alarm opens the location settings. The next alarm after GPS
            // returns records one off period for the signed-in user.
            Assert.Contains("intent: action=android.settings.LOCATION_SOURCE_SETTINGS", Run("location off", "alarm"));
            Run("location on", "alarm");
            Assert.Equal(off + 1, Service.Store.Data.Gps_Off.Count);
            Assert.Equal("admin", Service.Store.Data.Gps_Off.Last()._uid);
        }

        [Fact]
        public void The_welcome_screen_opens_sign_in_or_registration_and_skips_to_sign_in_for_a_stored_user()
        {
            Assert.Contains("screen: UserLoging_Activity", Run("start LT_Welcome_Activity", "tap btn_yes"));
            Assert.Contains("screen: LT_Company_Setup_Activity", Run("back", "tap btn_no"));

            Run("back", "back");
            SignIn("admin", "admin123");
            // Once a user is stored, the welcome screen goes straight to sign-in.
            Assert.Contains("screen: UserLoging_Activity", Run("start LT_Welcome_Activity"));
        }
    }
}
