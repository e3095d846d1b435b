/*
 * Binds master lists to spinners. Every public method ends in LT_Load_Common_Spinner, which sets a
 * new SpinnerAdapterCommon over the list. The first group takes a list from the caller and differs
 * only in name. The second group reads a fresh list from TempDatabase_Update on each call. Because
 * the second group keeps no reference to what it binds, a caller that later reads items by spinner
 * position must fetch the same list itself, as the dashboard does for departments.
 */
using System.Collections.Generic;
using Android.App;
using Android.Widget;
using BO;

namespace ERP
{
    /// <summary>
    /// Binds master lists to spinners through SpinnerAdapterCommon. The list is bound as given:
    /// callers read their own list by the spinner position, so nothing is added or sorted here.
    /// </summary>
    public class LT_Load_Spinner
    {
        #region Given lists

        public void LT_Load_Common_Spinner(Activity _activity, Spinner _spinner, List<Master_BO> _list)
        {
            // Each call replaces the spinner's adapter. A caller that rebinds must also replace
            // whatever list it indexes by position.
            _spinner.Adapter = new SpinnerAdapterCommon(_activity, _list);
        }

        /// <summary>
        /// Location, user and report lists pass straight through. "With_All" in a name here adds
        /// nothing, because the caller supplies the list already prepared.
        /// </summary>
        public void LT_Load_Location_With_All(Activity _activity, Spinner _spinner, List<Master_BO> _list) { LT_Load_Common_Spinner(_activity, _spinner, _list); }
        public void LT_Load_User(Activity _activity, Spinner _spinner, List<Master_BO> _list) { LT_Load_Common_Spinner(_activity, _spinner, _list); }
        public void Load_User(Activity _activity, Spinner _spinner, List<Master_BO> _list) { LT_Load_Common_Spinner(_activity, _spinner, _list); }
        public void Load_Report_Information(Activity _activity, Spinner _spinner, List<Master_BO> _list) { LT_Load_Common_Spinner(_activity, _spinner, _list); }

        #endregion

        #region Stored and fixed lists

        /// <summary>
        /// Each stored-list loader reads its list anew on every call, so two calls may bind
        /// separate list objects.
        /// </summary>
        public void Load_Report_Format(Activity _activity, Spinner _spinner) { LT_Load_Common_Spinner(_activity, _spinner, new TempDatabase_Update().Get_Report_Format_List()); }
        public void Load_Status(Activity _activity, Spinner _spinner) { LT_Load_Common_Spinner(_activity, _spinner, new TempDatabase_Update().Get_Status_List()); }
        public void Load_YES_NO(Activity _activity, Spinner _spinner) { LT_Load_Common_Spinner(_activity, _spinner, new TempDatabase_Update().Get_YES_NO_List()); }
        public void LT_Load_Bill_Type(Activity _activity, Spinner _spinner) { LT_Load_Common_Spinner(_activity, _spinner, new TempDatabase_Update().Get_BillType_List()); }
        public void LT_Load_Collection_Mode(Activity _activity, Spinner _spinner) { LT_Load_Common_Spinner(_activity, _spinner, new TempDatabase_Update().Get_CollectionMode_List()); }
        public void LT_Load_Collection_Mode_With_All(Activity _activity, Spinner _spinner) { LT_Load_Common_Spinner(_activity, _spinner, new TempDatabase_Update().Get_CollectionMode_List_With_All()); }
        public void LT_Load_Department_With_All(Activity _activity, Spinner _spinner) { LT_Load_Common_Spinner(_activity, _spinner, new TempDatabase_Update().Get_Department_List_With_All()); }
        public void LT_Load_Invoice_Type(Activity _activity, Spinner _spinner) { LT_Load_Common_Spinner(_activity, _spinner, new TempDatabase_Update().Get_InvoiceType_List()); }
        public void LT_Load_PayMode(Activity _activity, Spinner _spinner) { LT_Load_Common_Spinner(_activity, _spinner, new TempDatabase_Update().Get_PayMode_List()); }
        public void LT_Load_PayMode_With_All(Activity _activity, Spinner _spinner) { LT_Load_Common_Spinner(_activity, _spinner, new TempDatabase_Update().Get_PayMode_List_With_All()); }
        public void LT_Load_Product_Type(Activity _activity, Spinner _spinner) { LT_Load_Common_Spinner(_activity, _spinner, new TempDatabase_Update().Get_ProductType_List()); }
        public void LT_Load_Product_Type_With_All(Activity _activity, Spinner _spinner) { LT_Load_Common_Spinner(_activity, _spinner, new TempDatabase_Update().Get_ProductType_List_With_All()); }
        public void LT_Load_Product_Unit(Activity _activity, Spinner _spinner) { LT_Load_Common_Spinner(_activity, _spinner, new TempDatabase_Update().Get_Product_Unit_List()); }
        /// <summary>
        /// Products, like categories below, go through Master_Object_With_All here. The other
        /// "_With_All" loaders take a list that TempDatabase_Update returns already prepared.
        /// </summary>
        public void LT_Load_Product_With_All(Activity _activity, Spinner _spinner) { LT_Load_Common_Spinner(_activity, _spinner, new MyCommon_BLL().Master_Object_With_All(new TempDatabase_Update().Get_Product_List())); }
        public void LT_Load_Sales_Location(Activity _activity, Spinner _spinner) { LT_Load_Common_Spinner(_activity, _spinner, new TempDatabase_Update().Get_SalesLocation_List()); }
        public void LT_Load_Sales_Location_With_All(Activity _activity, Spinner _spinner) { LT_Load_Common_Spinner(_activity, _spinner, new TempDatabase_Update().Get_SalesLocation_List_With_All()); }
        public void LT_Load_Warehouse(Activity _activity, Spinner _spinner) { LT_Load_Common_Spinner(_activity, _spinner, new TempDatabase_Update().Get_Warehouse_List()); }
        public void LT_Load_Year(Activity _activity, Spinner _spinner) { LT_Load_Common_Spinner(_activity, _spinner, new TempDatabase_Update().Get_Load_Year_List()); }

        // The sales report fills its category spinner with this first (all categories), and
        // rebinds it with the categories of a product type when a type is picked.
        public void LT_Load_Product_Category_With_All(Activity _activity, Spinner _spinner) { LT_Load_Common_Spinner(_activity, _spinner, new MyCommon_BLL().Master_Object_With_All(new TempDatabase_Update().Get_ProductCategory_List())); }

        #endregion
    }
}
