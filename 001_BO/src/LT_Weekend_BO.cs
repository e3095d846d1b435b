/*
 * Weekend day flag and name, built on DB_Access_BO. Its _user_id hides the base property.
 */
namespace BO
{
    public class LT_Weekend_BO : DB_Access_BO
    {
        public bool _isweekend { get; set; }
        public string _name { get; set; }
        public string _user_id { get; set; }
    }
}
