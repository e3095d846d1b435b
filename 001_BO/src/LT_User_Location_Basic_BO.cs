/*
 * One location point as text: address, battery, coordinates, speed, time and data type, each null
 * until set.
 */
namespace BO
{
    public class LT_User_Location_Basic_BO
    {
        public string _add { get; set; }
        public string _bat { get; set; }
        public string _lat { get; set; }
        public string _lng { get; set; }
        public string _spd { get; set; }
        public string _time { get; set; }
        public string _dtype { get; set; }
    }
}
