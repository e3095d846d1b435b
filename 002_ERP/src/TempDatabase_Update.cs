using System;
using System.Collections.Generic;
using BO;

namespace ERP
{
    /// <summary>
    /// Master lists for the spinners: the ones the sign-in stored in Main_Master_BO, read back by
    /// master type, and the fixed lists built here. The _With_All lists start with the "All"
    /// entry (code "0").
    /// </summary>
    public class TempDatabase_Update
    {
        #region Stored master lists

        List<Master_BO> Get_Master(MyEnum.MasterType _type)
        {
            List<Master_BO> lists = new DataBase().Main_Master_BO_Select((int)_type);
            return lists ?? new List<Master_BO>();
        }

        List<Master_BO> With_All(List<Master_BO> lists)
        {
            return new MyCommon_BLL().Master_Object_With_All(lists);
        }

        public List<Master_BO> Get_Department_List_With_All() { return With_All(Get_Master(MyEnum.MasterType._department)); }
        public List<Master_BO> Get_Location_List() { return Get_Master(MyEnum.MasterType._location); }
        public List<Master_BO> Get_Location_List_With_All() { return With_All(Get_Location_List()); }
        public List<Master_BO> Get_Tracking_Report_List() { return Get_Master(MyEnum.MasterType._report_tracking); }
        public List<Master_BO> Get_Officer_List() { return Get_Master(MyEnum.MasterType._officer); }
        public List<Master_BO> Get_Officer_List_With_All() { return With_All(Get_Officer_List()); }
        public List<Master_BO> Get_BillType_List() { return Get_Master(MyEnum.MasterType._bill_type); }
        public List<Master_BO> Get_SalesLocation_List() { return Get_Master(MyEnum.MasterType._sales_location); }
        public List<Master_BO> Get_SalesLocation_List_With_All() { return With_All(Get_SalesLocation_List()); }
        public List<Master_BO> Get_ProductCategory_List() { return Get_Master(MyEnum.MasterType._product_category); }
        public List<Master_BO> Get_ProductType_List() { return Get_Master(MyEnum.MasterType._product_type); }
        public List<Master_BO> Get_ProductType_List_With_All() { return With_All(Get_ProductType_List()); }
        public List<Master_BO> Get_Warehouse_List() { return Get_Master(MyEnum.MasterType._warehouse); }
        public List<Master_BO> Get_Product_Unit_List() { return Get_Master(MyEnum.MasterType._product_unit); }
        public List<Master_BO> Get_CollectionMode_List() { return Get_Master(MyEnum.MasterType._collection_mode); }
        public List<Master_BO> Get_CollectionMode_List_With_All() { return With_All(Get_CollectionMode_List()); }
        public List<Master_BO> Get_InvoiceType_List() { return Get_Master(MyEnum.MasterType._invoice_type); }
        public List<Master_BO> Get_Customer_List_Active() { return new MyCommon_BLL().Get_Customer_Active(Get_Master(MyEnum.MasterType._customer)); }
        public List<Master_BO> Get_Product_List() { return Get_Master(MyEnum.MasterType._product); }
        public List<Master_BO> Get_SalesRepot_List() { return Get_Master(MyEnum.MasterType._report_sales); }
        public List<Master_BO> Get_Territory_List() { return Get_Master(MyEnum.MasterType._territory); }
        public List<Master_BO> Get_Customer_Type_List() { return Get_Master(MyEnum.MasterType._cust_type); }
        public List<Master_BO> Get_Order_Status_List_With_All() { return With_All(Get_Master(MyEnum.MasterType._order_status)); }
        public List<Master_BO> Get_Financial_Year_List() { return Get_Master(MyEnum.MasterType._fin_year); }

        #endregion

        #region Fixed lists

        List<Master_BO> Fixed_List(params string[] code_name)
        {
            List<Master_BO> lists = new List<Master_BO>();
            for (int i = 0; i + 1 < code_name.Length; i += 2)
            {
                lists.Add(new Master_BO { _Code = code_name[i], _Name = code_name[i + 1] });
            }
            return lists;
        }

        // Code "1" is cash (the sales order passes it to the product picker as the price mode).
        public List<Master_BO> Get_PayMode_List() { return Fixed_List("1", "Cash", "2", "Credit"); }
        public List<Master_BO> Get_PayMode_List_With_All() { return With_All(Get_PayMode_List()); }
        // Products and customers store "A" for active.
        public List<Master_BO> Get_Status_List() { return Fixed_List("A", "Active", "I", "Inactive"); }
        public List<Master_BO> Get_YES_NO_List() { return Fixed_List("0", "No", "1", "Yes"); }
        // MyCommon_BLL.Show_Report saves format "1" as .PDF and any other as .Xls.
        public List<Master_BO> Get_Report_Format_List() { return Fixed_List("1", "PDF", "2", "Excel"); }
        // The slot code is the number of age buckets; the report screen gives the days per bucket.
        public List<Master_BO> Get_Aging_Slot_List() { return Fixed_List("3", "3 Slots", "4", "4 Slots", "5", "5 Slots", "6", "6 Slots"); }

        public List<Master_BO> Get_Load_Year_List()
        {
            List<Master_BO> lists = new List<Master_BO>();
            int _year = DateTime.Now.Year;
            for (int y = _year; y >= _year - 4; y--)
            {
                lists.Add(new Master_BO { _Code = y.ToString(), _Name = y.ToString() });
            }
            return lists;
        }

        #endregion

        /// <summary>
        /// Reloads the master lists from the server into the local table, and the products as the
        /// sign-in stores them. Blocks, so callers run it on a worker thread.
        /// </summary>
        public void Load_Initial_Static_Variable(int op)
        {
            try
            {
                List<Master_BO> _lmbo = new LT_WebService_Access().Get_Master_All(op);
                if (_lmbo == null || _lmbo.Count == 0)
                {
                    return;
                }

                DataBase db = new DataBase();
                db.Main_Master_BO_CreateTable();
                db.Main_Master_BO_Delete_All();
                db.Main_Master_BO_Insert(_lmbo);

                // Products with rates come from the product list, as the sign-in reply carries them.
                BO.LT_User_Access_BO _me = db.LT_User_Own_Info_Select();
                OR_Product_BO _param = new OR_Product_BO { _cc = _me._cc, _userid = _me._uid, _op = 1 };
                List<OR_Product_BO> _products = new LT_WebService_Access().Get_Product(_param).GetAwaiter().GetResult();
                if (_products == null || _products.Count == 0)
                {
                    return;
                }

                db.Product_BO_CreateTable();
                db.Product_BO_Delete_All();
                db.Product_BO_Insert(_products);

                MyStatic_Class._list_product_pbo = _products;
                MyStatic_Class._list_product_active_pbo = new MyCommon_BLL().Get_Active_Product(_products);
            }
            catch (Exception)
            {
            }
        }
    }
}
