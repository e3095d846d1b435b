namespace BO
{
    /// <summary>
    /// Map marker; the coordinates are text.
    /// </summary>
    public class OR_Sales_CoordinatesBO
    {
        public string Latitude { get; set; }
        public string Longitude { get; set; }
        public string Color { get; set; }
        public string ID { get; set; }
        public string Title { get; set; }
    }
}
