/*
 * Sends requests to a remote service as JSON over HTTP, one public method per endpoint, and the
 * endpoint name is the method name appended to MyStatic_Class._WebService_URL. Each method takes
 * the same path: it serializes the request object with DataContractJsonSerializer into a
 * MemoryStream, POSTs those bytes with a new WebClient, and deserializes the reply bytes as its
 * return type. These methods read no shared state besides that base URL, so they can be called in
 * any order. The list and report readers swallow errors and return an empty default, while every
 * Set method stores the exception's message in the Result_BO it returns. Async methods await
 * UploadDataTaskAsync and dispose the client in finally; the rest call UploadData and block until
 * the reply arrives.
 */
using Plugin.CurrentActivity;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Threading.Tasks;

namespace ERP
{
    public partial class LT_WebService_Access
    {
        #region Class_Methodss

        /// <summary>
        /// Posts the attendance record as JSON to Set_LT_User_Attendance_Ins_Upd_Del and returns
        /// the service's Result_BO. If any step throws, the exception is caught and the caller gets
        /// the fresh Result_BO created on the next line, failed, with the exception's message.
        /// </summary>
        public async Task<BO.Result_BO> Set_LT_User_Attendance_Ins_Upd_Del(BO.LT_Location_BO bo)
        {
            // Created before the try so the method always has something to return. It stays
            // failed unless the response deserializes.
            BO.Result_BO ret_obj = new BO.Result_BO();
            // Created outside the try so the finally block can reach it to dispose it.
            WebClient webclient = new WebClient();
            try
            {
                // The upload sends raw bytes with whatever Content-type header is set, so this
                // header is the only thing that marks the body as JSON for the service.
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;
                MemoryStream stream1 = new MemoryStream();
                // A DataContractJsonSerializer handles only the type it was built for, so this one
                // writes the request and a second one is built below for the reply.
                DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(BO.LT_Location_BO));
                // WriteObject leaves stream1 positioned at its end, but ToArray copies the whole
                // buffer whatever the position is, so no rewind is needed before posting.
                ser.WriteObject(stream1, bo);
                // The URL is built by plain concatenation, so the base must already end where a
                // method name can follow. A non-success HTTP status or a connection failure
                // surfaces as a WebException and lands in the catch.
                var result = await webclient.UploadDataTaskAsync(MyStatic_Class._WebService_URL + "Set_LT_User_Attendance_Ins_Upd_Del", "POST", stream1.ToArray());
                // A MemoryStream wrapped around the reply array starts at position zero, so
                // ReadObject reads from the first byte. An empty body makes ReadObject throw,
                // which also ends in the catch.
                Stream stream2 = new MemoryStream(result);
                ser = new DataContractJsonSerializer(typeof(BO.Result_BO));
                // The "as" cast returns null rather than throwing if the result is not a
                // Result_BO, so callers can receive null as well as a failed instance.
                ret_obj = ser.ReadObject(stream2) as BO.Result_BO;
            }
            catch (Exception ex) { ret_obj._Message = ex.Message; }
            finally
            {
                // This runs after the awaited upload completes or throws, so the client is
                // released on both paths. Clearing the local has no effect outside this method.
                if (webclient != null) { webclient.Dispose(); webclient = null; }
            }
            return ret_obj;
        }

