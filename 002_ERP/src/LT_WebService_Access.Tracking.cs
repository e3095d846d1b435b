/*
 * Client calls to a remote JSON service. Each public method serializes its argument with
 * DataContractJsonSerializer and POSTs the bytes to the shared base URL plus an endpoint string
 * that repeats the method's own name. It then deserializes the reply into the return type. Each
 * method first builds a default result, either an empty list or a new object, and replaces it only
 * by the last statement of its try block, so any failure leaves that default in place. The Set_
 * methods copy the exception message into the default Result_BO's _Message; every other method
 * swallows errors, so a failed call looks the same as an empty answer. Report methods and the
 * first group of lookups block on UploadData, while the rest await UploadDataTaskAsync, and calls
 * share nothing except the static base URL, so they need no particular order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Net;
using System.Threading.Tasks;

namespace ERP
{
    public partial class LT_WebService_Access
    {
        #region User_Location
        /// <summary>
        /// Sends the user object itself as the request body and returns its location history. The
        /// caller gets an empty list if the request or parsing throws. It gets null if the reply
        /// body is a JSON null, because that value overwrites the default.
        /// </summary>
        public List<BO.LT_User_Location_Basic_BO> Get_Lt_User_Location_History_Single(BO.LT_User_BO bo)
        {
            // This default reaches the return only when an exception is thrown first, because the
            // assignment inside the try block is its last statement.
            List<BO.LT_User_Location_Basic_BO> ret_obj = new List<BO.LT_User_Location_Basic_BO>();
            using (WebClient webclient = new WebClient())
            {
                try
                {
                    // The body is passed as raw serializer bytes, so this header is what declares
                    // it to the service as JSON.
                    webclient.Headers["Content-type"] = "application/json";
                    webclient.Encoding = Encoding.UTF8;
                    // Buffers the serialized request. ToArray below copies every byte written,
                    // whatever the stream's position, so no rewind is needed after WriteObject.
                    MemoryStream memoryStream = new MemoryStream();
                    DataContractJsonSerializer dataContractJsonSerializer = new DataContractJsonSerializer(typeof(BO.LT_User_BO));
                    dataContractJsonSerializer.WriteObject(memoryStream, bo);
                    // The base URL and endpoint are joined by plain concatenation, so
                    // _WebService_URL must already end with the separator the service expects.
                    // UploadData blocks the calling thread until the whole body arrives. A
                    // non-success HTTP status throws WebException, which ends in the empty catch.
                    Stream output = new MemoryStream(webclient.UploadData(MyStatic_Class._WebService_URL + "Get_Lt_User_Location_History_Single", "POST", memoryStream.ToArray()));
                    // The response bytes are wrapped in a new MemoryStream positioned at zero, so
                    // ReadObject reads from the start. A body that is not valid JSON for this list
                    // type throws, and the empty default is kept.
                    ret_obj = new DataContractJsonSerializer(typeof(List<BO.LT_User_Location_Basic_BO>)).ReadObject(output) as List<BO.LT_User_Location_Basic_BO>;
                }
                catch { }
            }
            return ret_obj;
        }

        /// <summary>
        /// Posts an LT_Report_BO filter and returns attendance rows. On any failure the caller
        /// receives an empty list, exactly as if the service had found no rows.
        /// </summary>
        public List<BO.LT_User_Attendance_BO> Get_Lt_User_Attendance_Info(BO.LT_Report_BO bo)
        {
            List<BO.LT_User_Attendance_BO> ret_obj = new List<BO.LT_User_Attendance_BO>();
            using (WebClient webclient = new WebClient())
            {
                try
                {
                    webclient.Headers["Content-type"] = "application/json";
                    webclient.Encoding = Encoding.UTF8;
                    MemoryStream memoryStream = new MemoryStream();
                    // Request and response use separate serializers because a
                    // DataContractJsonSerializer is bound to the one type given to its
                    // constructor.
                    DataContractJsonSerializer dataContractJsonSerializer = new DataContractJsonSerializer(typeof(BO.LT_Report_BO));
                    dataContractJsonSerializer.WriteObject(memoryStream, bo);
                    Stream output = new MemoryStream(webclient.UploadData(MyStatic_Class._WebService_URL + "Get_Lt_User_Attendance_Info", "POST", memoryStream.ToArray()));
                    ret_obj = new DataContractJsonSerializer(typeof(List<BO.LT_User_Attendance_BO>)).ReadObject(output) as List<BO.LT_User_Attendance_BO>;
                }
                catch { }
            }
            return ret_obj;
        }

        /// <summary>
        /// Uses the same LT_Report_BO filter as the attendance call but reads back LT_GPS_Info_BO
        /// items, again falling back to an empty list.
        /// </summary>
        public List<BO.LT_GPS_Info_BO> Get_Lt_Location_Service_OFF_Info(BO.LT_Report_BO bo)
        {
            List<BO.LT_GPS_Info_BO> ret_obj = new List<BO.LT_GPS_Info_BO>();
            using (WebClient webclient = new WebClient())
            {
                try
                {
                    webclient.Headers["Content-type"] = "application/json";
                    webclient.Encoding = Encoding.UTF8;
                    MemoryStream memoryStream = new MemoryStream();
                    DataContractJsonSerializer dataContractJsonSerializer = new DataContractJsonSerializer(typeof(BO.LT_Report_BO));
                    dataContractJsonSerializer.WriteObject(memoryStream, bo);
                    // The endpoint string is written out by hand. Renaming the method does not
                    // change the URL, so the method name and the string must be kept matching
                    // manually.
                    Stream output = new MemoryStream(webclient.UploadData(MyStatic_Class._WebService_URL + "Get_Lt_Location_Service_OFF_Info", "POST", memoryStream.ToArray()));
                    ret_obj = new DataContractJsonSerializer(typeof(List<BO.LT_GPS_Info_BO>)).ReadObject(output) as List<BO.LT_GPS_Info_BO>;
                }
                catch { }
            }
            return ret_obj;
        }

        /// <summary>
        /// Returns a single Report_BO rather than a list. A failure yields a freshly constructed
        /// Report_BO, so callers can tell failure from an empty report only by inspecting its
        /// contents.
        /// </summary>
        public BO.Report_BO Get_Lt_Location_Service_OFF_Report(BO.LT_Report_BO bo)
        {
            BO.Report_BO ret_obj = new BO.Report_BO();
            try
            {
                // The client is disposed when the try block ends, whether the call succeeds or
                // throws.
                using WebClient webclient = new WebClient();
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;
                MemoryStream memoryStream = new MemoryStream();
                DataContractJsonSerializer dataContractJsonSerializer = new DataContractJsonSerializer(typeof(BO.LT_Report_BO));
                dataContractJsonSerializer.WriteObject(memoryStream, bo);
                Stream output = new MemoryStream(webclient.UploadData(MyStatic_Class._WebService_URL + "Get_Lt_Location_Service_OFF_Report", "POST", memoryStream.ToArray()));
                // A JSON null reply sets ret_obj to null, so callers can get null here even though
                // the default object was never null.
                ret_obj = new DataContractJsonSerializer(typeof(BO.Report_BO)).ReadObject(output) as BO.Report_BO;
            }
            catch { }
            return ret_obj;
        }

        /// <summary>
        /// FTP_Server_BO is both the request filter and the element type of the returned list. Any
        /// failure returns an empty list.
        /// </summary>
        public List<BO.FTP_Server_BO> Get_Lt_FTP_Server_Info(BO.FTP_Server_BO bo)
        {
            List<BO.FTP_Server_BO> ret_obj = new List<BO.FTP_Server_BO>();
            using (WebClient webclient = new WebClient())
            {
                try
                {
                    webclient.Headers["Content-type"] = "application/json";
                    webclient.Encoding = Encoding.UTF8;
                    MemoryStream memoryStream = new MemoryStream();
                    DataContractJsonSerializer dataContractJsonSerializer = new DataContractJsonSerializer(typeof(BO.FTP_Server_BO));
                    dataContractJsonSerializer.WriteObject(memoryStream, bo);
                    Stream output = new MemoryStream(webclient.UploadData(MyStatic_Class._WebService_URL + "Get_Lt_FTP_Server_Info", "POST", memoryStream.ToArray()));
                    ret_obj = new DataContractJsonSerializer(typeof(List<BO.FTP_Server_BO>)).ReadObject(output) as List<BO.FTP_Server_BO>;
                }
                catch { }
            }
            return ret_obj;
        }

        #endregion

        #region Travelling
        /// <summary>
        /// Awaited, so the caller's thread is not held during the request. Exceptions from the
        /// upload surface at the await and are swallowed, leaving the empty default list.
        /// </summary>
        public async Task<List<BO.LT_User_Basic_BO>> Get_LT_User_Info_List_BasedOnAccess(BO.LT_User_Location_BO bo)
        {
            List<BO.LT_User_Basic_BO> ret_obj = new List<BO.LT_User_Basic_BO>();
            try
            {
                // Unlike most methods here, this client is not wrapped in a using block.
                WebClient webclient = new WebClient();
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;
                MemoryStream memoryStream = new MemoryStream();
                DataContractJsonSerializer dataContractJsonSerializer = new DataContractJsonSerializer(typeof(BO.LT_User_Location_BO));
                dataContractJsonSerializer.WriteObject(memoryStream, bo);
                Stream output = new MemoryStream(await webclient.UploadDataTaskAsync(MyStatic_Class._WebService_URL + "Get_LT_User_Info_List_BasedOnAccess", "POST", memoryStream.ToArray()));
                // The variable is reused for a new serializer, because the request serializer can
                // read only LT_User_Location_BO and not the list type.
                dataContractJsonSerializer = new DataContractJsonSerializer(typeof(List<BO.LT_User_Basic_BO>));
                ret_obj = dataContractJsonSerializer.ReadObject(output) as List<BO.LT_User_Basic_BO>;
            }
            catch { }
            return ret_obj;
        }

        /// <summary>
        /// Insert, update and delete all share one endpoint, so whatever selects the operation has
        /// to travel inside bo. The service's Result_BO is returned as is.
        /// </summary>
        public async Task<BO.Result_BO> Set_LT_Travelling_Ins_Upd_Del(BO.LT_Travelling_BO bo)
        {
            // On failure this object receives the exception text in _Message, and its other fields
            // keep whatever Result_BO's constructor gives them.
            BO.Result_BO ret_obj = new BO.Result_BO();
            using (WebClient webclient = new WebClient())
            {
                try
                {
                    webclient.Headers["Content-type"] = "application/json";
                    webclient.Encoding = Encoding.UTF8;
                    MemoryStream memoryStream = new MemoryStream();
                    DataContractJsonSerializer dataContractJsonSerializer = new DataContractJsonSerializer(typeof(BO.LT_Travelling_BO));
                    dataContractJsonSerializer.WriteObject(memoryStream, bo);
                    // The await happens inside the using block, so the client is disposed only
                    // after the response has arrived or the call has failed.
                    Stream output = new MemoryStream(await webclient.UploadDataTaskAsync(MyStatic_Class._WebService_URL + "Set_LT_Travelling_Ins_Upd_Del", "POST", memoryStream.ToArray()));
                    // If deserializing throws, ret_obj is still the default object, so the catch
                    // writes the message onto it rather than onto a partly read reply.
                    ret_obj = new DataContractJsonSerializer(typeof(BO.Result_BO)).ReadObject(output) as BO.Result_BO;
                }
                catch (Exception ex) { ret_obj._Message = ex.Message; }
            }
            return ret_obj;
        }
        /// <summary>
        /// Returns travelling records for the posted report filter. Any failure returns an empty
        /// list, with no message.
        /// </summary>
        public async Task<List<BO.LT_Travelling_BO>> Get_Lt_User_Travelling_Info(BO.LT_Report_BO bo)
        {
            List<BO.LT_Travelling_BO> ret_obj = new List<BO.LT_Travelling_BO>();
            using (WebClient webclient = new WebClient())
            {
                try
                {
                    webclient.Headers["Content-type"] = "application/json";
                    webclient.Encoding = Encoding.UTF8;
                    MemoryStream memoryStream = new MemoryStream();
                    DataContractJsonSerializer dataContractJsonSerializer = new DataContractJsonSerializer(typeof(BO.LT_Report_BO));
                    dataContractJsonSerializer.WriteObject(memoryStream, bo);
                    Stream output = new MemoryStream(await webclient.UploadDataTaskAsync(MyStatic_Class._WebService_URL + "Get_Lt_User_Travelling_Info", "POST", memoryStream.ToArray()));
                    ret_obj = new DataContractJsonSerializer(typeof(List<BO.LT_Travelling_BO>)).ReadObject(output) as List<BO.LT_Travelling_BO>;
                }
                catch { }
            }
            return ret_obj;
        }
        /// <summary>
        /// Synchronous, so the calling thread waits for the service. It returns a new Report_BO on
        /// failure, or null when the reply is JSON null.
        /// </summary>
        public BO.Report_BO Get_Lt_Travelling_Report(BO.LT_Report_BO bo)
        {
            BO.Report_BO ret_obj = new BO.Report_BO();
            try
            {
                // This client is created without using, unlike the client in
                // Get_Lt_Location_Service_OFF_Report.
                WebClient webclient = new WebClient();
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;
                MemoryStream memoryStream = new MemoryStream();
                DataContractJsonSerializer dataContractJsonSerializer = new DataContractJsonSerializer(typeof(BO.LT_Report_BO));
                dataContractJsonSerializer.WriteObject(memoryStream, bo);
                // Same endpoint naming rule as the other calls: the name string must match a
                // service operation for the POST to succeed.
                Stream output = new MemoryStream(webclient.UploadData(MyStatic_Class._WebService_URL + "Get_Lt_Travelling_Report", "POST", memoryStream.ToArray()));
                ret_obj = new DataContractJsonSerializer(typeof(BO.Report_BO)).ReadObject(output) as BO.Report_BO;
            }
            catch { }
            return ret_obj;
        }
        #endregion

        #region Task
        /// <summary>
        /// Assigns tasks through a single insert/update/delete endpoint. The result reflects only
        /// what the service returns, or a failed Result_BO with the error's message on any failure.
        /// </summary>
        public async Task<BO.Result_BO> Set_LT_Task_Assign_Ins_Upd_Del(BO.LT_Task_BO bo)
        {
            BO.Result_BO ret_obj = new BO.Result_BO();
            using (WebClient webclient = new WebClient())
            {
                try
                {
                    webclient.Headers["Content-type"] = "application/json";
                    webclient.Encoding = Encoding.UTF8;
                    MemoryStream memoryStream = new MemoryStream();
                    DataContractJsonSerializer dataContractJsonSerializer = new DataContractJsonSerializer(typeof(BO.LT_Task_BO));
                    dataContractJsonSerializer.WriteObject(memoryStream, bo);
                    // The LT_Task_BO is posted whole. Any field the service uses to choose among
                    // insert, update and delete must be set by the caller before this call.
                    Stream output = new MemoryStream(await webclient.UploadDataTaskAsync(MyStatic_Class._WebService_URL + "Set_LT_Task_Assign_Ins_Upd_Del", "POST", memoryStream.ToArray()));
                    // Replacing ret_obj here discards the default object. A JSON null reply
                    // therefore returns null instead of a Result_BO.
                    ret_obj = new DataContractJsonSerializer(typeof(BO.Result_BO)).ReadObject(output) as BO.Result_BO;
                }
                catch (Exception ex) { ret_obj._Message = ex.Message; }
            }
            return ret_obj;
        }
        /// <summary>
        /// Reads back LT_Task_BO items for an LT_Report_BO filter. Errors give an empty list.
        /// </summary>
        public async Task<List<BO.LT_Task_BO>> Get_Lt_Task_Assigned_Info(BO.LT_Report_BO bo)
        {
            List<BO.LT_Task_BO> ret_obj = new List<BO.LT_Task_BO>();
            using (WebClient webclient = new WebClient())
            {
                try
                {
                    webclient.Headers["Content-type"] = "application/json";
                    webclient.Encoding = Encoding.UTF8;
                    MemoryStream memoryStream = new MemoryStream();
                    DataContractJsonSerializer dataContractJsonSerializer = new DataContractJsonSerializer(typeof(BO.LT_Report_BO));
                    dataContractJsonSerializer.WriteObject(memoryStream, bo);
                    Stream output = new MemoryStream(await webclient.UploadDataTaskAsync(MyStatic_Class._WebService_URL + "Get_Lt_Task_Assigned_Info", "POST", memoryStream.ToArray()));
                    ret_obj = new DataContractJsonSerializer(typeof(List<BO.LT_Task_BO>)).ReadObject(output) as List<BO.LT_Task_BO>;
                }
                catch { }
            }
            return ret_obj;
        }
        /// <summary>
        /// Feedback writes send the same LT_Task_BO type as task assignment, only to a different
        /// endpoint. Errors are reported through _Message on the default Result_BO.
        /// </summary>
        public async Task<BO.Result_BO> Set_LT_Task_Feedback_Ins_Upd_Del(BO.LT_Task_BO bo)
        {
            BO.Result_BO ret_obj = new BO.Result_BO();
            using (WebClient webclient = new WebClient())
            {
                try
                {
                    webclient.Headers["Content-type"] = "application/json";
                    webclient.Encoding = Encoding.UTF8;
                    MemoryStream memoryStream = new MemoryStream();
                    DataContractJsonSerializer dataContractJsonSerializer = new DataContractJsonSerializer(typeof(BO.LT_Task_BO));
                    dataContractJsonSerializer.WriteObject(memoryStream, bo);
                    Stream output = new MemoryStream(await webclient.UploadDataTaskAsync(MyStatic_Class._WebService_URL + "Set_LT_Task_Feedback_Ins_Upd_Del", "POST", memoryStream.ToArray()));
                    // Only a reply that parses as Result_BO replaces the default. Any exception
                    // before this line leaves ret_obj as the constructed object for the catch to
                    // fill in.
                    ret_obj = new DataContractJsonSerializer(typeof(BO.Result_BO)).ReadObject(output) as BO.Result_BO;
                }
                catch (Exception ex) { ret_obj._Message = ex.Message; }
            }
            return ret_obj;
        }
        /// <summary>
        /// Returns LT_Task_Feedback_BO rows for the filter. An empty list may mean either no
        /// feedback or a failed call.
        /// </summary>
        public async Task<List<BO.LT_Task_Feedback_BO>> Get_Lt_Task_Feedback_Info(BO.LT_Report_BO bo)
        {
            List<BO.LT_Task_Feedback_BO> ret_obj = new List<BO.LT_Task_Feedback_BO>();
            using (WebClient webclient = new WebClient())
            {
                try
                {
                    webclient.Headers["Content-type"] = "application/json";
                    webclient.Encoding = Encoding.UTF8;
                    MemoryStream memoryStream = new MemoryStream();
                    DataContractJsonSerializer dataContractJsonSerializer = new DataContractJsonSerializer(typeof(BO.LT_Report_BO));
                    dataContractJsonSerializer.WriteObject(memoryStream, bo);
                    Stream output = new MemoryStream(await webclient.UploadDataTaskAsync(MyStatic_Class._WebService_URL + "Get_Lt_Task_Feedback_Info", "POST", memoryStream.ToArray()));
                    ret_obj = new DataContractJsonSerializer(typeof(List<BO.LT_Task_Feedback_BO>)).ReadObject(output) as List<BO.LT_Task_Feedback_BO>;
                }
                catch { }
            }
            return ret_obj;
        }
        /// <summary>
        /// Same filter as Get_Lt_Task_Feedback_Info, but the reply is read as LT_Task_View_BO items
        /// from a separate endpoint.
        /// </summary>
        public async Task<List<BO.LT_Task_View_BO>> Get_Lt_Task_Feedback_View_Info(BO.LT_Report_BO bo)
        {
            List<BO.LT_Task_View_BO> ret_obj = new List<BO.LT_Task_View_BO>();
            using (WebClient webclient = new WebClient())
            {
                try
                {
                    webclient.Headers["Content-type"] = "application/json";
                    webclient.Encoding = Encoding.UTF8;
                    MemoryStream memoryStream = new MemoryStream();
                    DataContractJsonSerializer dataContractJsonSerializer = new DataContractJsonSerializer(typeof(BO.LT_Report_BO));
                    dataContractJsonSerializer.WriteObject(memoryStream, bo);
                    Stream output = new MemoryStream(await webclient.UploadDataTaskAsync(MyStatic_Class._WebService_URL + "Get_Lt_Task_Feedback_View_Info", "POST", memoryStream.ToArray()));
                    // If the service's JSON shape does not match LT_Task_View_BO's data contract,
                    // ReadObject throws and the empty list is returned.
                    ret_obj = new DataContractJsonSerializer(typeof(List<BO.LT_Task_View_BO>)).ReadObject(output) as List<BO.LT_Task_View_BO>;
                }
                catch { }
            }
            return ret_obj;
        }
        /// <summary>
        /// Blocking report call with the same fallbacks as the other report methods: a new
        /// Report_BO on any exception, or null for a JSON null body.
        /// </summary>
        public BO.Report_BO Get_Lt_Task_Report(BO.LT_Report_BO bo)
        {
            BO.Report_BO ret_obj = new BO.Report_BO();
            try
            {
                WebClient webclient = new WebClient();
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;
                MemoryStream memoryStream = new MemoryStream();
                DataContractJsonSerializer dataContractJsonSerializer = new DataContractJsonSerializer(typeof(BO.LT_Report_BO));
                dataContractJsonSerializer.WriteObject(memoryStream, bo);
                Stream output = new MemoryStream(webclient.UploadData(MyStatic_Class._WebService_URL + "Get_Lt_Task_Report", "POST", memoryStream.ToArray()));
                ret_obj = new DataContractJsonSerializer(typeof(BO.Report_BO)).ReadObject(output) as BO.Report_BO;
            }
            catch { }
            return ret_obj;
        }
        #endregion

        #region Task_Own
        /// <summary>
        /// Report for the Task_Own group. It blocks like the other report methods, while the write
        /// and list calls in this group are asynchronous.
        /// </summary>
        public BO.Report_BO Get_Lt_Task_Own_Report(BO.LT_Report_BO bo)
        {
            BO.Report_BO ret_obj = new BO.Report_BO();
            try
            {
                WebClient webclient = new WebClient();
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;
                MemoryStream memoryStream = new MemoryStream();
                DataContractJsonSerializer dataContractJsonSerializer = new DataContractJsonSerializer(typeof(BO.LT_Report_BO));
                dataContractJsonSerializer.WriteObject(memoryStream, bo);
                // UploadData throws WebException on a failed status or connection error, and the
                // empty catch turns that into the default Report_BO.
                Stream output = new MemoryStream(webclient.UploadData(MyStatic_Class._WebService_URL + "Get_Lt_Task_Own_Report", "POST", memoryStream.ToArray()));
                ret_obj = new DataContractJsonSerializer(typeof(BO.Report_BO)).ReadObject(output) as BO.Report_BO;
            }
            catch { }
            return ret_obj;
        }
        /// <summary>
        /// Writes own tasks using the same LT_Task_BO contract and the same error handling as the
        /// assigned-task and feedback writes.
        /// </summary>
        public async Task<BO.Result_BO> Set_LT_Task_Own_Ins_Upd_Del(BO.LT_Task_BO bo)
        {
            BO.Result_BO ret_obj = new BO.Result_BO();
            using (WebClient webclient = new WebClient())
            {
                try
                {
                    webclient.Headers["Content-type"] = "application/json";
                    webclient.Encoding = Encoding.UTF8;
                    MemoryStream memoryStream = new MemoryStream();
                    DataContractJsonSerializer dataContractJsonSerializer = new DataContractJsonSerializer(typeof(BO.LT_Task_BO));
                    dataContractJsonSerializer.WriteObject(memoryStream, bo);
                    // Awaiting inside the using block keeps the client alive until the upload
                    // finishes.
                    Stream output = new MemoryStream(await webclient.UploadDataTaskAsync(MyStatic_Class._WebService_URL + "Set_LT_Task_Own_Ins_Upd_Del", "POST", memoryStream.ToArray()));
                    ret_obj = new DataContractJsonSerializer(typeof(BO.Result_BO)).ReadObject(output) as BO.Result_BO;
                }
                catch (Exception ex) { ret_obj._Message = ex.Message; }
            }
            return ret_obj;
        }
        /// <summary>
        /// Returns own-task items. On failure the list is empty, with no error detail available to
        /// the caller.
        /// </summary>
        public async Task<List<BO.LT_Task_BO>> Get_Lt_Task_Own_Info(BO.LT_Report_BO bo)
        {
            List<BO.LT_Task_BO> ret_obj = new List<BO.LT_Task_BO>();
            using (WebClient webclient = new WebClient())
            {
                try
                {
                    webclient.Headers["Content-type"] = "application/json";
                    webclient.Encoding = Encoding.UTF8;
                    MemoryStream memoryStream = new MemoryStream();
                    DataContractJsonSerializer dataContractJsonSerializer = new DataContractJsonSerializer(typeof(BO.LT_Report_BO));
                    dataContractJsonSerializer.WriteObject(memoryStream, bo);
                    Stream output = new MemoryStream(await webclient.UploadDataTaskAsync(MyStatic_Class._WebService_URL + "Get_Lt_Task_Own_Info", "POST", memoryStream.ToArray()));
                    // The JSON reply must be an array matching LT_Task_BO's data contract. A
                    // single object or a mismatched shape throws and is ignored.
                    ret_obj = new DataContractJsonSerializer(typeof(List<BO.LT_Task_BO>)).ReadObject(output) as List<BO.LT_Task_BO>;
                }
                catch { }
            }
            return ret_obj;
        }
        #endregion



        #region Company
        /// <summary>
        /// Company assignment writes go through one insert/update/delete endpoint. A failure
        /// returns a failed Result_BO with the error's message.
        /// </summary>
        public async Task<BO.Result_BO> Set_LT_Company_Assign_Ins_Upd_Del(BO.LT_Company_BO bo)
        {
            // Default result that the catch fills with the exception message. It is replaced only
            // after a successful read of the reply.
            BO.Result_BO ret_obj = new BO.Result_BO();
            using (WebClient webclient = new WebClient())
            {
                try
                {
                    webclient.Headers["Content-type"] = "application/json";
                    webclient.Encoding = Encoding.UTF8;
                    MemoryStream memoryStream = new MemoryStream();
                    DataContractJsonSerializer dataContractJsonSerializer = new DataContractJsonSerializer(typeof(BO.LT_Company_BO));
                    dataContractJsonSerializer.WriteObject(memoryStream, bo);
                    // The LT_Company_BO is serialized through its own data contract, so only
                    // members that contract exposes reach the service.
                    Stream output = new MemoryStream(await webclient.UploadDataTaskAsync(MyStatic_Class._WebService_URL + "Set_LT_Company_Assign_Ins_Upd_Del", "POST", memoryStream.ToArray()));
                    ret_obj = new DataContractJsonSerializer(typeof(BO.Result_BO)).ReadObject(output) as BO.Result_BO;
                }
                catch (Exception ex) { ret_obj._Message = ex.Message; }
            }
            return ret_obj;
        }
        #endregion

        #region Support

        /// <summary>
        /// Support writes follow the shared write pattern: one endpoint for all three operations,
        /// with the service's Result_BO or the default carrying the error message.
        /// </summary>
        public async Task<BO.Result_BO> Set_LT_Support_Ins_Upd_Del(BO.LT_Support_BO bo)
        {
            BO.Result_BO ret_obj = new BO.Result_BO();
            using (WebClient webclient = new WebClient())
            {
                try
                {
                    webclient.Headers["Content-type"] = "application/json";
                    webclient.Encoding = Encoding.UTF8;
                    MemoryStream memoryStream = new MemoryStream();
                    DataContractJsonSerializer dataContractJsonSerializer = new DataContractJsonSerializer(typeof(BO.LT_Support_BO));
                    dataContractJsonSerializer.WriteObject(memoryStream, bo);
                    Stream output = new MemoryStream(await webclient.UploadDataTaskAsync(MyStatic_Class._WebService_URL + "Set_LT_Support_Ins_Upd_Del", "POST", memoryStream.ToArray()));
                    // A successful HTTP call whose body parses to null returns null rather than
                    // the default Result_BO.
                    ret_obj = new DataContractJsonSerializer(typeof(BO.Result_BO)).ReadObject(output) as BO.Result_BO;
                }
                catch (Exception ex) { ret_obj._Message = ex.Message; }
            }
            return ret_obj;
        }
        /// <summary>
        /// The LT_Support_BO sent as the filter is the same type as the items returned.
        /// </summary>
        public async Task<List<BO.LT_Support_BO>> Get_Lt_Support_Info(BO.LT_Support_BO bo)
        {
            List<BO.LT_Support_BO> ret_obj = new List<BO.LT_Support_BO>();
            using (WebClient webclient = new WebClient())
            {
                try
                {
                    webclient.Headers["Content-type"] = "application/json";
                    webclient.Encoding = Encoding.UTF8;
                    MemoryStream memoryStream = new MemoryStream();
                    DataContractJsonSerializer dataContractJsonSerializer = new DataContractJsonSerializer(typeof(BO.LT_Support_BO));
                    dataContractJsonSerializer.WriteObject(memoryStream, bo);
                    Stream output = new MemoryStream(await webclient.UploadDataTaskAsync(MyStatic_Class._WebService_URL + "Get_Lt_Support_Info", "POST", memoryStream.ToArray()));
                    // Any failure, whether in the network, the HTTP status or JSON parsing, is
                    // swallowed here, and the caller receives the empty default list.
                    ret_obj = new DataContractJsonSerializer(typeof(List<BO.LT_Support_BO>)).ReadObject(output) as List<BO.LT_Support_BO>;
                }
                catch { }
            }
            return ret_obj;
        }
        #endregion
    }
}
