/*
 * Pairs a URL name with a user id and has no base class.
 */
namespace BO
{
    public class WebService_BO
    {
        public string _URL_Name { get; set; }
        public string _User_Id { get; set; }
    }
}
