/*
 * Describes one holiday entry with typed serial, date and user numbers, plus audit timestamps kept
 * as text and two name strings.
 */
using System;

namespace BO
{
    public class Holiday_BO
    {
        public int SL_No { get; set; }
        /// <summary>
        /// Date is a DateTime value, so an unset holiday reads as DateTime.MinValue rather than
        /// null.
        /// </summary>
        public DateTime Date { get; set; }
        public string TimeStamp { get; set; }
        public string Caption { get; set; }
        public string Description { get; set; }
        public int Task_Code { get; set; }
        public int Added_By { get; set; }
        public string Added_TimeStamp { get; set; }
        public int Edited_By { get; set; }
        public string Edited_TimeStamp { get; set; }

        //Extracted Data
        public string Added_By_Name { get; set; }
        public string Edited_By_Name { get; set; }
    }
}
