/*
 * Carries a report file's contents as a byte array on the shared base.
 */
namespace BO
{
    public class Report_BO : BO.DB_Access_BO
    {
        public byte[] _File_Byte { get; set; }
    }
}
