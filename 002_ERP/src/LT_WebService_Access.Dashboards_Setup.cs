/*
 * Client-side wrappers that call JSON endpoints of a web service for collection, notification,
 * report, dashboard, master-data and permission screens. Every method follows one path: serialize
 * the request object with DataContractJsonSerializer into a MemoryStream, POST those bytes to
 * MyStatic_Class._WebService_URL joined with the endpoint name, then deserialize the response body
 * into the expected type. Some methods await UploadDataTaskAsync while others block on UploadData.
 * Several lookups take no argument and build their own Master_BO from _me._cc and a fixed _op
 * value. Exceptions raised inside each try block are caught: reads hand back the empty object made
 * first, and Set_ calls return a Result_BO holding the exception message.
 */
using System;
using BO;
using System.Net;
using System.Text;
using System.IO;
using System.Runtime.Serialization.Json;
using System.Collections.Generic;
namespace ERP
{
    public partial class LT_WebService_Access
    {
        #region "Collection"
        /// <summary>
        /// Awaits the POST, so the calling thread is free while the request runs, and the caller
        /// must await the task to get the list. An empty result can mean either that the service
        /// found no rows or that a step in the try block threw.
        /// </summary>
        public async System.Threading.Tasks.Task<List<LT_Collection_BO>> Get_Lt_Collection_Info(LT_Collection_BO bo)
        {
            // Default result, returned unchanged when the request, the HTTP call or the parsing
            // fails.
            List<LT_Collection_BO> ret_obj = new List<LT_Collection_BO>();
            // Created before the try block so that the finally block can dispose it whether the
            // request succeeds or throws.
            WebClient webclient = new WebClient();
            try
            {
                // Marks the body as JSON and is set before the upload, because headers are sent
                // with the request.
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;

                // Holds the serialized request; ToArray below copies its bytes out as the upload
                // body.
                MemoryStream _mem_stream_for_upload = new MemoryStream();
                // Built for the request type and replaced below with one for the response type,
                // since each serializer instance handles only the type it was constructed for.
                DataContractJsonSerializer _json_serializer = new DataContractJsonSerializer(typeof(LT_Collection_BO));
                _json_serializer.WriteObject(_mem_stream_for_upload, bo);

                // The URL is the base address concatenated directly with the endpoint name, so any
                // trailing separator must already be part of _WebService_URL. A non-success HTTP
                // status surfaces as a WebException and ends in the empty catch below.
                Stream _mem_stream = new MemoryStream(await webclient.UploadDataTaskAsync((MyStatic_Class._WebService_URL + "Get_Lt_Collection_Info"), "POST", _mem_stream_for_upload.ToArray()));
                _json_serializer = new DataContractJsonSerializer(typeof(List<LT_Collection_BO>));
                // The as cast yields null rather than throwing when the result is not a
                // List<LT_Collection_BO>, and a JSON null body also gives null, which then
                // replaces the empty default list.
                ret_obj = _json_serializer.ReadObject(_mem_stream) as List<LT_Collection_BO>;
            }
            catch
            {
            }
            finally
            {
                if (webclient != null)
                {
                    // Runs on both the success and the failure path, so the client is released
                    // however the request ends.
                    webclient.Dispose();
                    webclient = null;
                }
            }
            return ret_obj;
        }
        /// <summary>
        /// Synchronous: UploadData blocks the calling thread until the service replies. Sends an
        /// LT_Report_BO and reads a Report_BO back; when anything in the try block throws, the
        /// caller gets the blank Report_BO created first.
        /// </summary>
        public Report_BO Get_Lt_Collection_Report(LT_Report_BO bo)
        {
            Report_BO ret_obj = new Report_BO();
            try
            {
                // Created inside the try block, so a failure while setting up the client is caught
                // by the same catch as the request itself.
                WebClient webclient = new WebClient();
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;

                MemoryStream _mem_stream_for_upload = new MemoryStream();
                DataContractJsonSerializer _json_serializer = new DataContractJsonSerializer(typeof(LT_Report_BO));
                _json_serializer.WriteObject(_mem_stream_for_upload, bo);

                // Blocking counterpart of UploadDataTaskAsync; the whole response body is read
                // into memory before parsing starts.
                Stream _mem_stream = new MemoryStream(webclient.UploadData((MyStatic_Class._WebService_URL + "Get_Lt_Collection_Report"), "POST", _mem_stream_for_upload.ToArray()));
                _json_serializer = new DataContractJsonSerializer(typeof(Report_BO));
                // Casting with as gives null instead of an exception if the parsed object is not a
                // Report_BO.
                ret_obj = _json_serializer.ReadObject(_mem_stream) as Report_BO;
            }
            catch
            {

            }
            // Either the parsed report or the blank default; the caller cannot tell a failed call
            // from an empty report by the type alone.
            return ret_obj;
        }
        #endregion
        #region "Notification"
        /// <summary>
        /// Same request and parse path as Get_Lt_Collection_Info, posting the LT_Notification_BO
        /// filter to Get_Lt_Notification_Info and returning the matching notifications, or the
        /// empty list when a step throws.
        /// </summary>
        public async System.Threading.Tasks.Task<List<LT_Notification_BO>> Get_Lt_Notification_Info(LT_Notification_BO bo)
        {
            List<LT_Notification_BO> ret_obj = new List<LT_Notification_BO>();
            WebClient webclient = new WebClient();
            try
            {
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;

                MemoryStream _mem_stream_for_upload = new MemoryStream();
                // The filter object is serialized with its own contract type, while the reply is
                // read as a list of the same type.
                DataContractJsonSerializer _json_serializer = new DataContractJsonSerializer(typeof(LT_Notification_BO));
                _json_serializer.WriteObject(_mem_stream_for_upload, bo);

                Stream _mem_stream = new MemoryStream(await webclient.UploadDataTaskAsync((MyStatic_Class._WebService_URL + "Get_Lt_Notification_Info"), "POST", _mem_stream_for_upload.ToArray()));
                _json_serializer = new DataContractJsonSerializer(typeof(List<LT_Notification_BO>));
                ret_obj = _json_serializer.ReadObject(_mem_stream) as List<LT_Notification_BO>;
            }
            catch
            {
            }
            finally
            {
                if (webclient != null)
                {
                    webclient.Dispose();
                    webclient = null;
                }
            }
            // Returned after the finally block has disposed the client.
            return ret_obj;
        }
        /// <summary>
        /// Sends the notification in bo to Set_Lt_Notification_Info. On any failure the caller gets
        /// a new, failed Result_BO with the error's message, so its fields must be checked rather
        /// than assuming the save happened.
        /// </summary>
        public async System.Threading.Tasks.Task<Result_BO> Set_Lt_Notification_Info(LT_Notification_BO bo)
        {
            // Stays the returned object when any step throws, because the reassignment from the
            // response is the last statement in the try block, so the catch always writes into
            // this instance.
            Result_BO ret_obj = new Result_BO();
            WebClient webclient = new WebClient();
            try
            {
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;

                MemoryStream _mem_stream_for_upload = new MemoryStream();
                DataContractJsonSerializer _json_serializer = new DataContractJsonSerializer(typeof(LT_Notification_BO));
                _json_serializer.WriteObject(_mem_stream_for_upload, bo);

                // Posted to the save endpoint; the reply is parsed as a single Result_BO, not as a
                // list.
                Stream _mem_stream = new MemoryStream(await webclient.UploadDataTaskAsync((MyStatic_Class._WebService_URL + "Set_Lt_Notification_Info"), "POST", _mem_stream_for_upload.ToArray()));
                _json_serializer = new DataContractJsonSerializer(typeof(Result_BO));
                ret_obj = _json_serializer.ReadObject(_mem_stream) as Result_BO;
            }
            catch (Exception ex)
            {
                // Only _Message is written; every other field keeps whatever a newly constructed
                // Result_BO holds.
                ret_obj._Message = ex.Message;
            }
            finally
            {
                if (webclient != null)
                {
                    webclient.Dispose();
                    webclient = null;
                }
            }
            return ret_obj;
        }
        #endregion
        #region "Report"
        /// <summary>
        /// Synchronous report lookup. It writes _me._cc into the caller's bo before sending, so the
        /// caller's object is changed by the call and any _c_code it held is replaced.
        /// </summary>
        public List<Master_BO> LT_Get_Report_Information(DB_Access_BO bo)
        {
            List<Master_BO> ret_obj = new List<Master_BO>();
            try
            {
                // Set before serialization so that the posted body carries this value rather than
                // whatever the caller placed there.
                bo._c_code = _me._cc;
                WebClient webclient = new WebClient();
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;

                MemoryStream _mem_stream_for_upload = new MemoryStream();
                DataContractJsonSerializer _json_serializer = new DataContractJsonSerializer(typeof(DB_Access_BO));
                _json_serializer.WriteObject(_mem_stream_for_upload, bo);

                // Blocks until the reply arrives; a WebException from a non-success status ends in
                // the empty catch and leaves the empty list in place.
                Stream _mem_stream = new MemoryStream(webclient.UploadData((MyStatic_Class._WebService_URL + "LT_Get_Report_Information"), "POST", _mem_stream_for_upload.ToArray()));
                _json_serializer = new DataContractJsonSerializer(typeof(List<Master_BO>));
                ret_obj = _json_serializer.ReadObject(_mem_stream) as List<Master_BO>;
            }
            catch
            {
            }
            return ret_obj;
        }
        #endregion
        #region "Dahboard"
        /// <summary>
        /// Awaited dashboard query: posts the LT_Dashboard_Single_BO and returns rows of the same
        /// type, or the empty list when anything in the try block throws.
        /// </summary>
        public async System.Threading.Tasks.Task<List<LT_Dashboard_Single_BO>> Get_Lt_Dashboard_Single_Info(LT_Dashboard_Single_BO bo)
        {
            List<LT_Dashboard_Single_BO> ret_obj = new List<LT_Dashboard_Single_BO>();
            WebClient webclient = new WebClient();
            try
            {
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;

                MemoryStream _mem_stream_for_upload = new MemoryStream();
                DataContractJsonSerializer _json_serializer = new DataContractJsonSerializer(typeof(LT_Dashboard_Single_BO));
                _json_serializer.WriteObject(_mem_stream_for_upload, bo);

                Stream _mem_stream = new MemoryStream(await webclient.UploadDataTaskAsync((MyStatic_Class._WebService_URL + "Get_Lt_Dashboard_Single_Info"), "POST", _mem_stream_for_upload.ToArray()));
                _json_serializer = new DataContractJsonSerializer(typeof(List<LT_Dashboard_Single_BO>));
                ret_obj = _json_serializer.ReadObject(_mem_stream) as List<LT_Dashboard_Single_BO>;
            }
            catch
            {
            }
            finally
            {
                if (webclient != null)
                {
                    webclient.Dispose();
                    webclient = null;
                }
            }
            return ret_obj;
        }
        /// <summary>
        /// Takes the same LT_Dashboard_Single_BO request as Get_Lt_Dashboard_Single_Info but
        /// deserializes the reply as LT_Dashboard_All_BO, so the request and response contracts
        /// differ here.
        /// </summary>
        public async System.Threading.Tasks.Task<List<LT_Dashboard_All_BO>> Get_Lt_Dashboard_All_Info(LT_Dashboard_Single_BO bo)
        {
            List<LT_Dashboard_All_BO> ret_obj = new List<LT_Dashboard_All_BO>();
            WebClient webclient = new WebClient();
            try
            {
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;

                MemoryStream _mem_stream_for_upload = new MemoryStream();
                // Serializer for the request type; the response serializer below is built for a
                // different type.
                DataContractJsonSerializer _json_serializer = new DataContractJsonSerializer(typeof(LT_Dashboard_Single_BO));
                _json_serializer.WriteObject(_mem_stream_for_upload, bo);

                Stream _mem_stream = new MemoryStream(await webclient.UploadDataTaskAsync((MyStatic_Class._WebService_URL + "Get_Lt_Dashboard_All_Info"), "POST", _mem_stream_for_upload.ToArray()));
                // Replaced with a serializer for List<LT_Dashboard_All_BO>, matching the reply of
                // this endpoint rather than the request.
                _json_serializer = new DataContractJsonSerializer(typeof(List<LT_Dashboard_All_BO>));
                ret_obj = _json_serializer.ReadObject(_mem_stream) as List<LT_Dashboard_All_BO>;
            }
            catch
            {
            }
            finally
            {
                if (webclient != null)
                {
                    webclient.Dispose();
                    webclient = null;
                }
            }
            return ret_obj;
        }
        /// <summary>
        /// Third call sharing the LT_Dashboard_Single_BO request, this time reading
        /// LT_Dashboard_Detail_BO rows back from Get_Lt_Dashboard_All_Detail.
        /// </summary>
        public async System.Threading.Tasks.Task<List<LT_Dashboard_Detail_BO>> Get_Lt_Dashboard_All_Detail(LT_Dashboard_Single_BO bo)
        {
            List<LT_Dashboard_Detail_BO> ret_obj = new List<LT_Dashboard_Detail_BO>();
            WebClient webclient = new WebClient();
            try
            {
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;

                MemoryStream _mem_stream_for_upload = new MemoryStream();
                DataContractJsonSerializer _json_serializer = new DataContractJsonSerializer(typeof(LT_Dashboard_Single_BO));
                _json_serializer.WriteObject(_mem_stream_for_upload, bo);

                // Awaited like the other dashboard reads; any failure leaves the empty list
                // created at the start.
                Stream _mem_stream = new MemoryStream(await webclient.UploadDataTaskAsync((MyStatic_Class._WebService_URL + "Get_Lt_Dashboard_All_Detail"), "POST", _mem_stream_for_upload.ToArray()));
                _json_serializer = new DataContractJsonSerializer(typeof(List<LT_Dashboard_Detail_BO>));
                ret_obj = _json_serializer.ReadObject(_mem_stream) as List<LT_Dashboard_Detail_BO>;
            }
            catch
            {
            }
            finally
            {
                if (webclient != null)
                {
                    webclient.Dispose();
                    webclient = null;
                }
            }
            return ret_obj;
        }
        #endregion

