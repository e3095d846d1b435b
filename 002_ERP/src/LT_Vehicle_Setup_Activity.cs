using Android.App;
using BO;

namespace ERP
{
    /// <summary>
    /// The admin's meter reading photo rule for the company: the attendance setup screen for the
    /// meter_image rule.
    /// </summary>
    [Activity(Label = "", ConfigurationChanges = Android.Content.PM.ConfigChanges.ScreenSize | Android.Content.PM.ConfigChanges.Orientation)]
    public class LT_Vehicle_Setup_Activity : LT_Attendance_Setup_Activity
    {
        protected override string Title => "Meter reading photo required";
        protected override MyEnum.CompanySetup Option => MyEnum.CompanySetup.meter_image;
        protected override void Update_Stored_Rule(string value)
        {
            LT_User_Access_BO ubo = new LT_User_Access_BO();
            ubo._meter_image = value;
            new DataBase().LT_User_Access_BO_Update_Meter_Image(ubo);
        }
    }
}
