/*
 * Display row for a task; its five text fields start empty.
 */
namespace BO
{
    public class LT_Task_View_BO
    {
        public string _td = "";
        public string _tm = "";
        public string _fm = "";
        public string _fd = "";
        public string _st = "";
    }
} 
