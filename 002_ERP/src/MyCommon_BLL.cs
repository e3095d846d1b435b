/*
 * Collects helpers shared across the app's screens: lenient string-to-number and string-to-bool
 * conversion, date and time checks, address building for images kept on a remote server, filtering
 * of cached master lists, network checks, list-view sizing, image resizing and opening a report in
 * another app. Most list methods create a fresh TempDatabase_Update, read a full list and narrow
 * it with LINQ, so each call reads the store again and nothing is cached here. Across the filters
 * the code "0" means no filter for that level, the same code as the "All" entry that
 * Master_Object_With_All puts first. Many methods catch every exception and return a default, so
 * failure shows up as an empty, zero or false result.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Mail;
using System.Net.NetworkInformation;
using System.Text;
using System.Text.RegularExpressions;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Net;
using Android.OS;
using Android.Widget;
using AndroidX.Core.App;
using AndroidX.Core.Content;
using AndroidX.Core.Graphics.Drawable;
using BO;
using FFImageLoading.Views;

namespace ERP
{
    /// <summary>
    /// Holds no fields; every method works only from its arguments, static values in MyStatic_Class
    /// and the local stores, so instances can be created freely, as Set_User_Image_ImageViewAsync
    /// itself does.
    /// </summary>
    public class MyCommon_BLL
    {
        public void Send_Email_From_Gmail(string Mail_To, string Mail_CC, string Mail_BCC, string Mail_Subject, string Mail_Message)
        {
            // Sends one message from a fixed account through Gmail's SMTP service over SSL on port
            // 587, giving up after ten seconds. Every exception is swallowed, so the caller cannot
            // tell a sent mail from a failed one.
            try
            {
                const string From = "app.sender@mail.example";
                const string Password = "<SMTP_PASSWORD>";

                SmtpClient myNewSmtpClient = new SmtpClient();
                myNewSmtpClient.Port = 587;
                myNewSmtpClient.Host = "smtp.gmail.com"; //Or Gmail is smtp.gmail.com  
                myNewSmtpClient.EnableSsl = true;
                myNewSmtpClient.Timeout = 10000;
                myNewSmtpClient.DeliveryMethod = SmtpDeliveryMethod.Network;
                myNewSmtpClient.UseDefaultCredentials = false;
                myNewSmtpClient.Credentials = new NetworkCredential(From, Password);

                System.Net.Mail.MailMessage msg = new System.Net.Mail.MailMessage();
                msg.From = new MailAddress(From);
                msg.BodyEncoding = System.Text.Encoding.UTF8;
                msg.DeliveryNotificationOptions = System.Net.Mail.DeliveryNotificationOptions.OnFailure; // optional

                // Each of To, CC and BCC takes at most one address, since MailAddress parses a
                // single address; a comma-separated list throws FormatException and the mail is
                // dropped. An empty string skips the field, while null passes this test and then
                // fails in MailAddress.
                if (Mail_To != "")
                {
                    msg.To.Add(new System.Net.Mail.MailAddress(Mail_To));
                }


                if (Mail_CC != "")
                {
                    msg.CC.Add(new System.Net.Mail.MailAddress(Mail_CC));
                }

                if (Mail_BCC != "")
                {
                    msg.Bcc.Add(new System.Net.Mail.MailAddress(Mail_BCC));
                }

                msg.Subject = Mail_Subject;
                msg.Body = Mail_Message;

                // If all three recipient fields were empty, Send throws InvalidOperationException
                // for lack of recipients, which the catch below hides.
                myNewSmtpClient.Send(msg);
            }
            catch(Exception)
            {

            }
            

        }

        // Convert Strig To Intger Value
        public int Convert_Integer_Value(string st)
        {
            // Parses as decimal first so text with a fraction is accepted, then truncates toward
            // zero: "12.9" gives 12 and "-3.7" gives -3. Blank text makes Convert.ToDecimal throw,
            // null makes Trim throw, and a value outside the int range makes the cast throw
            // OverflowException; each lands in the catch and yields 0.
            try
            {
                decimal c = Convert.ToDecimal(st);
                return st.Trim() == "" ? 0 : (int)c;
            }
            catch { }

            return 0;
        }

        // Convert Strig To Decimal Value
        public decimal Convert_Decimal_Value(string st)
        {
            try
            {
                // Blank text is mapped to "0" before parsing; null fails on Trim and unparsable
                // text fails in decimal.Parse, and both return zero through the catch. Parsing
                // follows the current culture's decimal separator.
                return decimal.Parse(st.Trim() == "" ? "0" : st.Trim());
            }
            catch { }

            return decimal.Zero;
        }

        // Convert Strig To Double Value
        public double Convert_Double_Value(string st)
        {
            try
            {
                // Same pattern as Convert_Decimal_Value with double.Parse: blank gives 0.0, while
                // null or unparsable text reaches the catch and also gives 0.0.
                return double.Parse(st.Trim() == "" ? "0" : st.Trim());
            }
            catch { }

            return 0.0;
        }

        // Convert String To Bool Value
        public bool Convert_Bool_Value(string st)
        {
            try
            {
                // true.ToString() is "True", so after trimming the accepted true forms are exactly
                // "A", "True" and "1", and case matters: "true" or "a" fall through. "False", "I"
                // and blank give false explicitly; every other value, and null through the catch,
                // also ends at the final false.
                if ((st.Trim() == "A") || (st.Trim() == true.ToString()) || (st.Trim() == "1"))
                {
                    return bool.Parse("true");
                }
                else if ((st.Trim() == false.ToString()) || (st.Trim() == "I") || (st.Trim() == ""))
                {
                    return bool.Parse("false");
                }
            }
            catch { }

            return false;
        }

        // Masters Object With All
        public List<Master_BO> Master_Object_With_All(List<Master_BO> lists)
        {
            List<Master_BO> lsResult = new List<Master_BO>();

            try
            {
                // The leading entry uses code "0", the value the filter methods in this class read
                // as no restriction, so choosing "All" in a picker turns off that level of
                // filtering.
                Master_BO master = new Master_BO();

                master._Code = "0";
                master._Name = "All";

                lsResult.Add(master);
                // A null list makes AddRange throw; the catch then returns a list holding only the
                // "All" entry. The caller's list object is not changed.
                lsResult.AddRange(lists);
            }
            catch (Exception)
            { }

            return lsResult;
        }

        public bool IsTimeBetween(TimeSpan now, TimeSpan start, TimeSpan end)
        {
            // Both bounds are inclusive. When start is after end the window wraps past midnight:
            // with start 22:00 and end 06:00, a now of 23:00 or 05:00 is inside and 12:00 is
            // outside. Equal start and end match only that exact time.
            if (start <= end)
            {
                // It does not span midnight
                return now >= start && now <= end;
            }
            else
            {
                // It spans midnight
                return now >= start || now <= end;
            }
        }

        public bool IsValid_From_And_To_Date(DateTime frDate, DateTime toDate)
        {
            // Round-trips both values through the current culture's short date text to drop the
            // time of day, so only calendar days are compared: the same day with a later start
            // time still counts as valid.
            frDate = DateTime.Parse(frDate.ToShortDateString());
            toDate = DateTime.Parse(toDate.ToShortDateString());

            // Returns false only when the to-date falls on an earlier day than the from-date;
            // equal days give true.
            if(toDate.Subtract(frDate).TotalDays < 0) { return false; }

            return true;
        }

        public void Set_Login_User_Image(ImageView _iv)
        {
            try
            {
                // Reads the signed-in user's own record from the local database; the stored image
                // bytes are used when present, otherwise the bundled default user drawable.
                DataBase obj = new DataBase();
                LT_User_Access_BO user = obj.LT_User_Own_Info_Select();

                Bitmap _imagebit = null;

                if (user._user_image != null && user._user_image.Length > 0)
                {
                    _imagebit = BitmapFactory.DecodeByteArray(user._user_image, 0, user._user_image.Length);
                }
                else
                {
                    _imagebit = BitmapFactory.DecodeResource(Application.Context.Resources, Resource.Drawable.user); ;
                }

                // If decoding the stored bytes or the drawable returns null, the bundled noimage
                // drawable is used instead.
                RoundedBitmapDrawable roundImage = RoundedBitmapDrawableFactory.Create(Application.Context.Resources, _imagebit != null ? _imagebit: BitmapFactory.DecodeResource(Application.Context.Resources, Resource.Drawable.noimage));

                roundImage.CornerRadius = 50f;

                roundImage.SetAntiAlias(true);
                // Setting Circular after the radius replaces that radius with half the bitmap's
                // smaller side, so the picture shows as a circle.
                roundImage.Circular = true;

                _iv.SetImageDrawable(roundImage);
            }
            catch (Exception)
            {

            }
        }

        public void Set_User_Image_ImageViewAsync(string _userid, ImageViewAsync _iv)
        {
            try
            {
                // Builds the user's image address from the static base URL and hands it with the
                // view to ImageHelper.Set_Image_FromUrl_Async; only exceptions raised before that
                // call returns are caught here.
                string url = new MyCommon_BLL().Get_User_Image_URL_Using_UserId(_userid);

                new ImageHelper().Set_Image_FromUrl_Async(url, _iv);
            }
            catch (Exception)
            {
                
            }
        }

        public string Get_logo_Image_URL(string _c_code)
        {
            // The image-address methods below each join a fixed server folder, the given key and a
            // fixed extension with no escaping, so a key containing spaces or slashes goes into
            // the address as is. Logo and product images use .png, the others .jpg.
            return "http://tracking_ftp.example/roof/logo_image/" + _c_code + ".png";
        }

        public string Get_Bill_Image_URL(string _ref_no)
        {
            return "http://tracking_ftp.example/roof/bill_image/" + _ref_no + ".jpg";
        }

        public string Get_Vehicle_Image_URL(string _ref_no)
        {
            return "http://tracking_ftp.example/roof/Vechicle_Image/" + _ref_no + ".jpg";
        }

        public string Get_Customer_Visit_Image_URL(string _ref_no)
        {
            return "http://tracking_ftp.example/roof/Visit_Image/" + _ref_no + ".jpg";
        }

        public string Get_Attendance_Image_URL(string _ref_no)
        {
            return "http://tracking_ftp.example/roof/Attendance_Image/" + _ref_no + ".jpg";
        }

        public string Get_Customer_Image_URL(string _ref_no)
        {
            return "http://tracking_ftp.example/roof/Customer_Image/" + _ref_no + ".jpg";
        }

        public string Get_User_Image_URL_UserId(string _userid, string _c_code)
        {
            // The three user-image methods build the same address from
            // MyStatic_Class._UserImage_URL and the user id, so a change to that layout must be
            // made in each.
            return MyStatic_Class._UserImage_URL + _userid + ".jpg";
        }

        public string Get_User_Image_URL(LT_User_Access_BO _user)
        {
            return MyStatic_Class._UserImage_URL + _user._uid + ".jpg";
        }

        public string Get_User_Image_URL_Using_UserId(string _user_id)
        {
            return MyStatic_Class._UserImage_URL + _user_id + ".jpg";
        }

        public string Get_User_Image_FTP(string _userid, string _c_code)
        {
            // Unlike the URL forms above, the FTP path places the company code as a folder between
            // the base and the user id.
            return MyStatic_Class._UserImage_FTP + _c_code + "/" + _userid + ".jpg";
        }

        public string Get_Valid_DateString(string _date)
        {
            try
            {
                // Convert.ToDateTime parses with the current culture, and null gives
                // DateTime.MinValue rather than today. The output is always year-month-day with
                // zero-padded fields, whatever format the input had.
                DateTime _date_time = Convert.ToDateTime(_date);
                return _date_time.ToString("yyyy-MM-dd");
            }
            catch(Exception)
            { }

            // Text that cannot be parsed falls back to today's date in the same format, so the
            // method never returns an empty string.
            DateTime _cur_date = System.DateTime.Now;
            return _cur_date.ToString("yyyy-MM-dd");
        }

        public string Get_Product_Image_URL(string _ref_no)
        {
            return "http://tracking_ftp.example/Roof/Product/" + _ref_no + ".png";
        }

        public string Date_Get_First_Day_Of_Month(DateTime _Login_Date)
        {
            try
            {
                // Builds year-month-01 text, where the month has no leading zero (March reads as
                // ...-3-01), and reparses it to reformat with a two-digit month; only the year and
                // month of the input are used.
                DateTime _date_time = Convert.ToDateTime(_Login_Date.Year.ToString() + "-" + _Login_Date.Month.ToString() + "-01");
                return _date_time.ToString("yyyy-MM-dd");
            }
            catch(Exception)
            { }

            // This fixed fallback is returned only if that reparse throws.
            return "2019-01-01";
        }

        public List<Master_BO> LT_Get_Location(string dept_code)
        {
            List<Master_BO> lists = new List<Master_BO>();

            try
            {
                // Code "0" returns the full location list in store order; any other department
                // code keeps locations whose _Parent_Code matches and sorts them by name. A
                // failing store call leaves the empty list created above.
                lists = new TempDatabase_Update().Get_Location_List();

                if (dept_code != "0")
                {
                    lists = lists.Where(location => location._Parent_Code == dept_code).OrderBy(location => location._Name).ToList();
                }
            }
            catch (Exception)
            { }

            return lists;
        }

        public List<Master_BO> LT_Get_User(string dept_code, string loc_code)
        {
            // Unlike the later steps, this store read sits outside the try, so its exceptions
            // reach the caller.
            List<Master_BO> lists = new TempDatabase_Update().Get_Officer_List();

            List<Master_BO> final_list = new List<Master_BO>();
            
            try
            {
                // Department is matched against _Parent_Parent_Code and location against
                // _Parent_Code; when both are "0" no branch runs and the list stays in store
                // order.
                if (dept_code == "0" && loc_code != "0")
                {
                    lists = lists.Where(officer => officer._Parent_Code == loc_code).OrderBy(officer => officer._Name).ToList();
                }
                else if (dept_code != "0" && loc_code == "0")
                {
                    lists = lists.Where(officer => officer._Parent_Parent_Code == dept_code).OrderBy(officer => officer._Name).ToList();
                }
                else if (dept_code != "0" && loc_code != "0")
                {
                    lists = lists.Where(officer => officer._Parent_Parent_Code == dept_code && officer._Parent_Code == loc_code).OrderBy(officer => officer._Name).ToList();
                }


                // Only _Code and _Name are copied into new objects, so callers get a list detached
                // from the store's items, with the other fields as a new Master_BO has them.
                Master_BO master = new Master_BO();

                foreach (Master_BO item in lists)
                {
                    master = new Master_BO();

                    master._Code = item._Code;
                    master._Name = item._Name;

                    final_list.Add(master);
                }
                

            }
            catch (Exception)
            { }

            return final_list;
        }

        public List<Master_BO> LT_Get_MapType()
        {
            // Offers two picker entries whose codes equal their names; Get_MapType turns the
            // chosen code into a number.
            List<Master_BO> lists = new List<Master_BO>();

            Master_BO master = new Master_BO();

            master._Code = "Hybrid";
            master._Name = "Hybrid";

            lists.Add(master);

            master = new Master_BO();

            master._Code = "Terrian";
            master._Name = "Terrian";
            lists.Add(master);

            return lists;
        }

        public int Get_MapType(string _maptype)
        {
            // Matching is exact and case-sensitive: "Hybrid" gives 4, "Satellight" gives 2, and
            // anything else, including the "Terrian" entry from LT_Get_MapType, gives 3.
            if(_maptype == "Hybrid")
            {
                return 4;
            }
            else if(_maptype == "Satellight")
            {
                return 2;
            }
            else
            {
                return 3;
            }
        }

        public List<Master_BO> LT_Get_Report_Info(string option)
        {
            List<Master_BO> lists = new TempDatabase_Update().Get_Tracking_Report_List();

            // Keeps reports whose _Parent_Code equals the option and orders them by
            // _Parent_Parent_Code as text, so "10" sorts before "2".
            lists = lists.Where(report => report._Parent_Code == option).OrderBy(report => report._Parent_Parent_Code).ToList();

            return lists;
        }
        
        public List<Master_BO> LT_Get_SalesOrder_Report_Info(int option)
        {
            List<Master_BO> lists = new TempDatabase_Update().Get_SalesRepot_List();

            // The numeric option is turned into text to match _Parent_Code, so 3 matches "3" but
            // not "03".
            lists = lists.Where(report => report._Parent_Code == option.ToString()).OrderBy(report => report._Parent_Parent_Code).ToList();

            return lists;
        }

        public List<Master_BO> LT_Get_Master_Type(string _master_type, List<Master_BO> lists)
        {
            // Works on the given list and returns a new filtered, name-sorted list; the caller's
            // list object is not modified.
            lists = lists.Where(master => master._Unique_ID == _master_type).OrderBy(master => master._Name).ToList();

            return lists;
        }

        public List<OR_Product_BO> Get_Active_Product(List<OR_Product_BO> lists)
        {
            // "A" in _st marks an active product, the same code Convert_Bool_Value reads as true;
            // the result is sorted by _pnm.
            lists = lists.Where(master => master._st == "A").OrderBy(master => master._pnm).ToList();

            return lists;
        }

        public List<Master_BO> Get_Customer_Active(List<Master_BO> lists)
        {
            // Here the active flag is read from _Name_One, again "A" for active.
            lists = lists.Where(master => master._Name_One == "A").OrderBy(master => master._Name).ToList();

            return lists;
        }

        public List<Master_BO> Get_Territory_Under_Location(string _loc_code)
        {
            List<Master_BO> lists = new TempDatabase_Update().Get_Territory_List();

            // Location "0" returns the whole territory list unsorted; any other code keeps
            // territories whose _Parent_Code matches, sorted by name.
            if (_loc_code == "0")
            {
                return lists;
            }

            lists = lists.Where(master => master._Parent_Code == _loc_code).OrderBy(master => master._Name).ToList();

            return lists;
        }

        public List<Master_BO> Get_Customer_Under_Location_Active(string _loc_code)
        {
            // Reads the active customer list; location "0" returns it whole, and other codes
            // filter on _Parent_Code.
            List<Master_BO> lists = new TempDatabase_Update().Get_Customer_List_Active();

            if (_loc_code == "0")
            {
                return lists;
            }

            lists = lists.Where(master => master._Parent_Code == _loc_code).OrderBy(master => master._Name).ToList();

            return lists;
        }

        public List<Master_BO> Get_Customer_Under_Location_Territory_Active(string _loc_code, string _terr_code)
        {
            List<Master_BO> lists = new TempDatabase_Update().Get_Customer_List_Active();

            try
            {
                // Location is matched on _Root_Code and territory on _Parent_Parent_Code; each "0"
                // drops its condition, and both "0" return the unsorted full list.
                if (_loc_code == "0" && _terr_code == "0")
                {
                    return lists;
                }
                else if (_loc_code != "0" && _terr_code == "0")
                {
                    lists = lists.Where(master => master._Root_Code == _loc_code).OrderBy(master => master._Name).ToList();
                }
                else if (_loc_code == "0" && _terr_code != "0")
                {
                    lists = lists.Where(master => master._Parent_Parent_Code == _terr_code).OrderBy(master => master._Name).ToList();
                }
                else
                {
                    lists = lists.Where(master => master._Parent_Parent_Code == _terr_code && master._Root_Code == _loc_code).OrderBy(master => master._Name).ToList();
                }
            }
            catch (Exception)
            {

            }

            return lists;
        }

        public List<Master_BO> Get_Customer_Under_Location_Territory_Officer_Active(string _loc_code, string _terr_code, string _emp_code)
        {
            List<Master_BO> lists = new TempDatabase_Update().Get_Customer_List_Active();

            try
            {
                // All eight combinations of "0" and non-"0" for location, territory and officer
                // are spelled out; location uses _Root_Code, territory _Parent_Parent_Code and
                // officer _Parent_Code. Example: location "5", territory "0", officer "9" takes
                // the branch that keeps customers with _Parent_Code "9" and _Root_Code "5".
                if (_loc_code == "0" && _terr_code == "0" && _emp_code=="0")
                {
                    return lists;
                }
                else if (_loc_code != "0" && _terr_code == "0" && _emp_code=="0")
                {
                    lists = lists.Where(master => master._Root_Code == _loc_code).OrderBy(master => master._Name).ToList();
                }
                else if (_loc_code == "0" && _terr_code != "0" && _emp_code == "0")
                {
                    lists = lists.Where(master => master._Parent_Parent_Code == _terr_code).OrderBy(master => master._Name).ToList();
                }
                else if (_loc_code == "0" && _terr_code == "0" && _emp_code != "0")
                {
                    lists = lists.Where(master => master._Parent_Code == _emp_code).OrderBy(master => master._Name).ToList();
                }
                else if (_loc_code != "0" && _terr_code != "0" && _emp_code == "0")
                {
                    lists = lists.Where(master => master._Root_Code == _loc_code && master._Parent_Parent_Code == _terr_code).OrderBy(master => master._Name).ToList();
                }
                else if (_loc_code == "0" && _terr_code != "0" && _emp_code != "0")
                {
                    lists = lists.Where(master => master._Parent_Code == _emp_code && master._Parent_Parent_Code == _terr_code).OrderBy(master => master._Name).ToList();
                }
                else if (_loc_code != "0" && _terr_code == "0"&& _emp_code != "0")
                {
                    lists = lists.Where(master => master._Parent_Code == _emp_code && master._Root_Code == _loc_code).OrderBy(master => master._Name).ToList();
                }
                else
                {
                    // Reached only when all three codes are non-"0", so every condition applies.
                    lists = lists.Where(master => master._Root_Code == _loc_code && master._Parent_Parent_Code == _terr_code && master._Parent_Code == _emp_code).OrderBy(master => master._Name).ToList();
                }
            }
            catch (Exception)
            {

            }

            return lists;
        }

        public List<Master_BO> Get_Customer_Under_Location_Active(string _loc_code, string _off_code)
        {
            List<Master_BO> lists = new TempDatabase_Update().Get_Customer_List_Active();

            try
            {
                // This overload reads the second code as an officer matched on
                // _Parent_Parent_Code, and matches location on _Parent_Code rather than on
                // _Root_Code as the territory overloads do.
                if (_loc_code == "0" && _off_code == "0")
                {
                    return lists;
                }
                else if (_loc_code != "0" && _off_code == "0")
                {
                    lists = lists.Where(master => master._Parent_Code == _loc_code).OrderBy(master => master._Name).ToList();
                }
                else if (_loc_code == "0" && _off_code != "0")
                {
                    lists = lists.Where(master => master._Parent_Parent_Code == _off_code).OrderBy(master => master._Name).ToList();
                }
                else
                {
                    lists = lists.Where(master => master._Parent_Code == _loc_code && master._Parent_Parent_Code == _off_code).OrderBy(master => master._Name).ToList();
                }
            }
            catch (Exception)
            {

            }

            return lists;
        }

        public List<Master_BO> Get_Officer_Under_Location_Territory(string _loc_code, string _terr_code)
        {
            List<Master_BO> lists = new TempDatabase_Update().Get_Officer_List();

            try
            {
                // For officers, location is matched on _Parent_Parent_Code and territory on
                // _Parent_Code; "0" drops a condition and both "0" return the list unsorted.
                if (_loc_code == "0" && _terr_code == "0")
                {
                    return lists;
                }
                else if (_loc_code != "0" && _terr_code == "0")
                {
                    lists = lists.Where(master => master._Parent_Parent_Code == _loc_code).OrderBy(master => master._Name).ToList();
                }
                else if (_loc_code == "0" && _terr_code != "0")
                {
                    lists = lists.Where(master => master._Parent_Code == _terr_code).OrderBy(master => master._Name).ToList();
                }
                else
                {
                    lists = lists.Where(master => master._Parent_Parent_Code == _loc_code && master._Parent_Code == _terr_code).OrderBy(master => master._Name).ToList();
                }
            }
            catch (Exception)
            {

            }

            return lists;
        }

        public List<Master_BO> Get_Officer_Under_Location(string _loc_code)
        {
            List<Master_BO> lists = new TempDatabase_Update().Get_Officer_List();

            if (_loc_code == "0")
            {
                // Location "0" returns every officer unsorted; otherwise officers whose
                // _Parent_Code matches, sorted by name.
                return lists;
            }

            lists = lists.Where(master => master._Parent_Code == _loc_code).OrderBy(master => master._Name).ToList();

            return lists;
        }

        public List<Master_BO> Get_Product_Category(string _typeid)
        {
            List<Master_BO> lists = new TempDatabase_Update().Get_ProductCategory_List();

            // Type "0" returns every category; otherwise categories whose _Parent_Code equals the
            // type, sorted by name.
            if (_typeid == "0")
            {
                return lists;
            }

            lists = lists.Where(master => master._Parent_Code == _typeid).OrderBy(master => master._Name).ToList();

            return lists;
        }

        public List<Master_BO> Get_Products(string _typeid, string _catid)
        {
            List<Master_BO> lists = new TempDatabase_Update().Get_Product_List();

            try
            {
                // Type is matched on _Parent_Parent_Code and category on _Parent_Code; each "0"
                // drops its condition, and both "0" return the list unsorted.
                if (_typeid == "0" && _catid == "0")
                {
                    return lists;
                }
                else if (_typeid != "0" && _catid == "0")
                {
                    lists = lists.Where(master => master._Parent_Parent_Code == _typeid).OrderBy(master => master._Name).ToList();
                }
                else if (_typeid == "0" && _catid != "0")
                {
                    lists = lists.Where(master => master._Parent_Code == _catid).OrderBy(master => master._Name).ToList();
                }
                else
                {
                    lists = lists.Where(master => master._Parent_Code == _catid && master._Parent_Parent_Code == _typeid).OrderBy(master => master._Name).ToList();
                }
            }
            catch (Exception)
            {

            }

            return lists;
        }

        public List<Master_BO> Get_Products(string _product_type)
        {
            // Though it shares its name with the two-argument overload, this one reads the product
            // type list and filters it on _Parent_Code.
            List<Master_BO> lists = new TempDatabase_Update().Get_ProductType_List();

            if (_product_type == "0")
            {
                return lists;
            }

            lists = lists.Where(master => master._Parent_Code == _product_type).OrderBy(master => master._Name).ToList();

            return lists;
        }
        
        public List<Master_BO> Get_Profile(string module_code)
        {
            // With "0" the method returns the static list object itself, so changes a caller makes
            // to it alter MyStatic_Class._Profile_List; any other code yields a new filtered,
            // name-sorted list.
            List<Master_BO> lists = MyStatic_Class._Profile_List;

            if (module_code != "0")
            {
                lists = MyStatic_Class._Profile_List.Where(profile => profile._Parent_Code == module_code).OrderBy(profile => profile._Name).ToList();
            }

            return lists;
        }

        public string Get_Product_Image(string _code)
        {
            // Uses the base address kept in MyStatic_Class, unlike Get_Product_Image_URL, which
            // has its folder written in.
            return MyStatic_Class._base_image_url + "product/" + _code + ".png";
        }

        public bool my_IsValid_EmailAddress(string email)
        {
            Regex regex = new Regex(@"^([\w\.\-]+)@([\w\-]+)((\.(\w){2,3})+)$");

            if (email != "")
            {

                if (regex.Match(email).Success)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        public bool isInternetAviable()
        {
            try
            {
                // Pings a public host with a 32-byte payload and a five-second timeout. The
                // reply's status is not read, so any Send that returns counts as online; only an
                // exception, such as a failed name lookup, gives false.
                Ping myPing = new Ping();
                String host = "google.com";
                byte[] buffer = new byte[32];

                int timeout = 5000;
                PingOptions pingOptions = new PingOptions();
                PingReply reply = myPing.Send(host, timeout, buffer, pingOptions);

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public bool isInternetAviable(Context _context)
        {
            try
            {
                // ActiveNetworkInfo is null when no network is active, which the null test turns
                // into false; a cast or service failure is also reported as false.
                NetworkInfo activeConnection = ((ConnectivityManager)_context.GetSystemService(Context.ConnectivityService)).ActiveNetworkInfo;

                return (activeConnection != null) && activeConnection.IsConnected;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public string Get_XmlString_From_DataTable(DataTable dt)
        {
            DataSet ds = new DataSet();
            // The table is renamed in place, so the caller's DataTable keeps the name "a"
            // afterwards; the output is a "root" element holding one "a" element per row with a
            // child per column. A table that already belongs to another DataSet makes Tables.Add
            // throw ArgumentException, which is not caught.
            dt.TableName = "a";
            ds.Tables.Add(dt);
            ds.DataSetName = "root";

            StringWriter sw = new StringWriter();

            ds.WriteXml(sw);

            return sw.ToString();
        }
        
        public void setListViewHeightBasedOnChildren(ListView listView, int height_dp)
        {
            try
            {
                // An adapter with no rows hides the list entirely and returns before any size is
                // set.
                if (listView.Adapter == null || listView.Adapter.Count == 0)
                {
                    // pre-condition
                    listView.Visibility = Android.Views.ViewStates.Gone;
                    return;
                }
                else
                {
                    listView.Visibility = Android.Views.ViewStates.Visible;
                }

                int totalHeight = 0;
                Android.Views.View view = null;
                int i;

                // Each row's view is passed back as the convertView for the next row, so an
                // adapter that reuses it measures all rows with one view; the first one gets
                // match-parent by wrap-content params so Measure has params to read.
                for (i = 0; i < listView.Adapter.Count; i++)
                {
                    view = listView.Adapter.GetView(i, view, listView);

                    if (i == 0)
                    {
                        view.LayoutParameters = new Android.Views.ViewGroup.LayoutParams(Android.Views.ViewGroup.LayoutParams.MatchParent, Android.Views.ViewGroup.LayoutParams.WrapContent);
                    }

                    // Measure(0, 0) passes unspecified specs for both sides, so each row reports
                    // its natural height regardless of the list's width.
                    view.Measure(0, 0);
                    totalHeight += view.MeasuredHeight;
                }


                // After the loop i equals the row count, so one divider per row is added. Example:
                // three rows of 40 px with 2 px dividers give 120 + 6 = 126, plus top and bottom
                // padding.
                totalHeight += (listView.DividerHeight * i);

                // Setting the height and then calling RequestLayout makes the list tall enough to
                // show every row at once.
                listView.LayoutParameters.Height = totalHeight + listView.PaddingTop + listView.PaddingBottom;

                listView.RequestLayout();
            }
            catch (Exception)
            {

            }
        }

        public void setListViewHeightBasedOnChildren_New(ListView _listview)
        {
            try
            {
                // Unlike the method above, an empty adapter is not hidden: the loop does not run,
                // the height becomes the padding alone, and visibility is left as it was.
                if (_listview.Adapter == null)
                {
                    // pre-condition
                    return;
                }

                int totalHeight = 0;
                Android.Views.View view = null;
                int i;

                for (i = 0; i < _listview.Adapter.Count; i++)
                {
                    view = _listview.Adapter.GetView(i, view, _listview);

                    if (i == 0)
                    {
                        view.LayoutParameters = new Android.Views.ViewGroup.LayoutParams(Android.Views.ViewGroup.LayoutParams.MatchParent, Android.Views.ViewGroup.LayoutParams.WrapContent);
                    }

                    view.Measure(0, 0);
                    totalHeight += view.MeasuredHeight;
                }

                totalHeight += (_listview.DividerHeight * i);

                _listview.LayoutParameters.Height = totalHeight + _listview.PaddingTop + _listview.PaddingBottom;

                _listview.RequestLayout();
            }
            catch (Exception)
            {

            }
        }

        public byte[] ResizeImageAndroid(Bitmap originalImage, float width, float height)
        {
            // Width and height are truncated to int and the aspect ratio is not kept; with
            // filtering off, scaling picks nearest pixels. A size below 1 makes CreateScaledBitmap
            // throw, which reaches the caller.
            Bitmap resizedImage = Bitmap.CreateScaledBitmap(originalImage, (int)width, (int)height, false);

            using (MemoryStream ms = new MemoryStream())
            {
                // JPEG at quality 100 keeps the most detail the format allows but gives the
                // largest output, and any alpha channel is lost.
                resizedImage.Compress(Bitmap.CompressFormat.Jpeg, 100, ms);
                return ms.ToArray();
            }
        }
        
        public ProgressDialog Get_ProgressDialog(Activity act, string Message)
        {
            // The dialog uses the app's progress dialog style, cannot be cancelled by the user,
            // and is returned unshown, so the caller must Show and Dismiss it.
            var progress = new ProgressDialog(act, Resource.Style.MyTheme_ProgressDialog);
            progress.SetCancelable(false);

            progress.SetMessage(Message);
            progress.SetProgressStyle(ProgressDialogStyle.Spinner);
            progress.Progress = 0;
            progress.Max = 100;

            return progress;
        }

        public bool Is_URL_Exists(string url)
        {
            bool result = true;

            try
            {
                // Sends a HEAD request with a five-second timeout; any exception, including the
                // WebException raised for a 404 or other error status, makes the result false,
                // while a successful response gives true.
                WebRequest req = WebRequest.Create(url);
                req.Timeout = 5000;
                req.Method = "HEAD";
                req.GetResponse();
            }
            catch
            {
                result = false;
            }
            

            return result;
        }

        public Result_BO Show_Report(byte[] bytes, string file_name, string report_format, Activity activity)
        {
            // Writes the report bytes to a file and asks another app to open it. Failures in steps
            // 1, 2 and 3 are written into the result but the method goes on, and a successful
            // StartActivity then overwrites them with success.
            Result_BO _result = new Result_BO();

            try
            {
                try
                {
                    // If write permission is missing, this asks for it with request code 1 and goes
                    // on: the file goes into the app's own folder, which needs no permission.
                    if (ContextCompat.CheckSelfPermission(Android.App.Application.Context, Android.Manifest.Permission.WriteExternalStorage) != Permission.Granted)
                    {
                        ActivityCompat.RequestPermissions
                        (activity, new string[] { Android.Manifest.Permission.WriteExternalStorage }, 1);
                    }


                }
                catch (Exception _et)
                {
                    _result._Result = false;
                    _result._Message = "1." + _et.Message;
                }
                Android.Content.Intent intent = new Android.Content.Intent(Android.Content.Intent.ActionView);
                intent.SetFlags(Android.Content.ActivityFlags.NewTask | Android.Content.ActivityFlags.NewDocument);
               
                // The file goes into the app's own external Pictures folder with a PDF extension
                // for format "1" and Xls for anything else. If GetExternalFilesDir returns null,
                // the prefix is empty, the path becomes "/" plus the name, and the write below
                // fails into the outer catch.
                var filePath = activity.GetExternalFilesDir(Android.OS.Environment.DirectoryPictures)?.ToString() 
                    + "/" + file_name + "." + (report_format == "1" ? "PDF": "Xls");

                // An existing file with the same name is overwritten.
                System.IO.File.WriteAllBytes(filePath, bytes);

                Java.IO.File file = new Java.IO.File(filePath);
                
                file.SetReadable(true);
               
                Android.Net.Uri uri = null;
                try
                {
                    uri = Android.Net.Uri.FromFile(file);
                }
                catch (Exception _ex)
                {
                    _result._Result = false;
                    _result._Message = "2." + _ex.Message;
                    
                }

                try
                {
                    if (Build.VERSION.SdkInt >= BuildVersionCodes.N)
                    {
                        // The authority must match a FileProvider declared with the package name
                        // followed by ".fileprovider", or GetUriForFile throws and step 3 records
                        // the message.
                        uri = AndroidX.Core.Content.FileProvider.GetUriForFile(Android.App.Application.Context, Android.App.Application.Context.ApplicationContext.PackageName + ".fileprovider", file);
                    }
                    // SetFlags replaces the whole flag set, so from here the intent carries only
                    // GrantReadUriPermission, not the NewTask and NewDocument flags set earlier.
                    intent.SetFlags(Android.Content.ActivityFlags.GrantReadUriPermission);
                }
                catch (Exception _et)
                {
                    _result._Result = false;
                    _result._Message = "3." + _et.Message;
                }
                // Format "1" opens as PDF and "2" as Excel; any other format leaves the intent
                // without data, so the viewer gets no file.
                if (report_format == "1")
                {
                    intent.SetDataAndType(uri, "application/pdf");
                }
                else if (report_format == "2")
                {
                    intent.SetDataAndType(uri, "application/vnd.ms-excel");
                }
                // If no installed app handles the type, StartActivity throws
                // ActivityNotFoundException and the outer catch returns the message asking the
                // user to install a viewer.
                activity.StartActivity(intent);

                _result._Result = true;
                _result._Message = "Succeful.";
            }
            catch (Exception ex)
            {
                _result._Result = false;
                _result._Message = "For report view please install another (WPS Office for excel and adobe reader for pdf) apps from google play store." + ex.Message;
            }

            return _result;
        }

        public bool URLExists(string url)
        {
            bool result = true;

            try
            {
                // Same check as Is_URL_Exists: a HEAD request with a five-second timeout, false on
                // any exception.
                WebRequest req = WebRequest.Create(url);
                req.Timeout = 5000;
                req.Method = "HEAD";
                req.GetResponse();
            }
            catch
            {
                result = false;
            }


            return result;
        }
    }
}
