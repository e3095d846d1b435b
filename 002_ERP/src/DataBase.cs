/*
 * Gives the app a local SQLite store in which each business-object type lives in its own database
 * file under the user's documents folder. Every method opens a fresh sqlite-net connection to that
 * file, runs one create, insert, read, update or delete, and then disposes the connection, so no
 * connection or transaction is shared between calls. A type's CreateTable method has to run
 * against its file before that type's other methods are used; until then their SQLite failure is
 * caught and comes back as false or null. Only SQLiteException is caught, and it is turned into
 * false, null or a blank object, sometimes after writing to the Android log; any other exception
 * reaches the caller. Several UPDATE statements have no WHERE clause and so apply to every row of
 * their table.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SQLite;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Xamarin.Essentials;
using Newtonsoft.Json;
using Android;
using ERP;
using BO;

namespace ERP
{
    /// <summary>
    /// Holds no state besides the folder path, so instances are interchangeable and each method
    /// call stands alone.
    /// </summary>
    public class DataBase
    {

        /// <summary>
        /// Base folder for every .db file below. Each method joins it with a per-type file name, so
        /// the products table, for example, lives in OR_Product_BO.db in this folder rather than in
        /// one shared database.
        /// </summary>
        string db_path = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments);

        #region Database_Update_BO

        /// <summary>
        /// Creates the table in Database_Update_BO.db if it is absent. sqlite-net's CreateTable
        /// also adds columns the class has gained since the table was made, so calling it again on
        /// an existing file is harmless. It returns false only when SQLite itself fails.
        /// </summary>
        public bool Database_Update_BO_CreateTable()
        {
            try
            {
                // The true argument tells sqlite-net to store DateTime values as ticks. Every
                // connection in this class passes true, so all files share that DateTime storage
                // format.
                using (var connection = new SQLiteConnection(System.IO.Path.Combine(db_path, "Database_Update_BO.db"), true))
                {
                    connection.CreateTable<Database_Update_BO>();
                    return true;
                }
            }
            catch (SQLiteException ex)
            {
                // The message goes to the Android log at Info level under the SQLiteEx tag, and
                // the exception is not rethrown; the regions that log all use this same tag.
                Log.Info("SQLiteEx", ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Inserts the whole list inside one transaction (the true argument). A SQLite failure
        /// partway through rolls back the rows already written, and the method returns false with
        /// nothing added. Existing rows are kept, so call Database_Update_BO_Delete_All first to
        /// replace rows rather than append them.
        /// </summary>
        public bool Database_Update_BO_Insert(List<Database_Update_BO> bo)
        {
            try
            {
                using (var connection = new SQLiteConnection(System.IO.Path.Combine(db_path, "Database_Update_BO.db"), true))
                {
                    connection.InsertAll(bo, true);
                    return true;
                }
            }
            catch (SQLiteException ex)
            {
                Log.Info("SQLiteEx", ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Returns every row in the order SQLite yields them. An empty table gives an empty list,
        /// while a SQLite error, such as a missing table before CreateTable has run, gives null, so
        /// callers must check for null before iterating.
        /// </summary>
        public List<Database_Update_BO> Database_Update_BO_Select()
        {
            try
            {
                using (var connection = new SQLiteConnection(System.IO.Path.Combine(db_path, "Database_Update_BO.db"), true))
                {
                    return connection.Table<Database_Update_BO>().ToList();
                }
            }
            catch (SQLiteException ex)
            {
                Log.Info("SQLiteEx", ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Removes every row but keeps the table and its file, so inserts can follow without
        /// calling CreateTable again.
        /// </summary>
        public bool Database_Update_BO_Delete_All()
        {
            try
            {
                using (var connection = new SQLiteConnection(System.IO.Path.Combine(db_path, "Database_Update_BO.db"), true))
                {
                    connection.DeleteAll<Database_Update_BO>();
                    return true;
                }
            }
            catch (SQLiteException ex)
            {
                Log.Info("SQLiteEx", ex.Message);
                return false;
            }
        }
        #endregion

        #region LT_User_Access_BO
        /// <summary>
        /// Same create-if-absent behaviour as the other CreateTable methods, against
        /// LT_User_Access_BO.db.
        /// </summary>
        public bool LT_User_Access_BO_CreateTable()
        {
            try
            {
                using (var connection = new SQLiteConnection(System.IO.Path.Combine(db_path, "LT_User_Access_BO.db"), true))
                {
                    connection.CreateTable<LT_User_Access_BO>();
                    return true;
                }
            }
            catch (SQLiteException ex)
            {
                Log.Info("SQLiteEx", ex.Message);
                return false;
            }
        }
        /// <summary>
        /// Adds one row. Nothing here checks for an existing row, so two calls leave two rows, and
        /// LT_User_Own_Info_Select then returns whichever row SQLite yields first.
        /// </summary>
        public bool LT_User_Access_BO_Insert(LT_User_Access_BO bo)
        {
            try
            {
                using (var connection = new SQLiteConnection(System.IO.Path.Combine(db_path, "LT_User_Access_BO.db"), true))
                {
                    connection.Insert(bo);
                    return true;
                }
            }
            catch (SQLiteException ex)
            {
                Log.Info("SQLiteEx", ex.Message);
                return false;
            }
        }
        /// <summary>
        /// Gives null on a SQLite error and an empty list when no user row is stored.
        /// </summary>
        public List<LT_User_Access_BO> LT_User_Access_BO_Select()
        {
            try
            {
                using (var connection = new SQLiteConnection(System.IO.Path.Combine(db_path, "LT_User_Access_BO.db"), true))
                {
                    return connection.Table<LT_User_Access_BO>().ToList();
                }
            }
            catch (SQLiteException ex)
            {
                Log.Info("SQLiteEx", ex.Message);
                return null;
            }
        }
        /// <summary>
        /// Returns the first stored row. With no rows, or after a SQLite error, it returns the
        /// blank object made first.
        /// </summary>
        public LT_User_Access_BO LT_User_Own_Info_Select()
        {
            // Callers get this blank object back, not null, with no row or after a SQLite error.
            LT_User_Access_BO bo = new LT_User_Access_BO();
            try
            {
                using (var connection = new SQLiteConnection(System.IO.Path.Combine(db_path, "LT_User_Access_BO.db"), true))
                {
                    return connection.Table<LT_User_Access_BO>().FirstOrDefault() ?? bo;
                }
            }
            catch (SQLiteException ex)
            {
                return bo;
            }
        }
        /// <summary>
        /// After this clears the table, LT_User_Own_Info_Select returns its blank object until a
        /// new row is inserted.
        /// </summary>
        public bool LT_User_Access_BO_Delete_All()
        {
            try
            {
                using (var connection = new SQLiteConnection(System.IO.Path.Combine(db_path, "LT_User_Access_BO.db"), true))
                {
                    connection.DeleteAll<LT_User_Access_BO>();
                    return true;
                }
            }
            catch (SQLiteException ex)
            {
                Log.Info("SQLiteEx", ex.Message);
                return false;
            }
        }
        /// <summary>
        /// The UPDATE has no WHERE clause, so it writes bo's _uid, _pwd, _st and _isvalid_user into
        /// every row of the table. If the table is empty, no row changes and the method still
        /// returns true.
        /// </summary>
        public bool LT_User_Access_BO_Update(LT_User_Access_BO bo)
        {
            try
            {
                using (var connection = new SQLiteConnection(System.IO.Path.Combine(db_path, "LT_User_Access_BO.db"), true))
                {
                    // Query is used only to run the statement. An UPDATE yields no rows, so the
                    // returned list is empty and discarded, and the WebService_BO type argument
                    // has no effect on the update.
                    connection.Query<WebService_BO>("Update LT_User_Access_BO set _uid=?, _pwd=?,_st=?,_isvalid_user=?", bo._uid, bo._pwd, bo._st, bo._isvalid_user);
                    return true;
                }
            }
            catch (SQLiteException ex)
            {
                Log.Info("SQLiteEx", ex.Message);
                return false;
            }
        }
        /// <summary>
        /// Writes bo._attendance_image into every row of the table. The other fields of bo are
        /// ignored, so callers need only set this one.
        /// </summary>
        public bool LT_User_Access_BO_Update_Attendance_Image(LT_User_Access_BO bo)
        {
            try
            {
                using (var connection = new SQLiteConnection(System.IO.Path.Combine(db_path, "LT_User_Access_BO.db"), true))
                {
                    connection.Query<WebService_BO>("Update LT_User_Access_BO set _attendance_image=?", bo._attendance_image);
                    return true;
                }
            }
            catch (SQLiteException ex)
            {
                Log.Info("SQLiteEx", ex.Message);
                return false;
            }
        }
        /// <summary>
        /// Same pattern as the attendance-image update, for _customer_image only.
        /// </summary>
        public bool LT_User_Access_BO_Update_Customer_Image(LT_User_Access_BO bo)
        {
            try
            {
                using (var connection = new SQLiteConnection(System.IO.Path.Combine(db_path, "LT_User_Access_BO.db"), true))
                {
                    connection.Query<WebService_BO>("Update LT_User_Access_BO set _customer_image=?", bo._customer_image);
                    return true;
                }
            }
            catch (SQLiteException ex)
            {
                Log.Info("SQLiteEx", ex.Message);
                return false;
            }
        }
        /// <summary>
        /// Same pattern again, for _meter_image only; no other column is touched.
        /// </summary>
        public bool LT_User_Access_BO_Update_Meter_Image(LT_User_Access_BO bo)
        {
            try
            {
                using (var connection = new SQLiteConnection(System.IO.Path.Combine(db_path, "LT_User_Access_BO.db"), true))
                {
                    connection.Query<WebService_BO>("Update LT_User_Access_BO set _meter_image=?", bo._meter_image);
                    return true;
                }
            }
            catch (SQLiteException ex)
            {
                Log.Info("SQLiteEx", ex.Message);
                return false;
            }
        }

        #endregion

        #region WebService_BO
        /// <summary>
        /// Creates the WebService_BO table in WebService_BO.db if it is absent.
        /// </summary>
        public bool WebService_BO_CreateTable()
        {
            try
            {
                using (var connection = new SQLiteConnection(System.IO.Path.Combine(db_path, "WebService_BO.db"), true))
                {
                    connection.CreateTable<WebService_BO>();
                    return true;
                }
            }
            catch (SQLiteException ex)
            {
                Log.Info("SQLiteEx", ex.Message);
                return false;
            }
        }
        /// <summary>
        /// Appends one row with no duplicate check. If two rows share a _User_Id,
        /// WebService_BO_Update then changes both of them.
        /// </summary>
        public bool WebService_BO_Insert(WebService_BO bo)
        {
            try
            {
                using (var connection = new SQLiteConnection(System.IO.Path.Combine(db_path, "WebService_BO.db"), true))
                {
                    connection.Insert(bo);
                    return true;
                }
            }
            catch (SQLiteException ex)
            {
                Log.Info("SQLiteEx", ex.Message);
                return false;
            }
        }
        /// <summary>
        /// An empty list means no row is stored; null means SQLite failed.
        /// </summary>
        public List<WebService_BO> WebService_BO_Select()
        {
            try
            {
                using (var connection = new SQLiteConnection(System.IO.Path.Combine(db_path, "WebService_BO.db"), true))
                {
                    return connection.Table<WebService_BO>().ToList();
                }
            }
            catch (SQLiteException ex)
            {
                Log.Info("SQLiteEx", ex.Message);
                return null;
            }
        }
        public bool WebService_BO_Update(WebService_BO bo)
        {
            try
            {
                using (var connection = new SQLiteConnection(System.IO.Path.Combine(db_path, "WebService_BO.db"), true))
                {
                    // Changes _URL_Name only on rows whose _User_Id equals bo._User_Id. When no
                    // row matches, nothing changes, yet the method still returns true, so true
                    // does not prove that a row was updated.
                    connection.Query<WebService_BO>("Update WebService_BO set _URL_Name=? where _User_Id=?", bo._URL_Name, bo._User_Id);
                    return true;
                }
            }
            catch (SQLiteException ex)
            {
                Log.Info("SQLiteEx", ex.Message);
                return false;
            }
        }
        /// <summary>
        /// Clears all rows while keeping the table, so the next insert needs no CreateTable call.
        /// </summary>
        public bool WebService_BO_Delete_All()
        {
            try
            {
                using (var connection = new SQLiteConnection(System.IO.Path.Combine(db_path, "WebService_BO.db"), true))
                {
                    connection.DeleteAll<WebService_BO>();
                    return true;
                }
            }
            catch (SQLiteException ex)
            {
                Log.Info("SQLiteEx", ex.Message);
                return false;
            }
        }

        #endregion

        #region FTP_Server_BO

        /// <summary>
        /// Creates the FTP_Server_BO table in FTP_Server_BO.db if it is absent.
        /// </summary>
        public bool FTP_Server_BO_CreateTable()
        {
            try
            {
                using (var connection = new SQLiteConnection(System.IO.Path.Combine(db_path, "FTP_Server_BO.db"), true))
                {
                    connection.CreateTable<FTP_Server_BO>();
                    return true;
                }
            }
            catch (SQLiteException ex)
            {
                Log.Info("SQLiteEx", ex.Message);
                return false;
            }
        }
        /// <summary>
        /// Appends one row with no duplicate check.
        /// </summary>
        public bool FTP_Server_BO_Insert(FTP_Server_BO bo)
        {
            try
            {
                using (var connection = new SQLiteConnection(System.IO.Path.Combine(db_path, "FTP_Server_BO.db"), true))
                {
                    connection.Insert(bo);
                    return true;
                }
            }
            catch (SQLiteException ex)
            {
                Log.Info("SQLiteEx", ex.Message);
                return false;
            }
        }
        /// <summary>
        /// Gives null on a SQLite error, otherwise all rows, possibly none.
        /// </summary>
        public List<FTP_Server_BO> FTP_Server_BO_Select()
        {
            try
            {
                using (var connection = new SQLiteConnection(System.IO.Path.Combine(db_path, "FTP_Server_BO.db"), true))
                {
                    return connection.Table<FTP_Server_BO>().ToList();
                }
            }
            catch (SQLiteException ex)
            {
                Log.Info("SQLiteEx", ex.Message);
                return null;
            }
        }
        /// <summary>
        /// Clears all rows and keeps the table.
        /// </summary>
        public bool FTP_Server_BO_Delete_All()
        {
            try
            {
                using (var connection = new SQLiteConnection(System.IO.Path.Combine(db_path, "FTP_Server_BO.db"), true))
                {
                    connection.DeleteAll<FTP_Server_BO>();
                    return true;
                }
            }
            catch (SQLiteException ex)
            {
                Log.Info("SQLiteEx", ex.Message);
                return false;
            }
        }

        #endregion

        #region AD_BO

        /// <summary>
        /// Unlike the regions above, the AD_BO methods catch SQLite errors without logging, so a
        /// failure shows only as a false or null result.
        /// </summary>
        public bool AD_BO_CreateTable()
        {
            try
            {
                using (var connection = new SQLiteConnection(System.IO.Path.Combine(db_path, "AD_BO.db"), true))
                {
                    connection.CreateTable<AD_BO>();
                    return true;
                }
            }
            catch (SQLiteException ex)
            {
                return false;
            }
        }

        /// <summary>
        /// Appends one row to AD_BO.db.
        /// </summary>
        public bool AD_BO_Insert(AD_BO bo)
        {
            try
            {
                using (var connection = new SQLiteConnection(System.IO.Path.Combine(db_path, "AD_BO.db"), true))
                {
                    connection.Insert(bo);
                    return true;
                }
            }
            catch (SQLiteException ex)
            {
                return false;
            }
        }
        /// <summary>
        /// Gives null on a SQLite error and an empty list for an empty table.
        /// </summary>
        public List<AD_BO> AD_BO_Select()
        {
            try
            {
                using (var connection = new SQLiteConnection(System.IO.Path.Combine(db_path, "AD_BO.db"), true))
                {
                    return connection.Table<AD_BO>().ToList();
                }
            }
            catch (SQLiteException ex)
            {
                return null;
            }
        }
        /// <summary>
        /// Clears all AD_BO rows and keeps the table.
        /// </summary>
        public bool AD_BO_Delete_All()
        {
            try
            {
                using (var connection = new SQLiteConnection(System.IO.Path.Combine(db_path, "AD_BO.db"), true))
                {
                    connection.DeleteAll<AD_BO>();
                    return true;
                }
            }
            catch (SQLiteException ex)
            {
                return false;
            }
        }

        #endregion

        #region LT_Location_BO
        /// <summary>
        /// Drops the table and all its rows. Until LT_Location_BO_CreateTable runs again, inserts
        /// and selects fail and return false or null. Dropping and then recreating rebuilds the
        /// table from the current class, which CreateTable alone does not do for removed or changed
        /// columns.
        /// </summary>
        public bool LT_Location_BO_DropTable()
        {
            try
            {
                using (var connection = new SQLiteConnection(System.IO.Path.Combine(db_path, "LT_Location_BO.db"), true))
                {
                    connection.DropTable<LT_Location_BO>();
                    return true;
                }
            }
            catch (SQLiteException ex)
            {
                return false;
            }
        }
        /// <summary>
        /// Creates the table on first use or recreates it after LT_Location_BO_DropTable.
        /// </summary>
        public bool LT_Location_BO_CreateTable()
        {
            try
            {
                using (var connection = new SQLiteConnection(System.IO.Path.Combine(db_path, "LT_Location_BO.db"), true))
                {
                    connection.CreateTable<LT_Location_BO>();
                    return true;
                }
            }
            catch (SQLiteException ex)
            {
                return false;
            }
        }
        /// <summary>
        /// Appends one location row with no duplicate check.
        /// </summary>
        public bool LT_Location_BO_Insert(LT_Location_BO bo)
        {
            try
            {
                using (var connection = new SQLiteConnection(System.IO.Path.Combine(db_path, "LT_Location_BO.db"), true))
                {
                    connection.Insert(bo);
                    return true;
                }
            }
            catch (SQLiteException ex)
            {
                return false;
            }
        }
        /// <summary>
        /// Returns all stored location rows, or null on a SQLite error.
        /// </summary>
        public List<LT_Location_BO> LT_Location_BO_Select()
        {
            try
            {
                using (var connection = new SQLiteConnection(System.IO.Path.Combine(db_path, "LT_Location_BO.db"), true))
                {
                    return connection.Table<LT_Location_BO>().ToList();
                }
            }
            catch (SQLiteException ex)
            {
                return null;
            }
        }
        /// <summary>
        /// Unlike LT_Location_BO_DropTable, this keeps the table, so inserts can continue right
        /// away.
        /// </summary>
        public bool LT_Location_BO_Delete_All()
        {
            try
            {
                using (var connection = new SQLiteConnection(System.IO.Path.Combine(db_path, "LT_Location_BO.db"), true))
                {
                    connection.DeleteAll<LT_Location_BO>();
                    return true;
                }
            }
            catch (SQLiteException ex)
            {
                return false;
            }
        }
        /// <summary>
        /// Deletes by value rather than by key: every row whose _longitude, _latitude and
        /// _loc_datetime all equal bo's is removed, so exact duplicates go together. A bo with no
        /// match still returns true.
        /// </summary>
        public bool LT_Location_BO_Delete(LT_Location_BO bo)
        {
            try
            {
                using (var connection = new SQLiteConnection(System.IO.Path.Combine(db_path, "LT_Location_BO.db"), true))
                {

                    // The three values are bound to the ? placeholders, so they reach SQLite as
                    // parameters rather than as text spliced into the statement. A row is matched
                    // only when bo holds exactly the values that were stored.
                    string commandText = "delete from LT_Location_BO where _longitude=? and _latitude=? and _loc_datetime=?";
                    connection.Execute(commandText, bo._longitude, bo._latitude, bo._loc_datetime);
                    return true;
                }
            }
            catch (SQLiteException ex)
            {
                Log.Info("SQLiteEx", ex.Message);
                return false;
            }
        }
        #endregion

        #region LT_GPS_Info_BO
        /// <summary>
        /// Same drop behaviour as LT_Location_BO_DropTable, for LT_GPS_Info_BO.db: rows and table
        /// go, and CreateTable must run again before the next insert or select.
        /// </summary>
        public bool LT_GPS_Info_BO_DropTable()
        {
            try
            {
                using (var connection = new SQLiteConnection(System.IO.Path.Combine(db_path, "LT_GPS_Info_BO.db"), true))
                {
                    connection.DropTable<LT_GPS_Info_BO>();
                    return true;
                }
            }
            catch (SQLiteException ex)
            {
                return false;
            }
        }
        /// <summary>
        /// Creates the GPS table on first use or after a drop.
        /// </summary>
        public bool LT_GPS_Info_BO_CreateTable()
        {
            try
            {
                using (var connection = new SQLiteConnection(System.IO.Path.Combine(db_path, "LT_GPS_Info_BO.db"), true))
                {
                    connection.CreateTable<LT_GPS_Info_BO>();
                    return true;
                }
            }
            catch (SQLiteException ex)
            {
                return false;
            }
        }
        /// <summary>
        /// Appends one GPS row.
        /// </summary>
        public bool LT_GPS_Info_BO_Insert(LT_GPS_Info_BO bo)
        {
            try
            {
                using (var connection = new SQLiteConnection(System.IO.Path.Combine(db_path, "LT_GPS_Info_BO.db"), true))
                {
                    connection.Insert(bo);
                    return true;
                }
            }
            catch (SQLiteException ex)
            {
                return false;
            }
        }
        /// <summary>
        /// Returns all GPS rows, or null on a SQLite error.
        /// </summary>
        public List<LT_GPS_Info_BO> LT_GPS_Info_BO_Select()
        {
            try
            {
                using (var connection = new SQLiteConnection(System.IO.Path.Combine(db_path, "LT_GPS_Info_BO.db"), true))
                {
                    return connection.Table<LT_GPS_Info_BO>().ToList();
                }
            }
            catch (SQLiteException ex)
            {
                return null;
            }
        }
        /// <summary>
        /// Clears the GPS rows and keeps the table.
        /// </summary>
        public bool LT_GPS_Info_BO_Delete_All()
        {
            try
            {
                using (var connection = new SQLiteConnection(System.IO.Path.Combine(db_path, "LT_GPS_Info_BO.db"), true))
                {
                    connection.DeleteAll<LT_GPS_Info_BO>();
                    return true;
                }
            }
            catch (SQLiteException ex)
            {
                return false;
            }
        }
        /// <summary>
        /// With no WHERE clause, this sets _et on every row to bo._et and ignores the other fields
        /// of bo. On an empty table nothing changes, and true still comes back.
        /// </summary>
        public bool LT_GPS_Info_BO_Update(LT_GPS_Info_BO bo)
        {
            try
            {
                using (var connection = new SQLiteConnection(System.IO.Path.Combine(db_path, "LT_GPS_Info_BO.db"), true))
                {
                    // Execute is used here instead of Query because no rows are expected back.
                    string commandText = "update LT_GPS_Info_BO set _et=?";
                    connection.Execute(commandText, bo._et);
                    return true;

                }

            }
            catch (SQLiteException ex)
            {
                Log.Info("SQLiteEx", ex.Message);
                return false;
            }
        }
        #endregion

        #region Location_Service_BO
        /// <summary>
        /// Creates the Location_Service_BO table in Location_Service_BO.db; errors in this region
        /// are logged.
        /// </summary>
        public bool Location_Service_BO_CreateTable()
        {
            try
            {
                using (var connection = new SQLiteConnection(System.IO.Path.Combine(db_path, "Location_Service_BO.db"), true))
                {
                    connection.CreateTable<Location_Service_BO>();
                    return true;
                }
            }
            catch (SQLiteException ex)
            {
                Log.Info("SQLiteEx", ex.Message);
                return false;
            }
        }
        /// <summary>
        /// Appends one row with no duplicate check.
        /// </summary>
        public bool Location_Service_BO_Insert(Location_Service_BO bo)
        {
            try
            {
                using (var connection = new SQLiteConnection(System.IO.Path.Combine(db_path, "Location_Service_BO.db"), true))
                {
                    connection.Insert(bo);
                    return true;
                }
            }
            catch (SQLiteException ex)
            {
                Log.Info("SQLiteEx", ex.Message);
                return false;
            }
        }
        /// <summary>
        /// Returns all rows, an empty list for an empty table, or null on a SQLite error.
        /// </summary>
        public List<Location_Service_BO> Location_Service_BO_Select()
        {
            try
            {
                using (var connection = new SQLiteConnection(System.IO.Path.Combine(db_path, "Location_Service_BO.db"), true))
                {
                    return connection.Table<Location_Service_BO>().ToList();
                }
            }
            catch (SQLiteException ex)
            {
                Log.Info("SQLiteEx", ex.Message);
                return null;
            }
        }
        /// <summary>
        /// Clears all rows and keeps the table.
        /// </summary>
        public bool Location_Service_BO_Delete_All()
        {
            try
            {
                using (var connection = new SQLiteConnection(System.IO.Path.Combine(db_path, "Location_Service_BO.db"), true))
                {
                    connection.DeleteAll<Location_Service_BO>();
                    return true;
                }
            }
            catch (SQLiteException ex)
            {
                Log.Info("SQLiteEx", ex.Message);
                return false;
            }
        }
        #endregion

        #region Main_Master_BO

        /// <summary>
        /// The file is Main_Master_BO.db, but the table is built from Master_BO, so the SQL below
        /// names Master_BO. This is the only region where the file name and the table name differ.
        /// </summary>
        public bool Main_Master_BO_CreateTable()
        {
            try
            {
                using (var connection = new SQLiteConnection(System.IO.Path.Combine(db_path, "Main_Master_BO.db"), true))
                {
                    connection.CreateTable<Master_BO>();
                    return true;
                }
            }
            catch (SQLiteException ex)
            {
                return false;
            }
        }

        /// <summary>
        /// Writes the whole list in one transaction, so a failure leaves the table as it was.
        /// Existing rows stay, so replacing the master data takes Main_Master_BO_Delete_All first.
        /// </summary>
        public bool Main_Master_BO_Insert(List<Master_BO> bo)
        {
            try
            {
                using (var connection = new SQLiteConnection(System.IO.Path.Combine(db_path, "Main_Master_BO.db"), true))
                {
                    connection.InsertAll(bo, true);
                    return true;
                }
            }
            catch (SQLiteException ex)
            {
                return false;
            }
        }
        /// <summary>
        /// Returns the master rows of every type, unfiltered and unsorted; the overload below
        /// narrows the result to one type.
        /// </summary>
        public List<Master_BO> Main_Master_BO_Select()
        {
            try
            {
                using (var connection = new SQLiteConnection(System.IO.Path.Combine(db_path, "Main_Master_BO.db"), true))
                {
                    return connection.Table<Master_BO>().ToList();
                }
            }
            catch (SQLiteException ex)
            {
                return null;
            }
        }

        /// <summary>
        /// Returns the rows of one master type, sorted by _Name. The int is bound in its text form,
        /// so 5 is passed as "5". An unknown type gives an empty list, and a SQLite error gives
        /// null.
        /// </summary>
        public List<Master_BO> Main_Master_BO_Select(int _master_type)
        {
            try
            {
                using (var connection = new SQLiteConnection(System.IO.Path.Combine(db_path, "Main_Master_BO.db"), true))
                {
                    string commandText = "select * from Master_BO where _Unique_ID=? order by _Name";
                    return connection.Query<Master_BO>(commandText, _master_type.ToString());
                }
            }
            catch (SQLiteException ex)
            {
                return null;
            }
        }
        /// <summary>
        /// Clears every master row of every type.
        /// </summary>
        public bool Main_Master_BO_Delete_All()
        {
            try
            {
                using (var connection = new SQLiteConnection(System.IO.Path.Combine(db_path, "Main_Master_BO.db"), true))
                {
                    connection.DeleteAll<Master_BO>();
                    return true;
                }
            }
            catch (SQLiteException ex)
            {
                return false;
            }
        }
        /// <summary>
        /// Uses the same filter and sort as Main_Master_BO_Select(int) but leaves out any row whose
        /// _Code is 1. For example, rows with codes 1, 2 and 3 under the type come back as just 2
        /// and 3.
        /// </summary>
        public List<Master_BO> Visit_Type_Except_One_Select(int _master_type)
        {
            try
            {
                using (var connection = new SQLiteConnection(System.IO.Path.Combine(db_path, "Main_Master_BO.db"), true))
                {
                    string commandText = "select * from Master_BO where _Unique_ID=? and _Code<>1 order by _Name";
                    return connection.Query<Master_BO>(commandText, _master_type.ToString());
                }
            }
            catch (SQLiteException ex)
            {
                return null;
            }
        }
        #endregion

        #region Theme_BO
        /// <summary>
        /// Creates the Theme_BO table in Theme_BO.db if it is absent, logging any SQLite error.
        /// </summary>
        public bool Theme_BO_CreateTable()
        {
            try
            {
                using (var connection = new SQLiteConnection(System.IO.Path.Combine(db_path, "Theme_BO.db"), true))
                {
                    connection.CreateTable<Theme_BO>();
                    return true;
                }
            }
            catch (SQLiteException ex)
            {
                Log.Info("SQLiteEx", ex.Message);
                return false;
            }
        }
        /// <summary>
        /// Appends a row. Theme_BO_Select reads only the first row, so inserting a new theme
        /// without Theme_BO_Delete_All first can leave the old theme as the one returned.
        /// </summary>
        public bool Theme_BO_Insert(Theme_BO bo)
        {
            try
            {
                using (var connection = new SQLiteConnection(System.IO.Path.Combine(db_path, "Theme_BO.db"), true))
                {
                    connection.Insert(bo);
                    return true;
                }
            }
            catch (SQLiteException ex)
            {
                Log.Info("SQLiteEx", ex.Message);
                return false;
            }
        }
        /// <summary>
        /// Works like LT_User_Own_Info_Select: it returns the first row, or a blank Theme_BO when the
        /// table is empty or after a SQLite error.
        /// </summary>
        public Theme_BO Theme_BO_Select()
        {
            Theme_BO bo = new Theme_BO();
            try
            {
                using (var connection = new SQLiteConnection(System.IO.Path.Combine(db_path, "Theme_BO.db"), true))
                {
                    return connection.Table<Theme_BO>().FirstOrDefault() ?? bo;
                }
            }
            catch (SQLiteException ex)
            {
                return bo;
            }
        }
        /// <summary>
        /// Once the table is cleared, Theme_BO_Select returns a blank Theme_BO.
        /// </summary>
        public bool Theme_BO_Delete_All()
        {
            try
            {
                using (var connection = new SQLiteConnection(System.IO.Path.Combine(db_path, "Theme_BO.db"), true))
                {
                    connection.DeleteAll<Theme_BO>();
                    return true;
                }
            }
            catch (SQLiteException ex)
            {
                Log.Info("SQLiteEx", ex.Message);
                return false;
            }
        }

        #endregion

        #region Product_BO

        /// <summary>
        /// Creates the product table in OR_Product_BO.db. The cart methods below keep cart
        /// quantities in this same table's _qty column, not in a separate cart table.
        /// </summary>
        public bool Product_BO_CreateTable()
        {
            try
            {
                using (var connection = new SQLiteConnection(System.IO.Path.Combine(db_path, "OR_Product_BO.db"), true))
                {
                    connection.CreateTable<OR_Product_BO>();
                    return true;
                }
            }
            catch (SQLiteException ex)
            {
                return false;
            }
        }

        /// <summary>
        /// Inserts the list in one transaction and appends to the rows already present.
        /// </summary>
        public bool Product_BO_Insert(List<OR_Product_BO> bo)
        {
            try
            {
                using (var connection = new SQLiteConnection(System.IO.Path.Combine(db_path, "OR_Product_BO.db"), true))
                {
                    connection.InsertAll(bo, true);
                    return true;
                }
            }
            catch (SQLiteException ex)
            {
                return false;
            }
        }

        /// <summary>
        /// The cart is every product whose _qty is above zero. Product_BO_Update_Cart_Items sets
        /// those quantities, and Product_BO_Reset_For_New_Cart zeroes them all. A SQLite error
        /// gives null.
        /// </summary>
        public List<OR_Product_BO> Product_BO_Select_Cart_Items()
        {
            try
            {
                using (var connection = new SQLiteConnection(System.IO.Path.Combine(db_path, "OR_Product_BO.db"), true))
                {

                    return connection.Query<OR_Product_BO>("select * from OR_Product_BO where _qty>0 ");


                }
            }
            catch (SQLiteException)
            {
                return null;
            }
        }

        /// <summary>
        /// Sets _qty on the row, or rows, whose _pid matches, with both values bound as strings. On
        /// success it returns an empty list, because an UPDATE yields no rows, and an unknown _pid
        /// also returns an empty list; only null signals a failure.
        /// </summary>
        public List<OR_Product_BO> Product_BO_Update_Cart_Items(string _pid, string _qty)
        {
            try
            {
                using (var connection = new SQLiteConnection(System.IO.Path.Combine(db_path, "OR_Product_BO.db"), true))
                {
                    string cmdText = "update OR_Product_BO set _qty=? where _pid=?";
                    return connection.Query<OR_Product_BO>(cmdText, _qty, _pid);


                }
            }
            catch (SQLiteException)
            {
                return null;
            }
        }

        /// <summary>
        /// Sets _qty to 0 on every product, which empties the cart as Product_BO_Select_Cart_Items
        /// sees it while keeping all product rows. The list returned on success is empty and
        /// carries no data; null means a SQLite error.
        /// </summary>
        public List<OR_Product_BO> Product_BO_Reset_For_New_Cart()
        {
            try
            {
                using (var connection = new SQLiteConnection(System.IO.Path.Combine(db_path, "OR_Product_BO.db"), true))
                {

                    return connection.Query<OR_Product_BO>("update OR_Product_BO set _qty=0");


                }
            }
            catch (SQLiteException)
            {
                return null;
            }
        }


        /// <summary>
        /// Keeps only rows whose _st is exactly 'A'. SQLite's default comparison is case-sensitive,
        /// so rows holding 'a' are left out.
        /// </summary>
        public List<OR_Product_BO> Product_BO_Select_Active()
        {
            try
            {
                using (var connection = new SQLiteConnection(System.IO.Path.Combine(db_path, "OR_Product_BO.db"), true))
                {

                    return connection.Query<OR_Product_BO>("select * from OR_Product_BO where _st='A'");


                }
            }
            catch (SQLiteException ex)
            {
                return null;
            }
        }
        /// <summary>
        /// Returns all products, unfiltered and unsorted, or null on a SQLite error.
        /// </summary>
        public List<OR_Product_BO> Product_BO_Select_All()
        {
            try
            {
                using (var connection = new SQLiteConnection(System.IO.Path.Combine(db_path, "OR_Product_BO.db"), true))
                {

                    return connection.Table<OR_Product_BO>().ToList();

                }
            }
            catch (SQLiteException ex)
            {
                return null;
            }
        }
        /// <summary>
        /// Returns the first product with the given _pid. With no match, or after a SQLite error,
        /// it returns a blank OR_Product_BO.
        /// </summary>
        public OR_Product_BO Product_BO_Select_Single(string _prdid)
        {

            OR_Product_BO bo = new OR_Product_BO();
            try
            {
                string commandText = "select * from OR_Product_BO where _pid=?";
                using (var connection = new SQLiteConnection(System.IO.Path.Combine(db_path, "OR_Product_BO.db"), true))
                {

                    // Query returns every row with that _pid; FirstOrDefault keeps the first one
                    // SQLite yields, so any further matches are ignored.
                    bo = connection.Query<OR_Product_BO>(commandText, _prdid).FirstOrDefault() ?? bo;


                }
            }
            catch (SQLiteException ex)
            {
            }
            return bo;
        }

        /// <summary>
        /// Builds one of four SELECTs from the two ids, where 0 means no filter on that column, and
        /// always sorts by _pnm. The ids are ints, so their text in the SQL is a plain number. A
        /// SQLite error gives null.
        /// </summary>
        public List<OR_Product_BO> Product_BO_Select(int _type_id, int _cat_id)
        {
            try
            {


                // The sort column is appended after whichever filter is chosen, so every branch
                // returns rows ordered by _pnm.
                string _orderBy_ = "_pnm";
                string commandText = "select * from OR_Product_BO";
                // The four branches cover every mix of zero and non-zero, so the starting text
                // above is always replaced. For example, _type_id 3 with _cat_id 0 takes the
                // second branch, giving "select * from OR_Product_BO where _tid=3".
                if (_cat_id == 0 && _type_id == 0)
                {
                    commandText = "select * from OR_Product_BO ";
                }
                else if (_cat_id == 0 && _type_id != 0)
                {
                    commandText = "select * from OR_Product_BO where _tid=" + _type_id;
                }
                else if (_cat_id != 0 && _type_id == 0)
                {
                    commandText = "select * from OR_Product_BO where _cid=" + _cat_id;
                }
                else if (_cat_id != 0 && _type_id != 0)
                {
                    commandText = "select * from OR_Product_BO where _cid=" + _cat_id + " and _tid=" + _type_id;
                }
                // Continuing the example, the statement becomes "select * from OR_Product_BO where
                // _tid=3 order by _pnm". With both ids 0, the trailing space in the first branch
                // leaves a double space, which SQLite ignores.
                commandText = commandText + " order by " + _orderBy_;

                using (var connection = new SQLiteConnection(System.IO.Path.Combine(db_path, "OR_Product_BO.db"), true))
                {
                    return connection.Query<OR_Product_BO>(commandText);

                }
            }
            catch (SQLiteException ex)
            {
                return null;
            }
        }

        /// <summary>
        /// Removing all products also removes every cart quantity, since both live in this table.
        /// </summary>
        public bool Product_BO_Delete_All()
        {
            try
            {
                using (var connection = new SQLiteConnection(System.IO.Path.Combine(db_path, "OR_Product_BO.db"), true))
                {
                    connection.DeleteAll<OR_Product_BO>();
                    return true;
                }
            }
            catch (SQLiteException ex)
            {
                return false;
            }
        }

        #endregion

    }
}
