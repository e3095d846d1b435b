/*
 * Holds one flag, IsON, which defaults to false.
 */
namespace BO
{
    public class Location_Service_BO
    {
        public bool IsON { get; set; }
    }

}
