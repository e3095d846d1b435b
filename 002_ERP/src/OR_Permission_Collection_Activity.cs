/*
 * Reuses the inherited permission screen unchanged except for its title and the pair of web calls
 * that load and save user permissions; each call builds a new LT_WebService_Access.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.App;
using BO;

namespace ERP
{
    /// <summary>
    /// Who may approve collection: the invoice permission screen's list, with the collection endpoints.
    /// </summary>
    [Activity(Label = "", ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]
    public class OR_Permission_Collection_Activity : OR_Permission_Invoice_Activity
    {
        protected override string Title => "Collection Permission";
        /// <summary>
        /// Saving returns a Result_BO directly, while loading below returns a Task, matching the
        /// base class signatures.
        /// </summary>
        protected override Result_BO Set_Permission(LT_User_Location_BO bo) => new LT_WebService_Access().Set_Permission_Collection(bo);
        protected override Task<List<LT_User_Basic_BO>> Get_Permission(LT_User_BO bo) => new LT_WebService_Access().Get_Permission_Collection(bo);
    }
}
