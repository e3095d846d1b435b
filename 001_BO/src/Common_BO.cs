/*
 * Holds shared request values as public members that derived objects inherit: two XML strings, a
 * date range, user details, a function code, a module code and report settings.
 */
using System.Security.Cryptography;
namespace BO
{
    public class Common_BO : BO.DB_Access_BO
    {
        public string _xmlStr1 { get; set; }
        public string _xmlStr2 { get; set; }
        public string _From_Date { get; set; }
        public string _To_Date { get; set; }
        public string _User_Id = "";
        public string _User_Name = "";
        public int _F_Code = 0;
        public string _Module_Code = "";
        public string _Report_File_Name = "";
        /// <summary>
        /// The report format defaults to "1" rather than an empty string.
        /// </summary>
        public string _Report_Format = "1";
        public string _Password = "";
        public string _User_EmpID = "";
    }
}
