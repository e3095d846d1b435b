// Stand-in for the company's web service: helpers shared by the handlers.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using BO;

namespace ErpService
{
    static class Helpers
    {
        /// <summary>A filter of "0" or empty means all; anything else must equal the value.</summary>
        internal static bool Matches(string filter, string value) { return string.IsNullOrEmpty(filter) || filter == "0" || filter == value; }

        // Replies carry no JSON null: empty text and an empty image instead.
        internal static T No_Nulls<T>(T bo)
        {
            foreach (PropertyInfo p in typeof(T).GetProperties().Where(p => p.CanWrite && p.PropertyType == typeof(string) && p.GetValue(bo) == null)) p.SetValue(bo, "");
            foreach (FieldInfo f in typeof(T).GetFields().Where(f => f.GetValue(bo) == null))
            {
                if (f.FieldType == typeof(string)) f.SetValue(bo, "");
                else if (f.FieldType == typeof(byte[])) f.SetValue(bo, new byte[0]);
            }
            return bo;
        }

        internal static Result_BO Fail(string message) { return new Result_BO { _Ref_No = "", _General_No = "", _Message = message }; }

        internal static string Time(string hh_mm_ss) { return DateTime.ParseExact(hh_mm_ss, "HH:mm:ss", CultureInfo.InvariantCulture).ToString("hh:mm tt", CultureInfo.InvariantCulture); }

        // The device writes numbers in its own culture, so a decimal comma becomes a point; blank or bad text is 0.
        internal static decimal Number(string s)
        {
            decimal d;
            return decimal.TryParse((s ?? "").Trim().Replace(',', '.'), NumberStyles.Number, CultureInfo.InvariantCulture, out d) ? d : 0;
        }

        internal static string Money(decimal d) { return d.ToString("0.00", CultureInfo.InvariantCulture); }

        #region Reports

        // Format "1": a one-font PDF with the lines as text; any other: tab-separated text.
        internal static Report_BO Report(string title, List<string[]> lines, string format)
        {
            byte[] file = format == "1" ? Pdf(title, lines) : Tsv(title, lines);
            return new Report_BO { _res_status = true, _res_message = "", _user_id = "", _entry_by = "", _xml_str = "", _File_Byte = file };
        }

        // Lines already tab-separated: format "1" is a PDF of them, anything else the text itself.
        internal static Report_BO Report(List<string> lines, string format)
        {
            byte[] file = format == "1" ? Pdf(lines.Select(l => l.Replace("\t", "    ")).ToList()) : Encoding.UTF8.GetBytes(string.Join("\n", lines) + "\n");
            return No_Nulls(new Report_BO { _File_Byte = file, _res_status = true, _res_message = "Report ready." });
        }

        internal static byte[] Tsv(string title, List<string[]> lines)
        {
            return Encoding.UTF8.GetBytes(title + "\n" + string.Join("\n", lines.Select(l => string.Join("\t", l.Select(c => (c ?? "").Replace('\t', ' ').Replace('\n', ' '))))) + "\n");
        }

        internal static byte[] Pdf(string title, List<string[]> lines)
        {
            return Pdf(new[] { title, "" }.Concat(lines.Select(l => string.Join("  |  ", l))).ToList());
        }

        internal static byte[] Pdf(List<string> lines)
        {
            const int per_page = 50;
            List<List<string>> pages = new List<List<string>>();
            for (int i = 0; i < lines.Count; i += per_page) pages.Add(lines.Skip(i).Take(per_page).ToList());
            // Objects: 1 catalog, 2 pages, 3 font, then a page and its content per page.
            List<string> objects = new List<string> { "<< /Type /Catalog /Pages 2 0 R >>", null, "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica >>" };
            List<string> kids = new List<string>();
            foreach (List<string> page in pages)
            {
                StringBuilder text = new StringBuilder("BT /F1 9 Tf 30 810 Td 12 TL\n");
                foreach (string line in page) text.Append("(" + Pdf_Text(line) + ") Tj T*\n");
                text.Append("ET");
                kids.Add((objects.Count + 1) + " 0 R");
                objects.Add("<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Resources << /Font << /F1 3 0 R >> >> /Contents " + (objects.Count + 2) + " 0 R >>");
                objects.Add("<< /Length " + Encoding.ASCII.GetByteCount(text.ToString()) + " >>\nstream\n" + text + "\nendstream");
            }
            objects[1] = "<< /Type /Pages /Kids [" + string.Join(" ", kids) + "] /Count " + pages.Count + " >>";
            MemoryStream mem = new MemoryStream();
            List<long> offsets = new List<long>();
            void Write(string s) { byte[] b = Encoding.ASCII.GetBytes(s); mem.Write(b, 0, b.Length); }
            Write("%PDF-1.4\n");
            for (int i = 0; i < objects.Count; i++) { offsets.Add(mem.Length); Write((i + 1) + " 0 obj\n" + objects[i] + "\nendobj\n"); }
            long xref = mem.Length;
            Write("xref\n0 " + (objects.Count + 1) + "\n0000000000 65535 f \n");
            foreach (long o in offsets) Write(o.ToString("D10", CultureInfo.InvariantCulture) + " 00000 n \n");
            Write("trailer\n<< /Size " + (objects.Count + 1) + " /Root 1 0 R >>\nstartxref\n" + xref + "\n%%EOF\n");
            return mem.ToArray();
        }

        // Helvetica in the PDF takes printable ASCII; others become '?'.
        static string Pdf_Text(string s)
        {
            StringBuilder b = new StringBuilder();
            foreach (char c in s ?? "") b.Append(c == '(' || c == ')' || c == '\\' ? "\\" + c : c >= ' ' && c < 127 ? c.ToString() : "?");
            return b.ToString();
        }


        #endregion
    }
}
