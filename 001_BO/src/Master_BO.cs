/*
 * Carries one master record as settable strings: a code, a name, status text, a unique id, two
 * more names, and parent, parent-of-parent and root codes.
 */
namespace BO
{
    public class Master_BO : BO.DB_Access_BO
    {
        public string _Code { get; set; }
        public string _Name { get; set; }
        public string _Status_Desc { get; set; }
        public string _Unique_ID { get; set; }
        public string _Name_One { get; set; }
        public string _Name_Two { get; set; }
        public string _Parent_Code { get; set; }
        public string _Parent_Parent_Code { get; set; }
        public string _Root_Code { get; set; }
    }
}
