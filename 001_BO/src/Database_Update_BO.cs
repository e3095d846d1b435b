/*
 * Carries a single update date as text, which is null until set.
 */
namespace BO
{
    public class Database_Update_BO
    {
        public string _update_date { get; set; }
    }
}
