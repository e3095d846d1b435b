/*
 * Holds an id, a name and an option as strings, each null until assigned.
 */
namespace BO
{
    public class FTP_Server_BO
    {
        public string _id { get; set; }
        public string _name { get; set; }
        public string _option { get; set; }
    }
}
