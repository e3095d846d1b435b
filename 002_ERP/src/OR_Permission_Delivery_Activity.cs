using System.Collections.Generic;
using System.Threading.Tasks;
using Android.App;
using BO;

namespace ERP
{
    /// <summary>
    /// Who may approve delivery: the invoice permission screen's list, with the delivery endpoints.
    /// </summary>
    [Activity(Label = "", ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]
    public class OR_Permission_Delivery_Activity : OR_Permission_Invoice_Activity
    {
        protected override string Title => "Delivery Permission";
        protected override Result_BO Set_Permission(LT_User_Location_BO bo) => new LT_WebService_Access().Set_Permission_Delivery(bo);
        protected override Task<List<LT_User_Basic_BO>> Get_Permission(LT_User_BO bo) => new LT_WebService_Access().Get_Permission_Delivery(bo);
    }
}
