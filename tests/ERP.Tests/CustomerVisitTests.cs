/*
 * Drives the customer and visit screens on a simulated phone through text commands, and checks
 * both the screen text each command returns and the replacement service's store behind it. Helpers
 * chain the shared steps: Photo queues a camera image, Add_Customer fills and saves a customer
 * entry, Pick_Customer opens one from the search list, and Add_Visit fills a visit up to its send
 * step. Add_Customer sets the GPS before the entry screen opens, so the customers it makes carry
 * that point, and the visit distance checks depend on it. Each test signs in first, because every
 * test gets a new phone.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace ERP.Tests
{
    /// <summary>
    /// Customer entry, its search and map screens, and the visit entry and search, each opened with
    /// the device's start command (the tracking menu does not reach them yet).
    /// </summary>
    public class CustomerVisitTests : DeviceTest
    {
        /// <summary>
        /// The shared fixture supplies the one service for the whole run, while the base
        /// constructor starts a new phone for each test instance.
        /// </summary>
        public CustomerVisitTests(ServiceFixture fixture) : base(fixture) { }

        /// <summary>A small PNG with its own bytes, held by the device as the camera's next photo.</summary>
        string Photo()
        {
            // The fixed header is followed by a new GUID's 16 bytes, so each call writes different
            // content. A byte-for-byte comparison later then proves that this exact photo reached
            // the service, not a photo from another test.
            var bytes = new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10, 0, 0, 0, 13, (byte)'I', (byte)'H', (byte)'D', (byte)'R', 0, 0, 0, 40, 0, 0, 0, 30 }
                .Concat(Guid.NewGuid().ToByteArray()).ToArray();
            // A new temp folder per call keeps this file from clashing with other tests' photos.
            var path = Path.Combine(ServiceFixture.NewDir("photo"), "shot.png");
            File.WriteAllBytes(path, bytes);
            // This has to run before the screen's photo button is tapped. The path is returned so
            // a test can read back the same bytes.
            Run("photo " + path);
            return path;
        }

        /// <summary>
        /// Sets GPS to 23.7808, 90.4176 before the entry opens, so the saved customer holds that
        /// point. It then types the name, runs any extra commands (fields, spinner picks, the photo
        /// tap) before send and confirm, and returns the screen after the confirm dialog.
        /// </summary>
        string Add_Customer(string name, params string[] more)
        {
            Run("gps 23.7808 90.4176", "start LT_Customer_Entry_Activity", "tap btn_new", "type et_customer_name " + name);
            Run(more);
            return Run("tap btn_send", "tap btn_yes_cmd_dialog");
        }

        /// <summary>
        /// Single throws unless exactly one stored customer has this name, so each test uses a name
        /// that no other test uses.
        /// </summary>
        BO.LT_Customer_BO Customer(string name) => Service.Store.Data.Customers.Single(c => c._cnm == name);

        /// <summary>
        /// Opens the search list from the edit button, filters it by the text and taps the first
        /// row. The intended customer is picked only when the filter matches it alone.
        /// </summary>
        string Pick_Customer(string name) => Run("tap btn_edit", "search SearchView01 " + name, "tap lv_list 0");

        [Fact]
        public void A_customer_is_registered_with_contact_officer_type_gps_and_photo()
        {
            SignIn("admin", "admin123");
            var photo = Photo();
            // Spinners are picked by their visible text, and the store keeps codes instead, as the
            // next assertions show.
            var screen = Add_Customer("Lake View Stores", "type et_customer_mobile 01712345678",
                "type et_contact_person_name Jamal Hasan", "type et_contact_person_mobile 01811111111",
                "select spinner_cust_loc Dhaka", "select spinner_officer Rahim Uddin", "select spinner_cust_type Retailer", "tap btn_take_photo");

            var c = Customer("Lake View Stores");
            Assert.Contains("\"Customer Lake View Stores is saved with code " + c._cid + ".\"", screen);
            // Dhaka is stored as location "1", Rahim Uddin as officer id "officer1" and Retailer
            // as type "1". A new customer's two status fields are "A" and "0".
            Assert.Equal(new[] { "Jamal Hasan", "1", "officer1", "1", "A", "0" }, new[] { c._pnm, c._lid, c._oid, c._ctype, c._st_a, c._st });
            // The image is stored under the customer's _ref with a .jpg name, yet it still holds
            // the queued bytes unchanged.
            Assert.Equal(File.ReadAllBytes(photo), Service.Store.Read_Image("/roof/Customer_Image/" + c._ref + ".jpg"));
            // The GPS point set before entry is also logged as a location record for the signed-in
            // user.
            Assert.Contains(Service.Store.Locations_Of("admin"), p => p._latitude == "23.7808");

            // The active customer list is read only after a fresh sign-in, and it must hold the
            // new customer by its code and name.
            Run("back", "back", "tap cv_sign_out");
            SignIn("admin", "admin123");
            Assert.Contains(new TempDatabase_Update().Get_Customer_List_Active(), m => m._Code == c._cid && m._Name == "Lake View Stores");
        }

        [Fact]
        public void A_customer_is_found_changed_locked_and_unlocked_another_deleted_and_one_without_name_refused()
        {
            SignIn("admin", "admin123");
            // Both customers are added before any search, so each of the filters "Edit Me" and
            // "Delete Me" has to narrow the list to one row.
            Add_Customer("Edit Me Traders");
            Add_Customer("Delete Me Traders");
            Run("back");

            Assert.Contains("et_customer_name EditText \"Edit Me Traders\"", Pick_Customer("Edit Me"));
            // Sending a loaded customer updates it rather than adding a second one. That is why
            // the lookup by the same name then finds a single record with the new address.
            Assert.Contains("\"Customer Edit Me Traders is updated.\"", Run("type et_customer_address 7 Lake Road", "tap btn_send", "tap btn_yes_cmd_dialog"));
            Assert.Equal("7 Lake Road", Customer("Edit Me Traders")._cad);

            Run("back");
            Pick_Customer("Edit Me");
            // The approve button toggles: it asks to lock an open customer and to unlock a locked
            // one. The customer is picked again before each press.
            Assert.Contains("\"Do you want to lock ?\"", Run("tap btn_approve"));
            Assert.Contains("\"Customer Edit Me Traders is locked.\"", Run("tap btn_yes_cmd_dialog"));
            // The locked state is stored as "LOCK" in _st.
            Assert.Equal("LOCK", Customer("Edit Me Traders")._st);
            Run("back");
            Pick_Customer("Edit Me");
            Assert.Contains("\"Do you want to unlock ?\"", Run("tap btn_approve"));
            Assert.Contains("\"Customer Edit Me Traders is unlocked.\"", Run("tap btn_yes_cmd_dialog"));

            Run("back");
            Pick_Customer("Delete Me");
            Assert.Contains("\"Customer Delete Me Traders is deleted.\"", Run("tap btn_delete", "tap btn_yes_cmd_dialog"));
            Assert.DoesNotContain(Service.Store.Data.Customers, c => c._cnm == "Delete Me Traders");

            // A fresh entry with no name is refused after the confirm, with the screen's own
            // message.
            Assert.Contains("\"Please eneter customer name.\"", Run("back", "tap btn_new", "tap btn_send", "tap btn_yes_cmd_dialog"));
        }

        [Fact]
        public void The_point_picked_on_the_map_fills_the_latitude_and_longitude()
        {
            SignIn("officer1", "officer123");
            // GPS is at 22.34, 91.81 when the entry opens and moves to 22.3569, 91.7832 before the
            // map opens. The customer marker then shows the first point, written as 22.34,91.81,
            // and My Location shows the second.
            Run("gps 22.3400 91.8100", "start LT_Customer_Entry_Activity", "tap btn_new", "type et_customer_name Map Point Store", "gps 22.3569 91.7832");

            var map = Run("tap btn_location");
            Assert.Contains("screen: LT_Location_LatLng_On_Map_Activity", map);
            Assert.Contains("map: marker \"Map Point Store\" at 22.34,91.81", map);
            Assert.Contains("map: marker \"My Location\" at 22.3569,91.7832", map);

            // Picking the My Location marker and confirming copies that marker's point into the
            // latitude and longitude fields.
            var screen = Run("marker My Location", "tap btn_ok");
            Assert.Contains("et_gps_latitude EditText \"22.3569\"", screen);
            Assert.Contains("et_gps_longitude EditText \"91.7832\"", screen);
        }

        /// <summary>
        /// Opens the visit screen, sets GPS to 23.79, 90.40 and takes it, then adds a visit for the
        /// first customer found. It fills purpose, feedback, a follow-up three days ahead and a
        /// photo, so a Photo call must come before it. It returns the screen after send, which
        /// still waits for the yes confirmation.
        /// </summary>
        string Add_Visit(string customer, string purpose)
        {
            Run("start LT_Customer_Visit_Activity", "gps 23.7900 90.4000", "tap btn_loc",
                "tap btn_add", "search SearchView01 " + customer, "tap lv_list 0", "type et_desc " + purpose);
            // The follow-up date is entered as yyyy-MM-dd, the same form that the store keeps in
            // _fdt.
            Run("type et_feedback Wants a price list", "select spinner_followup Yes", "tap tv_fol_date", "date " + DateTime.Now.AddDays(3).ToString("yyyy-MM-dd"), "tap btn_take_photo");
            return Run("tap btn_send");
        }

        [Fact]
        public void A_visit_is_logged_with_purpose_feedback_follow_up_and_photo_and_its_distance()
        {
            SignIn("officer1", "officer123");
            Add_Customer("Visit Target Ltd");
            var photo = Photo();

            var screen = Add_Visit("Visit Target", "Introduce new products");
            Assert.Contains("p_customer_name \"Customer : Visit Target Ltd\"", screen);
            // The expected distance comes from the app's own helper with unit 'K'. It runs from
            // the customer's point set in Add_Customer to the visit point, and the screen must
            // show its ToString text exactly.
            var distance = new GoogleMap_Utility().distance(23.7808, 90.4176, 23.79, 90.40, 'K').ToString();
            Assert.Contains("et_distance EditText \"" + distance + "\"", screen);

            screen = Run("tap btn_yes");
            var v = Service.Store.Data.Visits.Single(x => x._desc == "Introduce new products");
            Assert.Contains("\"Visit is saved with reference " + v._ref + ".\"", screen);
            // Follow-up Yes is stored as "1", and the signed-in officer becomes the visit's user.
            Assert.Equal(new[] { Customer("Visit Target Ltd")._cid, "officer1", distance, "Wants a price list", "1", DateTime.Now.AddDays(3).ToString("yyyy-MM-dd") },
                new[] { v._cid, v._uid, v._dist, v._fed, v._fol, v._fdt });
            // Only the date part of the visit time is checked, not the time of day.
            Assert.StartsWith(DateTime.Now.ToString("yyyy-MM-dd"), v._vdt);
            Assert.Equal(File.ReadAllBytes(photo), Service.Store.Read_Image("/roof/Visit_Image/" + v._ref + ".jpg"));
        }

        [Fact]
        public void A_visit_is_found_changed_and_deleted_and_a_short_purpose_refused()
        {
            SignIn("officer1", "officer123");
            Add_Customer("Search Visit House");
            Photo();
            Add_Visit("Search Visit House", "Collect the order");
            Run("tap btn_yes", "back");

            // The visit search shows each row with its customer's name as the title.
            var list = Run("tap btn_edit", "search SearchView01 Search Visit");
            Assert.Contains("txt_title \"Customer : Search Visit House\"", list);
            var screen = Run("tap lv_list 0");
            Assert.Contains("et_desc EditText \"Collect the order\"", screen);

            // Only the end of the update message is matched.
            Assert.Contains("is updated.\"", Run("type et_feedback Order comes next week", "tap btn_send", "tap btn_yes"));
            var v = Service.Store.Data.Visits.Single(x => x._desc == "Collect the order");
            Assert.Equal("Order comes next week", v._fed);

            Run("back", "tap btn_edit", "search SearchView01 Search Visit", "tap lv_list 0");
            // A two-character purpose is refused, because purposes need at least 5 characters.
            Assert.Contains("\"Please enter visit purpose. Length minimum 5 character.\"", Run("type et_desc Hi", "tap btn_send", "tap btn_yes"));
            // The delete message names the visit by the reference read from the store.
            Assert.Contains("\"Visit " + v._ref + " is deleted.\"", Run("back", "type et_desc Collect the order", "tap btn_delete", "tap btn_yes"));
            Assert.DoesNotContain(Service.Store.Data.Visits, x => x._ref == v._ref);

            // Opened with a range in its intent, as the visit menu opens it, the search shows that range.
            Assert.Contains("tv_to_date TextView \"2025-01-02\"", Run("back", "start LT_Customer_Visit_Search_Activity option:int=1 LT_User_BO={\"_id\":\"officer1\"} fr_date=2025-01-02 to_date=2025-01-02"));
        }

        [Fact]
        public void The_photo_taken_is_the_photo_the_edit_screens_show_again()
        {
            SignIn("admin", "admin123");
            Photo();
            var taken = Run("start LT_Customer_Entry_Activity", "tap btn_new", "type et_customer_name Photo Check Mart", "tap btn_take_photo");
            // Takes the image view's line from the screen text right after the photo. Single
            // requires exactly one such line.
            var src = taken.Split('\n').Single(l => l.Contains("imgView ImageViewAsync")).Trim();
            Run("tap btn_send", "tap btn_yes_cmd_dialog", "back");

            // The same line has to appear when the saved customer is opened again, so the shown
            // image is the one that was taken.
            Assert.Contains(src, Pick_Customer("Photo Check"));
        }

        [Fact]
        public void A_locked_customer_cannot_be_changed_or_deleted_until_unlocked()
        {
            SignIn("admin", "admin123");
            Add_Customer("Locked Rules Shop");
            Run("back");
            Pick_Customer("Locked Rules Shop");
            // Locks the customer through approve and confirm before the refusals below are tried.
            Run("tap btn_approve", "tap btn_yes_cmd_dialog", "back");

            Pick_Customer("Locked Rules Shop");
            // While the customer is locked, both send and delete are refused with the same
            // message.
            Assert.Contains("\"Customer Locked Rules Shop is locked. Please unlock it first.\"", Run("type et_remark New remark", "tap btn_send", "tap btn_yes_cmd_dialog"));
            Assert.Contains("\"Customer Locked Rules Shop is locked. Please unlock it first.\"", Run("back", "tap btn_delete", "tap btn_yes_cmd_dialog"));
            // An empty remark shows that the refused change never reached the stored record.
            Assert.Equal("", Customer("Locked Rules Shop")._rem);
        }

        [Fact]
        public void A_visit_a_hair_from_the_customers_point_is_zero_kilometres_away()
        {
            SignIn("officer1", "officer123");
            // The customer is saved at 23.7089, 90.4176 with only a name.
            Run("gps 23.7089 90.4176", "start LT_Customer_Entry_Activity", "tap btn_new", "type et_customer_name Next Door Mart",
                "tap btn_send", "tap btn_yes_cmd_dialog");
            Assert.Equal("23.7089", Customer("Next Door Mart")._lat);

            // The visit point differs only in the seventh longitude decimal, and the distance
            // shown is exactly "0".
            var screen = Run("back", "start LT_Customer_Visit_Activity", "gps 23.7089 90.4176001", "tap btn_loc",
                "tap btn_add", "search SearchView01 Next Door", "tap lv_list 0");
            Assert.Contains("et_distance EditText \"0\"", screen);
        }
    }
}
