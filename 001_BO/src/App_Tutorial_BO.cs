/*
 * Carries one tutorial entry's module, title, description and link; all four start as empty
 * strings.
 */
namespace BO
{
    public class App_Tutorial_BO
    {
        public string _module_name = "";
        public string _title = "";
        public string _desc = "";
        public string _link = "";
    }
} 