        /// <summary>
        /// Posts the department filter and returns the departments the service sends back. If any
        /// step throws, the empty list from the first line is returned, so an error and a reply
        /// with no rows look the same to the caller. A reply that deserializes to null makes the
        /// method return null.
        /// </summary>
        public async Task<List<BO.LT_Department_BO>> Get_Lt_Department_Info(BO.LT_Department_BO bo)
        {
            // This is the default returned when any step throws, because the catch below leaves it
            // unchanged.
            List<BO.LT_Department_BO> ret_obj = new List<BO.LT_Department_BO>();
            WebClient webclient = new WebClient();
            try
            {
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;
                MemoryStream stream1 = new MemoryStream();
                DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(BO.LT_Department_BO));
                ser.WriteObject(stream1, bo);
                // Awaiting frees the calling thread while the request runs, and the method resumes
                // here with the whole response body as a byte array.
                var result = await webclient.UploadDataTaskAsync(MyStatic_Class._WebService_URL + "Get_Lt_Department_Info", "POST", stream1.ToArray());
                Stream stream2 = new MemoryStream(result);
                ser = new DataContractJsonSerializer(typeof(List<BO.LT_Department_BO>));
                // The as cast yields null rather than throwing if ReadObject returns null, and
                // that null then replaces the empty default.
                ret_obj = ser.ReadObject(stream2) as List<BO.LT_Department_BO>;
            }
            catch { }
            finally
            {
                if (webclient != null) { webclient.Dispose(); webclient = null; }
            }
            return ret_obj;
        }
        /// <summary>
        /// This is the synchronous form of the same post-and-deserialize path: UploadData blocks
        /// the caller until the service replies. On success the service's own Result_BO is
        /// returned, and null is returned if the reply deserializes to null.
        /// </summary>
        public BO.Result_BO Set_Lt_Department_Ins_Upd_Del(BO.LT_Department_BO bo)
        {
            BO.Result_BO ret_obj = new BO.Result_BO();
            try
            {
                WebClient webclient = new WebClient();
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;
                MemoryStream stream1 = new MemoryStream();
                DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(BO.LT_Department_BO));
                ser.WriteObject(stream1, bo);
                // UploadData throws a WebException for a non-success status or a connection
                // failure. The catch turns that into the message on the returned object.
                var result = webclient.UploadData(MyStatic_Class._WebService_URL + "Set_Lt_Department_Ins_Upd_Del", "POST", stream1.ToArray());
                Stream stream2 = new MemoryStream(result);
                ser = new DataContractJsonSerializer(typeof(BO.Result_BO));
                ret_obj = ser.ReadObject(stream2) as BO.Result_BO;
            }
            catch (Exception ex) { ret_obj._Message = ex.Message; }
            // Returns the failed Result_BO with the error's message if any step threw.
            return ret_obj;
        }

        /// <summary>
        /// Sends and receives LT_Designation_BO values, the same types that Get_Lt_Designation_Info
        /// uses. Only the endpoint name differs, so what each returns is decided by the service and
        /// not here.
        /// </summary>
        public async Task<List<BO.LT_Designation_BO>> Get_Lt_Customer_Type_Info(BO.LT_Designation_BO bo)
        {
            List<BO.LT_Designation_BO> ret_obj = new List<BO.LT_Designation_BO>();
            WebClient webclient = new WebClient();
            try
            {
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;
                MemoryStream stream1 = new MemoryStream();
                DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(BO.LT_Designation_BO));
                ser.WriteObject(stream1, bo);
                var result = await webclient.UploadDataTaskAsync(MyStatic_Class._WebService_URL + "Get_Lt_Customer_Type_Info", "POST", stream1.ToArray());
                Stream stream2 = new MemoryStream(result);
                ser = new DataContractJsonSerializer(typeof(List<BO.LT_Designation_BO>));
                ret_obj = ser.ReadObject(stream2) as List<BO.LT_Designation_BO>;
            }
            catch { }
            finally
            {
                if (webclient != null) { webclient.Dispose(); webclient = null; }
            }
            return ret_obj;
        }
        /// <summary>
        /// Writes through the Set_Lt_Customer_Type_Info endpoint with an LT_Designation_BO payload.
        /// The reply is read as a Result_BO, and the exception's message is kept when any step
        /// throws.
        /// </summary>
        public BO.Result_BO Set_Lt_Customer_Type_Info(BO.LT_Designation_BO bo)
        {
            BO.Result_BO ret_obj = new BO.Result_BO();
            try
            {
                WebClient webclient = new WebClient();
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;
                MemoryStream stream1 = new MemoryStream();
                DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(BO.LT_Designation_BO));
                ser.WriteObject(stream1, bo);
                // This call blocks, so it should not be made from a thread that must stay
                // responsive while the service answers.
                var result = webclient.UploadData(MyStatic_Class._WebService_URL + "Set_Lt_Customer_Type_Info", "POST", stream1.ToArray());
                Stream stream2 = new MemoryStream(result);
                ser = new DataContractJsonSerializer(typeof(BO.Result_BO));
                ret_obj = ser.ReadObject(stream2) as BO.Result_BO;
            }
            catch (Exception ex) { ret_obj._Message = ex.Message; }
            return ret_obj;
        }

        /// <summary>
        /// Reads designations. Like the other list readers, it returns the empty list from its
        /// first line when anything fails.
        /// </summary>
        public async Task<List<BO.LT_Designation_BO>> Get_Lt_Designation_Info(BO.LT_Designation_BO bo)
        {
            List<BO.LT_Designation_BO> ret_obj = new List<BO.LT_Designation_BO>();
            WebClient webclient = new WebClient();
            try
            {
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;
                MemoryStream stream1 = new MemoryStream();
                DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(BO.LT_Designation_BO));
                ser.WriteObject(stream1, bo);
                // The request body is the designation object serialized above. Any filter values
                // in it are left for the service to apply.
                var result = await webclient.UploadDataTaskAsync(MyStatic_Class._WebService_URL + "Get_Lt_Designation_Info", "POST", stream1.ToArray());
                Stream stream2 = new MemoryStream(result);
                ser = new DataContractJsonSerializer(typeof(List<BO.LT_Designation_BO>));
                ret_obj = ser.ReadObject(stream2) as List<BO.LT_Designation_BO>;
            }
            catch { }
            finally
            {
                if (webclient != null) { webclient.Dispose(); webclient = null; }
            }
            return ret_obj;
        }
        /// <summary>
        /// The method itself chooses no insert, update or delete operation. Whatever the bo carries
        /// is serialized unchanged, and the service decides what to do with it.
        /// </summary>
        public BO.Result_BO Set_Lt_Designation_Ins_Upd_Del(BO.LT_Designation_BO bo)
        {
            BO.Result_BO ret_obj = new BO.Result_BO();
            try
            {
                WebClient webclient = new WebClient();
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;
                MemoryStream stream1 = new MemoryStream();
                DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(BO.LT_Designation_BO));
                ser.WriteObject(stream1, bo);
                // A thrown exception at this point leaves ret_obj as the default instance, and the
                // catch then writes the message into it.
                var result = webclient.UploadData(MyStatic_Class._WebService_URL + "Set_Lt_Designation_Ins_Upd_Del", "POST", stream1.ToArray());
                Stream stream2 = new MemoryStream(result);
                ser = new DataContractJsonSerializer(typeof(BO.Result_BO));
                ret_obj = ser.ReadObject(stream2) as BO.Result_BO;
            }
            catch (Exception ex) { ret_obj._Message = ex.Message; }
            return ret_obj;
        }

        /// <summary>
        /// Posts an LT_User_Location_BO and reads back a list of the same type. An error gives the
        /// empty list, and a null reply gives null.
        /// </summary>
        public async Task<List<BO.LT_User_Location_BO>> Get_Lt_Location_Info(BO.LT_User_Location_BO bo)
        {
            List<BO.LT_User_Location_BO> ret_obj = new List<BO.LT_User_Location_BO>();
            WebClient webclient = new WebClient();
            try
            {
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;
                MemoryStream stream1 = new MemoryStream();
                DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(BO.LT_User_Location_BO));
                ser.WriteObject(stream1, bo);
                var result = await webclient.UploadDataTaskAsync(MyStatic_Class._WebService_URL + "Get_Lt_Location_Info", "POST", stream1.ToArray());
                Stream stream2 = new MemoryStream(result);
                ser = new DataContractJsonSerializer(typeof(List<BO.LT_User_Location_BO>));
                ret_obj = ser.ReadObject(stream2) as List<BO.LT_User_Location_BO>;
            }
            catch { }
            finally
            {
                if (webclient != null) { webclient.Dispose(); webclient = null; }
            }
            return ret_obj;
        }
        /// <summary>
        /// A blocking report call. When any step fails it returns a default Report_BO with no error
        /// text, unlike the setters, which record the exception's message.
        /// </summary>
        public BO.Report_BO Report_Get_Location_Info(BO.LT_Report_BO bo)
        {
            BO.Report_BO ret_obj = new BO.Report_BO();
            try
            {
                WebClient webclient = new WebClient();
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;
                MemoryStream stream1 = new MemoryStream();
                DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(BO.LT_Report_BO));
                ser.WriteObject(stream1, bo);
                // Each report method has its own endpoint and takes an LT_Report_BO body, but all
                // three read the reply as the same Report_BO type.
                var result = webclient.UploadData(MyStatic_Class._WebService_URL + "Report_Get_Location_Info", "POST", stream1.ToArray());
                Stream stream2 = new MemoryStream(result);
                ser = new DataContractJsonSerializer(typeof(BO.Report_BO));
                ret_obj = ser.ReadObject(stream2) as BO.Report_BO;
            }
            catch { }
            return ret_obj;
        }
        /// <summary>
        /// Same shape as Report_Get_Location_Info, sent to the attendance-report endpoint. Failure
        /// again yields the default Report_BO.
        /// </summary>
        public BO.Report_BO Report_Get_User_Attendance_Report(BO.LT_Report_BO bo)
        {
            BO.Report_BO ret_obj = new BO.Report_BO();
            try
            {
                WebClient webclient = new WebClient();
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;
                MemoryStream stream1 = new MemoryStream();
                DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(BO.LT_Report_BO));
                ser.WriteObject(stream1, bo);
                var result = webclient.UploadData(MyStatic_Class._WebService_URL + "Report_Get_User_Attendance_Report", "POST", stream1.ToArray());
                Stream stream2 = new MemoryStream(result);
                ser = new DataContractJsonSerializer(typeof(BO.Report_BO));
                ret_obj = ser.ReadObject(stream2) as BO.Report_BO;
            }
            catch { }
            return ret_obj;
        }
        /// <summary>
        /// Same shape again, sent to the dashboard endpoint. The caller cannot tell a failed call
        /// apart from an empty Report_BO the service really sent.
        /// </summary>
        public BO.Report_BO Report_Get_Dashboard_All_Report(BO.LT_Report_BO bo)
        {
            BO.Report_BO ret_obj = new BO.Report_BO();
            try
            {
                WebClient webclient = new WebClient();
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;
                MemoryStream stream1 = new MemoryStream();
                DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(BO.LT_Report_BO));
                ser.WriteObject(stream1, bo);
                var result = webclient.UploadData(MyStatic_Class._WebService_URL + "Report_Get_Dashboard_All_Report", "POST", stream1.ToArray());
                Stream stream2 = new MemoryStream(result);
                ser = new DataContractJsonSerializer(typeof(BO.Report_BO));
                ret_obj = ser.ReadObject(stream2) as BO.Report_BO;
            }
            catch { }
            return ret_obj;
        }

        /// <summary>
        /// Posts an LT_User_Location_BO to the location-permission endpoint.
        /// Get_Lt_Department_Permission below uses the same request and reply types and differs
        /// only in the endpoint it calls.
        /// </summary>
        public async Task<List<BO.LT_User_Location_BO>> Get_Lt_UserLocation_Permission(BO.LT_User_Location_BO bo)
        {
            List<BO.LT_User_Location_BO> ret_obj = new List<BO.LT_User_Location_BO>();
            WebClient webclient = new WebClient();
            try
            {
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;
                MemoryStream stream1 = new MemoryStream();
                DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(BO.LT_User_Location_BO));
                ser.WriteObject(stream1, bo);
                var result = await webclient.UploadDataTaskAsync(MyStatic_Class._WebService_URL + "Get_Lt_UserLocation_Permission", "POST", stream1.ToArray());
                Stream stream2 = new MemoryStream(result);
                ser = new DataContractJsonSerializer(typeof(List<BO.LT_User_Location_BO>));
                ret_obj = ser.ReadObject(stream2) as List<BO.LT_User_Location_BO>;
            }
            catch { }
            finally
            {
                // Disposal happens whether the await completed or threw, and after the catch has
                // already swallowed any error.
                if (webclient != null) { webclient.Dispose(); webclient = null; }
            }
            return ret_obj;
        }
        /// <summary>
        /// Same flow as Get_Lt_UserLocation_Permission but sent to the department-permission
        /// endpoint. On error the empty list is returned.
        /// </summary>
        public async Task<List<BO.LT_User_Location_BO>> Get_Lt_Department_Permission(BO.LT_User_Location_BO bo)
        {
            List<BO.LT_User_Location_BO> ret_obj = new List<BO.LT_User_Location_BO>();
            WebClient webclient = new WebClient();
            try
            {
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;
                MemoryStream stream1 = new MemoryStream();
                DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(BO.LT_User_Location_BO));
                ser.WriteObject(stream1, bo);
                var result = await webclient.UploadDataTaskAsync(MyStatic_Class._WebService_URL + "Get_Lt_Department_Permission", "POST", stream1.ToArray());
                Stream stream2 = new MemoryStream(result);
                ser = new DataContractJsonSerializer(typeof(List<BO.LT_User_Location_BO>));
                ret_obj = ser.ReadObject(stream2) as List<BO.LT_User_Location_BO>;
            }
            catch { }
            finally
            {
                if (webclient != null) { webclient.Dispose(); webclient = null; }
            }
            return ret_obj;
        }

        /// <summary>
        /// Takes the same LT_User_BO request and returns the same list type as
        /// Get_Lt_User_Basic_Info, but it calls a different endpoint and awaits instead of
        /// blocking.
        /// </summary>
        public async Task<List<BO.LT_User_Basic_BO>> Get_Lt_UserPermission_Info(BO.LT_User_BO bo)
        {
            List<BO.LT_User_Basic_BO> ret_obj = new List<BO.LT_User_Basic_BO>();
            WebClient webclient = new WebClient();
            try
            {
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;
                MemoryStream stream1 = new MemoryStream();
                DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(BO.LT_User_BO));
                ser.WriteObject(stream1, bo);
                // The await means the finally block's Dispose only runs once the reply or the
                // failure has arrived.
                var result = await webclient.UploadDataTaskAsync(MyStatic_Class._WebService_URL + "Get_Lt_UserPermission_Info", "POST", stream1.ToArray());
                Stream stream2 = new MemoryStream(result);
                // Bound to the response element type, not the request type serialized above.
                ser = new DataContractJsonSerializer(typeof(List<BO.LT_User_Basic_BO>));
                ret_obj = ser.ReadObject(stream2) as List<BO.LT_User_Basic_BO>;
            }
            catch { }
            finally
            {
                if (webclient != null) { webclient.Dispose(); webclient = null; }
            }
            return ret_obj;
        }

        /// <summary>
        /// Inserts, updates or deletes a location, with the same failed result carrying the error's
        /// message as the other setters.
        /// </summary>
        public BO.Result_BO Set_Lt_Location_Ins_Upd_Del(BO.LT_User_Location_BO bo)
        {
            BO.Result_BO ret_obj = new BO.Result_BO();
            try
            {
                WebClient webclient = new WebClient();
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;
                MemoryStream stream1 = new MemoryStream();
                DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(BO.LT_User_Location_BO));
                ser.WriteObject(stream1, bo);
                // The setter's endpoint differs from that of the reader Get_Lt_Location_Info. Both
                // take LT_User_Location_BO, so the same object type can be read back and sent for
                // writing.
                var result = webclient.UploadData(MyStatic_Class._WebService_URL + "Set_Lt_Location_Ins_Upd_Del", "POST", stream1.ToArray());
                Stream stream2 = new MemoryStream(result);
                ser = new DataContractJsonSerializer(typeof(BO.Result_BO));
                // A JSON null reply replaces the default instance with null, so the default
                // carrying a message comes back only when an exception occurs.
                ret_obj = ser.ReadObject(stream2) as BO.Result_BO;
            }
            catch (Exception ex) { ret_obj._Message = ex.Message; }
            return ret_obj;
        }

        /// <summary>
        /// Inserts, updates or deletes a user. Callers should check the returned Result_BO, since a
        /// failed instance with the error's message comes back when the request failed.
        /// </summary>
        public BO.Result_BO Set_Lt_User_Ins_Upd_Del(BO.LT_User_BO bo)
        {
            BO.Result_BO ret_obj = new BO.Result_BO();
            try
            {
                // A new client is created for each call, so no headers or settings carry over from
                // earlier requests.
                WebClient webclient = new WebClient();
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;
                MemoryStream stream1 = new MemoryStream();
                DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(BO.LT_User_BO));
                ser.WriteObject(stream1, bo);
                // The same LT_User_BO type is also sent by Get_Lt_User_Name_Check, so a caller can
                // check a name with the same object before calling this method.
                var result = webclient.UploadData(MyStatic_Class._WebService_URL + "Set_Lt_User_Ins_Upd_Del", "POST", stream1.ToArray());
                Stream stream2 = new MemoryStream(result);
                ser = new DataContractJsonSerializer(typeof(BO.Result_BO));
                ret_obj = ser.ReadObject(stream2) as BO.Result_BO;
            }
            catch (Exception ex) { ret_obj._Message = ex.Message; }
            return ret_obj;
        }
        /// <summary>
        /// Returns a Result_BO like the setters do, but swallows exceptions without setting
        /// _Message. On failure the caller gets a default Result_BO, so its meaning then rests only
        /// on that type's own defaults.
        /// </summary>
        public BO.Result_BO Get_Lt_User_Name_Check(BO.LT_User_BO bo)
        {
            BO.Result_BO ret_obj = new BO.Result_BO();
            try
            {
                WebClient webclient = new WebClient();
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;
                MemoryStream stream1 = new MemoryStream();
                DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(BO.LT_User_BO));
                ser.WriteObject(stream1, bo);
                // Blocks until the service answers, so a caller waiting on this check holds its
                // thread for the whole round trip.
                var result = webclient.UploadData(MyStatic_Class._WebService_URL + "Get_Lt_User_Name_Check", "POST", stream1.ToArray());
                Stream stream2 = new MemoryStream(result);
                ser = new DataContractJsonSerializer(typeof(BO.Result_BO));
                ret_obj = ser.ReadObject(stream2) as BO.Result_BO;
            }
            catch { }
            return ret_obj;
        }
        /// <summary>
        /// A blocking list reader that returns full LT_User_BO records. Get_Lt_User_Basic_Info
        /// below takes the same request type but returns LT_User_Basic_BO items.
        /// </summary>
        public List<BO.LT_User_BO> Get_Lt_User_Info(BO.LT_User_BO bo)
        {
            List<BO.LT_User_BO> ret_obj = new List<BO.LT_User_BO>();
            try
            {
                WebClient webclient = new WebClient();
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;
                MemoryStream stream1 = new MemoryStream();
                DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(BO.LT_User_BO));
                ser.WriteObject(stream1, bo);
                var result = webclient.UploadData(MyStatic_Class._WebService_URL + "Get_Lt_User_Info", "POST", stream1.ToArray());
                Stream stream2 = new MemoryStream(result);
                ser = new DataContractJsonSerializer(typeof(List<BO.LT_User_BO>));
                // A failed call leaves the empty list from the first line, and a JSON null reply
                // yields null.
                ret_obj = ser.ReadObject(stream2) as List<BO.LT_User_BO>;
            }
            catch { }
            return ret_obj;
        }
        /// <summary>
        /// The blocking counterpart in types to Get_Lt_User_Location_Info_Current's request. Any
        /// exception returns the empty list.
        /// </summary>
        public List<BO.LT_User_Basic_BO> Get_Lt_User_Basic_Info(BO.LT_User_BO bo)
        {
            List<BO.LT_User_Basic_BO> ret_obj = new List<BO.LT_User_Basic_BO>();
            try
            {
                WebClient webclient = new WebClient();
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;
                MemoryStream stream1 = new MemoryStream();
                DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(BO.LT_User_BO));
                ser.WriteObject(stream1, bo);
                var result = webclient.UploadData(MyStatic_Class._WebService_URL + "Get_Lt_User_Basic_Info", "POST", stream1.ToArray());
                Stream stream2 = new MemoryStream(result);
                ser = new DataContractJsonSerializer(typeof(List<BO.LT_User_Basic_BO>));
                ret_obj = ser.ReadObject(stream2) as List<BO.LT_User_Basic_BO>;
            }
            catch { }
            return ret_obj;
        }
        /// <summary>
        /// The three permission setters that follow all post an LT_User_Location_BO and read a
        /// Result_BO, and they differ only in endpoint. Each keeps the exception's message on
        /// failure.
        /// </summary>
        public BO.Result_BO Set_Lt_User_Department_Permission(BO.LT_User_Location_BO bo)
        {
            BO.Result_BO ret_obj = new BO.Result_BO();
            try
            {
                WebClient webclient = new WebClient();
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;
                MemoryStream stream1 = new MemoryStream();
                DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(BO.LT_User_Location_BO));
                ser.WriteObject(stream1, bo);
                // The endpoint name is the method name, so renaming this method without renaming
                // the string would leave the call unchanged.
                var result = webclient.UploadData(MyStatic_Class._WebService_URL + "Set_Lt_User_Department_Permission", "POST", stream1.ToArray());
                Stream stream2 = new MemoryStream(result);
                ser = new DataContractJsonSerializer(typeof(BO.Result_BO));
                ret_obj = ser.ReadObject(stream2) as BO.Result_BO;
            }
            catch (Exception ex) { ret_obj._Message = ex.Message; }
            return ret_obj;
        }
        /// <summary>
        /// Sends to the location-permission endpoint that Get_Lt_UserLocation_Permission reads
        /// from, using the same object type.
        /// </summary>
        public BO.Result_BO Set_Lt_UserLocation_Permission(BO.LT_User_Location_BO bo)
        {
            BO.Result_BO ret_obj = new BO.Result_BO();
            try
            {
                WebClient webclient = new WebClient();
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;
                MemoryStream stream1 = new MemoryStream();
                DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(BO.LT_User_Location_BO));
                ser.WriteObject(stream1, bo);
                // A non-success HTTP status throws here, before any Result_BO from the service is
                // read.
                var result = webclient.UploadData(MyStatic_Class._WebService_URL + "Set_Lt_UserLocation_Permission", "POST", stream1.ToArray());
                Stream stream2 = new MemoryStream(result);
                ser = new DataContractJsonSerializer(typeof(BO.Result_BO));
                ret_obj = ser.ReadObject(stream2) as BO.Result_BO;
            }
            catch (Exception ex) { ret_obj._Message = ex.Message; }
            return ret_obj;
        }
        /// <summary>
        /// The last of the three permission setters, sent to its own endpoint with the same request
        /// and reply types.
        /// </summary>
        public BO.Result_BO Set_Lt_User_UserWise_Permission(BO.LT_User_Location_BO bo)
        {
            BO.Result_BO ret_obj = new BO.Result_BO();
            try
            {
                WebClient webclient = new WebClient();
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;
                MemoryStream stream1 = new MemoryStream();
                DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(BO.LT_User_Location_BO));
                ser.WriteObject(stream1, bo);
                // The body is the whole serialized LT_User_Location_BO, so every data-member field
                // on it is sent, not only the permission values.
                var result = webclient.UploadData(MyStatic_Class._WebService_URL + "Set_Lt_User_UserWise_Permission", "POST", stream1.ToArray());
                Stream stream2 = new MemoryStream(result);
                ser = new DataContractJsonSerializer(typeof(BO.Result_BO));
                ret_obj = ser.ReadObject(stream2) as BO.Result_BO;
            }
            catch (Exception ex) { ret_obj._Message = ex.Message; }
            return ret_obj;
        }

        /// <summary>
        /// Sends an LT_User_BO and receives LT_User_Location_Info_BO items, a reply type no other
        /// method here uses. It follows the same async path, with an empty list on error.
        /// </summary>
        public async Task<List<BO.LT_User_Location_Info_BO>> Get_Lt_User_Location_Info_Current(BO.LT_User_BO bo)
        {
            List<BO.LT_User_Location_Info_BO> ret_obj = new List<BO.LT_User_Location_Info_BO>();
            WebClient webclient = new WebClient();
            try
            {
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;
                MemoryStream stream1 = new MemoryStream();
                DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(BO.LT_User_BO));
                ser.WriteObject(stream1, bo);
                // The exact endpoint string must match the service operation name, because it is
                // appended to the base URL with nothing between them.
                var result = await webclient.UploadDataTaskAsync(MyStatic_Class._WebService_URL + "Get_Lt_User_Location_Info_Current", "POST", stream1.ToArray());
                Stream stream2 = new MemoryStream(result);
                ser = new DataContractJsonSerializer(typeof(List<BO.LT_User_Location_Info_BO>));
                ret_obj = ser.ReadObject(stream2) as List<BO.LT_User_Location_Info_BO>;
            }
            catch { }
            finally
            {
                // This finally block is the last step before the return, so the client is always
                // released before the caller sees the list.
                if (webclient != null) { webclient.Dispose(); webclient = null; }
            }
            return ret_obj;
        }

        #endregion
    }
}
