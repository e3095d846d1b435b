namespace BO
{
    /// <summary>
    /// Base type carrying _user_id for several setup objects.
    /// </summary>
    public class DB_Access_BO
    {
        public string _user_id { get; set; }
    }
}
