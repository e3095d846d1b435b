/*
 * Groups the app's numeric option codes as enums nested in MyEnum, so callers write names such as
 * MyEnum.Dashboard.active. Every enum here is int-based. Each value is either set explicitly or
 * follows C#'s rule of one more than the previous member, so inserting or reordering members that
 * have no explicit value shifts their numbers. An int outside a set's named values still casts
 * without error and prints as the bare number.
 */
namespace ERP
{
    public class MyEnum
    {
        /// <summary>
        /// Numbered from 1, so default(Dashboard) is 0 and has no name. task_single_own,
        /// task_single_assign and task_all are 15 to 17 here but 12 to 14 in LT_Activity_Options,
        /// so an int taken from one set does not give the same name in the other.
        /// </summary>
        public enum Dashboard
        {
            active = 1,
            delay_less = 2,
            delay_over = 3,
            not_found_today = 4,
            in_done = 5,
            in_pending = 6,
            out_done = 7,
            out_pending = 8,
            visit_done = 9,
            visit_not_done = 10,
            total_visit = 11,
            collection = 12,
            bill = 13,
            traveling = 14,
            task_single_own = 15,
            task_single_assign = 16,
            task_all = 17,
            tour = 18,
        }
        /// <summary>
        /// Also starts at 1, and collection is 2 here but 12 in Dashboard, so the two sets must not
        /// be mixed by number.
        /// </summary>
        public enum Dashboard_OR
        {
            sales = 1,
            collection = 2,
            order = 3,
            invoice = 4,
            delivery = 5,
            cancel = 6,
            coll_qty = 7,
            coll_verify = 8,
            coll_decline = 9,
            target_sales = 10,
            od_top_seller = 11,
            od_top_collector = 12,
            mon_top_seller = 13,
            mon_top_collector = 14,
            mon_top_product = 15,
            mon_top_customer = 16,
            mon_coll_target = 17,
            mon_coll = 18,
            mon_target_vs_col = 19,

        }
        /// <summary>
        /// driving is 0, so an unset field of this type reads as driving.
        /// </summary>
        public enum GoogleMap_Direction_Mode
        {
            driving = 0,
            walking = 1
        }
        public enum LT_Activity_Options
        {
            attendance = 0,
            location_service_off = 1,
            travellling = 2,
            task_repot = 3,
            task_report_own = 4,
            visit_report = 5,
            tour_report = 6,
            bill_report = 7,
            vehicle_report = 8,
            collection_report = 9,
            task_done = 10,
            task_pending = 11,
            task_single_own = 12,
            task_single_assign = 13,
            task_all = 14,
            leave_report = 15,
            // The meter entry screen reads 2 as the end reading and anything else as the start.
            // Both share a value with an option above, whose ToString may then give these names.
            vehicle_entry_start = 1,
            vehicle_entry_end = 2,

        }
        /// <summary>
        /// call_officer and the three members after it have no explicit value and take 14, 15, 16
        /// and 17, one past the member before each; a member inserted ahead of them renumbers them.
        /// </summary>
        public enum LT_Menu_List
        {
            department_setup = 0,
            designation_setup = 1,
            location_setup = 2,
            user_setup = 3,
            user_permission = 4,
            current_location = 5,
            current_location_ui = 6,
            history_on_map = 7,
            history_report = 8,
            offline_location = 9,
            current_loc_update = 10,
            attendance_send = 11,
            attendance_report = 12,
            compability_check = 13,
            call_officer,
            location_service_off,
            travelling_entry,
            travelling_report,

        }
        /// <summary>
        /// Skips 0 and 8 to 18: casting 8 gives a value that Enum.IsDefined rejects and whose
        /// ToString is "8". Named values print with their leading underscore, so 21 prints as
        /// _warehouse.
        /// </summary>
        public enum MasterType
        {
            _department = 1,
            _location = 2,
            _designation = 3,
            _report_tracking = 4,
            _officer = 5,
            _bill_type = 6,
            _sales_location = 7,
            _product_category=19,
            _product_type=20,
            _warehouse=21,
            _product_unit=22, 
           _collection_mode=23,
            _invoice_type=24,
            _customer=25,
            _product=26,
            _report_sales=27,
            _territory=28,
            _supplier=29,
            _cust_type=30,
            _order_status=31,
            _fin_year=32

        }
        /// <summary>
        /// No explicit values, so Petrochem is 0 through Team_Tracker at 5 by declaration order;
        /// reordering the list changes every stored number.
        /// </summary>
        public enum Module_List
        {
            Petrochem,
            Petrochem_Agro,
            Solar_Power_Limited,
            Human_Resources,
            Security,
            Team_Tracker
        }
        /// <summary>
        /// new_order is 0, the value of any unset Order.
        /// </summary>
        public enum Order
        {
            new_order=0,
            all_order_view=1, 
            invoice_pending=2,
            invoice_view=3, 
            delivery_pending=4,
            delivery_view=5, 
            print=6
        }
        /// <summary>
        /// Runs 1 to 14 without gaps; 0 has no name.
        /// </summary>
        public enum OrderReport
        {
            sales_order = 1,
            sales_report = 2,
            collection_report = 3,
            invoice_challan = 4,
            sales_target = 5,
            target_vs_sales = 6,
            collection_forcast = 7,
            forecast_vs_collection = 8,
            customer_ledger = 9,
            supplier_purchase = 10,
            opening_stock_report = 11,
            stock_report = 12,
            aging_report=13,
            attendance=14
             
        }
        public enum LORVARA_Customer_Stock
        {
            party_stock_update = 0,
            party_stock_report = 1,
        }
        /// <summary>
        /// Contiguous from 0 to 10, so any int in that range names exactly one member.
        /// </summary>
        public enum LORVARA_Menu_List
        {
            sales_order = 0,
            collection_report = 1,
            sales_report = 2,
            target_vs_sales_report = 3,
            ledger_report = 4,
            aging_report = 5,
            party_dues_report = 6,
            circular_marketing = 7,
            call_head_office = 8,            
            sales_collection_dues = 9,
            party_stock = 10,
        }       
        public enum LORVARA_Menu_Sales_Order
        {
            new_sales_order = 0,
            edit_sales_order = 1,
            pending_for_approval = 2,
            all_sales_order = 3,
            sales_order_report = 4,
            product_information = 5,
        }
        /// <summary>
        /// Nested in MyEnum, so it is MyEnum.Security and does not clash with Module_List.Security.
        /// </summary>
        public enum Security
        {
            user_create = 0,
            menu_assign_to_profile = 1,
            profile_assign_to_group = 2,
            menu_assign_to_user = 3,
            zone_access = 4,
            user_access_report = 5,
        }
        
        /// <summary>
        /// request is 0, the default; values run 0 to 4.
        /// </summary>
        public enum Service
        {
            request=0,
            processing=1,
            completed=2,
            hold=3,
            option=4

        }
        /// <summary>
        /// Starts at 1, so 0 is unnamed; meter_image is 5.
        /// </summary>
        public enum CompanySetup
        {
            customer_view_permission = 1,
            others = 2,
            attendance_image = 3,
            customer_image = 4,
            meter_image = 5
        }

    }
}
