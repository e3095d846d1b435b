// Stands in for the company's LORVARA.svc miscellaneous endpoints (app tutorials).
using System.Collections.Generic;
using System.Linq;
using BO;

namespace ErpService
{
    class Misc_Handlers
    {
        readonly Store _db;

        public Misc_Handlers(Store db) { _db = db; }

        public void Register(Server s)
        {
            s.On<Master_BO, List<App_Tutorial_BO>>("Get_App_Tutorial", bo => _db.Data.Tutorials.ToList());
        }
    }
}