        #region "Collection MOde Module"
        /// <summary>
        /// Takes no argument: it builds its own Master_BO from _me._cc and _op 2, then blocks on
        /// UploadData. An empty list comes back when any step throws, including building the
        /// request.
        /// </summary>
        public List<Master_BO> Get_Collection_Mode()
        {
            List<Master_BO> ret_obj = new List<Master_BO>();
            try
            {
                Master_BO bo = new Master_BO();
                bo._c_code = _me._cc;
                // The _op number is sent as is; the other parameterless lookups in this class send
                // 2, 3 or 1, so each method must keep its own value.
                bo._op = 2;

                WebClient webclient = new WebClient();
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;

                MemoryStream _mem_stream_for_upload = new MemoryStream();
                DataContractJsonSerializer _json_serializer = new DataContractJsonSerializer(typeof(Master_BO));
                _json_serializer.WriteObject(_mem_stream_for_upload, bo);

                Stream _mem_stream = new MemoryStream(webclient.UploadData((MyStatic_Class._WebService_URL + "Get_Collection_Mode"), "POST", _mem_stream_for_upload.ToArray()));
                _json_serializer = new DataContractJsonSerializer(typeof(List<Master_BO>));
                ret_obj = _json_serializer.ReadObject(_mem_stream) as List<Master_BO>;
            }
            catch (Exception)
            {
            }
            // Either the parsed list, the empty default, or null if the body parsed to something
            // that is not a List<Master_BO>.
            return ret_obj;
        }
        #endregion
        #region "Product Type"
        /// <summary>
        /// Awaited version of the same self-built Master_BO lookup, posted to Get_Product_Type with
        /// _op 2.
        /// </summary>
        public async System.Threading.Tasks.Task<List<Master_BO>> Get_Product_Type()
        {
            List<Master_BO> ret_obj = new List<Master_BO>();
            WebClient webclient = new WebClient();
            try
            {
                // Built inside the try block, so a throw while reading _me._cc is caught too and
                // yields the empty list.
                Master_BO bo = new Master_BO();
                bo._c_code = _me._cc;
                bo._op = 2;
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;

                MemoryStream _mem_stream_for_upload = new MemoryStream();
                DataContractJsonSerializer _json_serializer = new DataContractJsonSerializer(typeof(Master_BO));
                _json_serializer.WriteObject(_mem_stream_for_upload, bo);

                Stream _mem_stream = new MemoryStream(await webclient.UploadDataTaskAsync((MyStatic_Class._WebService_URL + "Get_Product_Type"), "POST", _mem_stream_for_upload.ToArray()));
                _json_serializer = new DataContractJsonSerializer(typeof(List<Master_BO>));
                ret_obj = _json_serializer.ReadObject(_mem_stream) as List<Master_BO>;
            }
            catch
            {

            }
            finally
            {
                if (webclient != null)
                {
                    webclient.Dispose();
                    webclient = null;
                }
            }
            return ret_obj;
        }
        /// <summary>
        /// Synchronous save of the caller's Master_BO, posted to Set_Product_Type. Unlike the
        /// lookups, it sends bo exactly as given and sets no _c_code itself.
        /// </summary>
        public Result_BO Set_Product_Type(Master_BO bo)
        {
            Result_BO ret_obj = new Result_BO();
            try
            {
                WebClient webclient = new WebClient();
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;

                MemoryStream _mem_stream_for_upload = new MemoryStream();
                DataContractJsonSerializer _json_serializer = new DataContractJsonSerializer(typeof(Master_BO));
                _json_serializer.WriteObject(_mem_stream_for_upload, bo);

                Stream _mem_stream = new MemoryStream(webclient.UploadData((MyStatic_Class._WebService_URL + "Set_Product_Type"), "POST", _mem_stream_for_upload.ToArray()));
                _json_serializer = new DataContractJsonSerializer(typeof(Result_BO));
                ret_obj = _json_serializer.ReadObject(_mem_stream) as Result_BO;
            }
            catch (Exception ex)
            {
                // Writes into the Result_BO created first, since the reassignment from the
                // response only happens as the try block's last step.
                ret_obj._Message = ex.Message;
            }
            return ret_obj;
        }
        #endregion
        #region "Warehouse"
        /// <summary>
        /// Awaited lookup that builds its own Master_BO and posts it to Get_Warehouse, returning an
        /// empty list when a step throws.
        /// </summary>
        public async System.Threading.Tasks.Task<List<Master_BO>> Get_Warehouse()
        {
            List<Master_BO> ret_obj = new List<Master_BO>();
            WebClient webclient = new WebClient();
            try
            {
                Master_BO bo = new Master_BO();
                bo._c_code = _me._cc;
                // Differs from the 2 sent by Get_Product_Type and Get_Sales_Location; the number
                // passes through unchanged to the service.
                bo._op = 3;
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;

                MemoryStream _mem_stream_for_upload = new MemoryStream();
                DataContractJsonSerializer _json_serializer = new DataContractJsonSerializer(typeof(Master_BO));
                _json_serializer.WriteObject(_mem_stream_for_upload, bo);

                Stream _mem_stream = new MemoryStream(await webclient.UploadDataTaskAsync((MyStatic_Class._WebService_URL + "Get_Warehouse"), "POST", _mem_stream_for_upload.ToArray()));
                _json_serializer = new DataContractJsonSerializer(typeof(List<Master_BO>));
                ret_obj = _json_serializer.ReadObject(_mem_stream) as List<Master_BO>;
            }
            catch
            {

            }
            finally
            {
                if (webclient != null)
                {
                    webclient.Dispose();
                    webclient = null;
                }
            }
            return ret_obj;
        }
        /// <summary>
        /// Same save pattern as Set_Product_Type, posted to Set_Warehouse. A failed Result_BO with the
        /// error's message is returned on any failure.
        /// </summary>
        public Result_BO Set_Warehouse(Master_BO bo)
        {
            Result_BO ret_obj = new Result_BO();
            try
            {
                WebClient webclient = new WebClient();
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;

                MemoryStream _mem_stream_for_upload = new MemoryStream();
                DataContractJsonSerializer _json_serializer = new DataContractJsonSerializer(typeof(Master_BO));
                _json_serializer.WriteObject(_mem_stream_for_upload, bo);

                Stream _mem_stream = new MemoryStream(webclient.UploadData((MyStatic_Class._WebService_URL + "Set_Warehouse"), "POST", _mem_stream_for_upload.ToArray()));
                _json_serializer = new DataContractJsonSerializer(typeof(Result_BO));
                ret_obj = _json_serializer.ReadObject(_mem_stream) as Result_BO;
            }
            catch (Exception ex)
            {
                ret_obj._Message = ex.Message;
            }
            return ret_obj;
        }
        #endregion
        #region "Product Unit"
        /// <summary>
        /// Awaited lookup posted to Get_Product_Unit with a self-built Master_BO; this is the only
        /// method here that sends _op 1.
        /// </summary>
        public async System.Threading.Tasks.Task<List<Master_BO>> Get_Product_Unit()
        {
            List<Master_BO> ret_obj = new List<Master_BO>();
            WebClient webclient = new WebClient();
            try
            {
                Master_BO bo = new Master_BO();
                bo._c_code = _me._cc;
                bo._op = 1;
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;

                MemoryStream _mem_stream_for_upload = new MemoryStream();
                DataContractJsonSerializer _json_serializer = new DataContractJsonSerializer(typeof(Master_BO));
                _json_serializer.WriteObject(_mem_stream_for_upload, bo);

                // Same upload and parse sequence as the other lookups; only the endpoint name and
                // the _op value distinguish it.
                Stream _mem_stream = new MemoryStream(await webclient.UploadDataTaskAsync((MyStatic_Class._WebService_URL + "Get_Product_Unit"), "POST", _mem_stream_for_upload.ToArray()));
                _json_serializer = new DataContractJsonSerializer(typeof(List<Master_BO>));
                ret_obj = _json_serializer.ReadObject(_mem_stream) as List<Master_BO>;
            }
            catch
            {

            }
            finally
            {
                if (webclient != null)
                {
                    webclient.Dispose();
                    webclient = null;
                }
            }
            return ret_obj;
        }
        #endregion
        #region "Sales Location"
        /// <summary>
        /// Awaited lookup posted to Get_Sales_Location; its request body matches
        /// Get_Product_Type's, both using _op 2, so only the endpoint differs.
        /// </summary>
        public async System.Threading.Tasks.Task<List<Master_BO>> Get_Sales_Location()
        {
            List<Master_BO> ret_obj = new List<Master_BO>();
            WebClient webclient = new WebClient();
            try
            {
                Master_BO bo = new Master_BO();
                bo._c_code = _me._cc;
                bo._op = 2;

                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;

                MemoryStream _mem_stream_for_upload = new MemoryStream();
                DataContractJsonSerializer _json_serializer = new DataContractJsonSerializer(typeof(Master_BO));
                _json_serializer.WriteObject(_mem_stream_for_upload, bo);

                Stream _mem_stream = new MemoryStream(await webclient.UploadDataTaskAsync((MyStatic_Class._WebService_URL + "Get_Sales_Location"), "POST", _mem_stream_for_upload.ToArray()));
                _json_serializer = new DataContractJsonSerializer(typeof(List<Master_BO>));
                ret_obj = _json_serializer.ReadObject(_mem_stream) as List<Master_BO>;
            }
            catch
            {

            }
            finally
            {
                if (webclient != null)
                {
                    webclient.Dispose();
                    webclient = null;
                }
            }
            return ret_obj;
        }
        /// <summary>
        /// Synchronous save posted to Set_Sales_Location, sending the caller's Master_BO unchanged
        /// and returning the service's Result_BO or one holding the exception message.
        /// </summary>
        public Result_BO Set_Sales_Location(Master_BO bo)
        {
            Result_BO ret_obj = new Result_BO();
            try
            {
                WebClient webclient = new WebClient();
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;

                MemoryStream _mem_stream_for_upload = new MemoryStream();
                DataContractJsonSerializer _json_serializer = new DataContractJsonSerializer(typeof(Master_BO));
                _json_serializer.WriteObject(_mem_stream_for_upload, bo);

                Stream _mem_stream = new MemoryStream(webclient.UploadData((MyStatic_Class._WebService_URL + "Set_Sales_Location"), "POST", _mem_stream_for_upload.ToArray()));
                _json_serializer = new DataContractJsonSerializer(typeof(Result_BO));
                ret_obj = _json_serializer.ReadObject(_mem_stream) as Result_BO;
            }
            catch (Exception ex)
            {
                // The message goes into the Result_BO created first, since the reassignment from
                // the response never ran.
                ret_obj._Message = ex.Message;
            }
            return ret_obj;
        }
        #endregion
        #region "Permission"
        /// <summary>
        /// Posts the user-location assignment in bo to Set_Permission_Invoice. The caller must set
        /// every field the service needs; nothing is filled in here. Failure returns a failed
        /// Result_BO with the error's message.
        /// </summary>
        public Result_BO Set_Permission_Invoice(LT_User_Location_BO bo)
        {
            // Default result; replaced by the parsed reply only once the upload and parsing have
            // both succeeded.
            Result_BO ret_obj = new Result_BO();
            try
            {
                WebClient webclient = new WebClient();
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;

                MemoryStream _mem_stream_for_upload = new MemoryStream();
                DataContractJsonSerializer _json_serializer = new DataContractJsonSerializer(typeof(LT_User_Location_BO));
                _json_serializer.WriteObject(_mem_stream_for_upload, bo);

                Stream _mem_stream = new MemoryStream(webclient.UploadData((MyStatic_Class._WebService_URL + "Set_Permission_Invoice"), "POST", _mem_stream_for_upload.ToArray()));
                _json_serializer = new DataContractJsonSerializer(typeof(Result_BO));
                ret_obj = _json_serializer.ReadObject(_mem_stream) as Result_BO;
            }
            catch (Exception ex)
            {
                ret_obj._Message = ex.Message;
            }
            return ret_obj;
        }
        /// <summary>
        /// Posts an LT_User_BO to Get_Permission_Invoice and reads back LT_User_Basic_BO rows, so
        /// request and reply use different contracts; an empty list is returned when a step throws.
        /// </summary>
        public async System.Threading.Tasks.Task<List<LT_User_Basic_BO>> Get_Permission_Invoice(LT_User_BO bo)
        {
            List<LT_User_Basic_BO> ret_obj = new List<LT_User_Basic_BO>();
            WebClient webclient = new WebClient();
            try
            {
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;

                MemoryStream _mem_stream_for_upload = new MemoryStream();
                DataContractJsonSerializer _json_serializer = new DataContractJsonSerializer(typeof(LT_User_BO));
                _json_serializer.WriteObject(_mem_stream_for_upload, bo);

                // Awaited so the caller's thread is free while the permission lookup runs.
                Stream _mem_stream = new MemoryStream(await webclient.UploadDataTaskAsync((MyStatic_Class._WebService_URL + "Get_Permission_Invoice"), "POST", _mem_stream_for_upload.ToArray()));
                _json_serializer = new DataContractJsonSerializer(typeof(List<LT_User_Basic_BO>));
                ret_obj = _json_serializer.ReadObject(_mem_stream) as List<LT_User_Basic_BO>;
            }
            catch
            {

            }
            finally
            {
                if (webclient != null)
                {
                    webclient.Dispose();
                    webclient = null;
                }
            }
            return ret_obj;
        }
        /// <summary>
        /// Same save path as Set_Permission_Invoice, posting an LT_User_Location_BO to
        /// Set_Permission_Delivery and returning its Result_BO.
        /// </summary>
        public Result_BO Set_Permission_Delivery(LT_User_Location_BO bo)
        {
            Result_BO ret_obj = new Result_BO();
            try
            {
                WebClient webclient = new WebClient();
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;

                MemoryStream _mem_stream_for_upload = new MemoryStream();
                DataContractJsonSerializer _json_serializer = new DataContractJsonSerializer(typeof(LT_User_Location_BO));
                _json_serializer.WriteObject(_mem_stream_for_upload, bo);

                Stream _mem_stream = new MemoryStream(webclient.UploadData((MyStatic_Class._WebService_URL + "Set_Permission_Delivery"), "POST", _mem_stream_for_upload.ToArray()));
                _json_serializer = new DataContractJsonSerializer(typeof(Result_BO));
                ret_obj = _json_serializer.ReadObject(_mem_stream) as Result_BO;
            }
            catch (Exception ex)
            {
                // Only the message is set; the rest of the Result_BO keeps its constructed
                // defaults.
                ret_obj._Message = ex.Message;
            }
            return ret_obj;
        }
        /// <summary>
        /// Delivery counterpart of Get_Permission_Invoice: same LT_User_BO request and
        /// LT_User_Basic_BO reply, posted to Get_Permission_Delivery.
        /// </summary>
        public async System.Threading.Tasks.Task<List<LT_User_Basic_BO>> Get_Permission_Delivery(LT_User_BO bo)
        {
            List<LT_User_Basic_BO> ret_obj = new List<LT_User_Basic_BO>();
            WebClient webclient = new WebClient();
            try
            {
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;

                MemoryStream _mem_stream_for_upload = new MemoryStream();
                DataContractJsonSerializer _json_serializer = new DataContractJsonSerializer(typeof(LT_User_BO));
                _json_serializer.WriteObject(_mem_stream_for_upload, bo);

                Stream _mem_stream = new MemoryStream(await webclient.UploadDataTaskAsync((MyStatic_Class._WebService_URL + "Get_Permission_Delivery"), "POST", _mem_stream_for_upload.ToArray()));
                _json_serializer = new DataContractJsonSerializer(typeof(List<LT_User_Basic_BO>));
                ret_obj = _json_serializer.ReadObject(_mem_stream) as List<LT_User_Basic_BO>;
            }
            catch
            {

            }
            finally
            {
                if (webclient != null)
                {
                    webclient.Dispose();
                    webclient = null;
                }
            }
            return ret_obj;
        }
        /// <summary>
        /// Collection counterpart of the other permission saves, posting an LT_User_Location_BO to
        /// Set_Permission_Collection and blocking until the reply arrives.
        /// </summary>
        public Result_BO Set_Permission_Collection(LT_User_Location_BO bo)
        {
            Result_BO ret_obj = new Result_BO();
            try
            {
                WebClient webclient = new WebClient();
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;

                MemoryStream _mem_stream_for_upload = new MemoryStream();
                DataContractJsonSerializer _json_serializer = new DataContractJsonSerializer(typeof(LT_User_Location_BO));
                _json_serializer.WriteObject(_mem_stream_for_upload, bo);

                Stream _mem_stream = new MemoryStream(webclient.UploadData((MyStatic_Class._WebService_URL + "Set_Permission_Collection"), "POST", _mem_stream_for_upload.ToArray()));
                _json_serializer = new DataContractJsonSerializer(typeof(Result_BO));
                ret_obj = _json_serializer.ReadObject(_mem_stream) as Result_BO;
            }
            catch (Exception ex)
            {
                // Written into the initial Result_BO, which is what the caller receives whenever
                // any step in the try block throws.
                ret_obj._Message = ex.Message;
            }
            return ret_obj;
        }
        #endregion
    }
}
