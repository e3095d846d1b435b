/*
 * Client-side wrappers for a remote JSON service, one public method per remote operation, covering
 * purchases, customers, visits, tours, bills, vehicles, collections, reports and an app-link
 * lookup. The methods share no instance state. Each reads only the static base address in
 * MyStatic_Class._WebService_URL and builds its own WebClient and serializers, so calls are
 * independent and need no set-up order. The async save methods return a Result_BO whose _Message
 * receives any caught exception text. The async lookups return typed lists. The report methods and
 * the app-link lookup block the calling thread on a synchronous upload.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Threading.Tasks;
using BO;

namespace ERP
{
    public partial class LT_WebService_Access
    {
        /// <summary>
        /// Every call in this class follows one shape. It serializes the request object to JSON,
        /// POSTs it to the base service URL plus the endpoint name, and deserializes the reply into
        /// the return type. Any exception, whether from the network, an HTTP error status or
        /// malformed JSON, is caught. The caller then gets the object that was created before the
        /// try block; a save's Result_BO stays failed and carries the exception's message. So an
        /// empty list can mean either "nothing found" or "the call failed". Callers cannot tell the
        /// two apart from the return value.
        /// </summary>
        public BO.Result_BO Get_LT_Mst_Apps_Link()
        {
            // If the reply body is the JSON literal null, ReadObject yields null, so the caller
            // can receive null rather than this instance.
            BO.Result_BO ret_obj = new BO.Result_BO();
            try
            {

                // This is the only method here that builds its request object itself instead of
                // taking one from the caller.
                BO.DB_Access_BO bo = new BO.DB_Access_BO();
                // The code gives no meaning for 1 in _op. It is sent as-is, and the request
                // object's other members go out as its constructor left them.
                bo._op = 1;
                // The synchronous UploadData below holds the calling thread until the whole reply
                // arrives or the request fails. Calling this from a UI thread freezes that thread
                // for the full round trip.
                WebClient webclient = new WebClient();
                // Marks the POST body as JSON so the service parses it as such. Only the byte
                // array is sent, and this header is its only type information.
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;
                MemoryStream stream1 = new MemoryStream();
                DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(BO.DB_Access_BO));
                // WriteObject emits UTF-8 JSON and leaves the stream positioned at its end.
                // ToArray copies the whole buffer regardless of position, so no rewind is needed
                // before the upload.
                ser.WriteObject(stream1, bo);
                // The endpoint name is appended with nothing in between, so the base address must
                // already end with a path separator. For a base ending in "/svc/", the request
                // goes to ".../svc/Get_LT_Mst_Apps_Link".
                string url_to_call_web_service = MyStatic_Class._WebService_URL + "Get_LT_Mst_Apps_Link";
                // UploadData throws WebException on connection failure or on a non-success HTTP
                // status. Either way control jumps to the catch with ret_obj unchanged.
                byte[] byteArrayResult = webclient.UploadData(url_to_call_web_service, "POST", stream1.ToArray());
                // A new MemoryStream over the reply starts at position 0, so ReadObject reads the
                // reply from its first byte.
                Stream stream3 = new MemoryStream(byteArrayResult);
                // A second serializer is needed because a DataContractJsonSerializer reads and
                // writes only the root type given at construction. The reply type differs from the
                // request type.
                ser = new DataContractJsonSerializer(typeof(BO.Result_BO));
                ret_obj = ser.ReadObject(stream3) as BO.Result_BO;

            }
            catch (Exception execp)
            { }

            return ret_obj;
        }
        /// <summary>
        /// Posts an LT_Report_BO filter and blocks until the service returns a Report_BO. The
        /// exception is discarded, so on any failure the caller gets a freshly constructed
        /// Report_BO with no indication of the error.
        /// </summary>
        public BO.Report_BO Report_Get_User_Access_Report(BO.LT_Report_BO bo)
        {
            // Unlike the save methods, the catch below writes nothing into this object. A network
            // failure and a report built from default values look the same to the caller.
            BO.Report_BO ret_obj = new BO.Report_BO();

            try
            {
                WebClient webclient = new WebClient();
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;

                MemoryStream stream1 = new MemoryStream();
                DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(BO.LT_Report_BO));
                // The caller's object is serialized as it stands. Whatever filter fields it
                // carries are what the service receives; nothing is validated or defaulted here.
                ser.WriteObject(stream1, bo);
                string url_to_call_web_service = MyStatic_Class._WebService_URL + "Report_Get_User_Access_Report";
                byte[] byteArrayResult = webclient.UploadData(url_to_call_web_service, "POST", stream1.ToArray());
                Stream stream3 = new MemoryStream(byteArrayResult);
                ser = new DataContractJsonSerializer(typeof(BO.Report_BO));
                // If ReadObject throws on malformed JSON, this assignment never happens and the
                // empty Report_BO from the top is returned.
                ret_obj = ser.ReadObject(stream3) as BO.Report_BO;


            }
            catch (Exception execp)
            { }

            return ret_obj;
        }
        /// <summary>
        /// The purchase record is sent as Billing_BO. The service's Result_BO reply is returned, or
        /// a failed Result_BO with the error's message if anything fails.
        /// </summary>
        public async Task<BO.Result_BO> Set_LT_Purchase_Update(BO.Billing_BO bo)
        {
            // Created before the try so the catch always has an instance on which to set _Message,
            // even when the failure happens before any reply is read.
            BO.Result_BO ret_obj = new BO.Result_BO();
            // Declared outside the try so the finally block can reach it for disposal.
            WebClient webclient = new WebClient();
            try
            {
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;

                MemoryStream stream1 = new MemoryStream();
                DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(BO.Billing_BO));
                ser.WriteObject(stream1, bo);
                string url_to_call_web_service = MyStatic_Class._WebService_URL + "Set_LT_Purchase_Update";
                // A faulted upload task rethrows at this await, inside the try block, so network
                // and HTTP errors are caught just as in the synchronous methods.
                byte[] byteArrayResult = await webclient.UploadDataTaskAsync(url_to_call_web_service, "POST", stream1.ToArray());
                Stream stream3 = new MemoryStream(byteArrayResult);
                ser = new DataContractJsonSerializer(typeof(BO.Result_BO));
                // This assignment replaces the pre-built instance with the service's own
                // Result_BO, so success flags and messages come entirely from the service. If
                // ReadObject throws, the pre-built instance stays and receives the exception text.
                ret_obj = ser.ReadObject(stream3) as BO.Result_BO;


            }
            catch (Exception execp)
            { ret_obj._Message = execp.Message; }
            finally
            {
                // Runs after both the success path and a caught failure, so the client is disposed
                // before the task completes with ret_obj.
                if (webclient != null)
                    webclient.Dispose();
                webclient = null;
            }

            return ret_obj;
        }
        /// <summary>
        /// Sends a Billing_BO as the query and expects a JSON array of Billing_BO records back. The
        /// same type serves as both filter and result row.
        /// </summary>
        public async Task<List<BO.Billing_BO>> Get_Lt_Purchase_Info(BO.Billing_BO bo)
        {
            // The empty list returned on failure is indistinguishable from a query that matched
            // nothing, because the catch below records nothing.
            List<BO.Billing_BO> ret_obj = new List<BO.Billing_BO>();
            WebClient webclient = new WebClient();
            try
            {
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;

                MemoryStream stream1 = new MemoryStream();
                DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(BO.Billing_BO));
                ser.WriteObject(stream1, bo);
                string url_to_call_web_service = MyStatic_Class._WebService_URL + "Get_Lt_Purchase_Info";
                byte[] byteArrayResult = await webclient.UploadDataTaskAsync(url_to_call_web_service, "POST", stream1.ToArray());
                Stream stream3 = new MemoryStream(byteArrayResult);
                // The reply must be a JSON array. A single JSON object makes ReadObject throw, and
                // the method then returns the empty list from the top.
                ser = new DataContractJsonSerializer(typeof(List<BO.Billing_BO>));
                ret_obj = ser.ReadObject(stream3) as List<BO.Billing_BO>;


            }
            catch (Exception execp)
            { }
            finally
            {
                if (webclient != null)
                    webclient.Dispose();
                webclient = null;
            }

            return ret_obj;
        }
        /// <summary>
        /// Insert, update and delete share this one endpoint. The method does not inspect bo, so
        /// which action happens is decided by the service from the record's contents.
        /// </summary>
        public async Task<BO.Result_BO> Set_LT_Customer_Ins_Upd_Del(BO.LT_Customer_BO bo)
        {
            BO.Result_BO ret_obj = new BO.Result_BO();
            WebClient webclient = new WebClient();
            try
            {
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;

                MemoryStream stream1 = new MemoryStream();
                DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(BO.LT_Customer_BO));
                ser.WriteObject(stream1, bo);
                string url_to_call_web_service = MyStatic_Class._WebService_URL + "Set_LT_Customer_Ins_Upd_Del";
                // The endpoint string is sent exactly as written, so its letter case must match
                // what the service routes.
                byte[] byteArrayResult = await webclient.UploadDataTaskAsync(url_to_call_web_service, "POST", stream1.ToArray());
                Stream stream3 = new MemoryStream(byteArrayResult);
                ser = new DataContractJsonSerializer(typeof(BO.Result_BO));
                // On success the caller sees only what the service put in its Result_BO. This
                // method adds nothing to it.
                ret_obj = ser.ReadObject(stream3) as BO.Result_BO;


            }
            catch (Exception execp)
            { ret_obj._Message = execp.Message; }
            finally
            {
                if (webclient != null)
                    webclient.Dispose();
                webclient = null;
            }

            return ret_obj;
        }
        /// <summary>
        /// Uses LT_Customer_BO both as the filter sent and as the element type of the returned
        /// list, so each result row carries the full customer record.
        /// </summary>
        public async Task<List<BO.LT_Customer_BO>> Get_Lt_Customer_Info_New(BO.LT_Customer_BO bo)
        {
            List<BO.LT_Customer_BO> ret_obj = new List<BO.LT_Customer_BO>();
            WebClient webclient = new WebClient();
            try
            {
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;

                MemoryStream stream1 = new MemoryStream();
                DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(BO.LT_Customer_BO));
                ser.WriteObject(stream1, bo);

                string url_to_call_web_service = MyStatic_Class._WebService_URL + "Get_Lt_Customer_Info_New";
                byte[] byteArrayResult = await webclient.UploadDataTaskAsync(url_to_call_web_service, "POST", stream1.ToArray());
                Stream stream3 = new MemoryStream(byteArrayResult);
                ser = new DataContractJsonSerializer(typeof(List<BO.LT_Customer_BO>));
                // A JSON array of zero elements deserializes to an empty list, the same shape
                // returned when the call fails.
                ret_obj = ser.ReadObject(stream3) as List<BO.LT_Customer_BO>;

            }
            catch (Exception execp)
            { }
            finally
            {
                if (webclient != null)
                    webclient.Dispose();
                webclient = null;
            }
            return ret_obj;
        }
        /// <summary>
        /// Sends the same LT_Customer_BO filter type as the full customer lookup but reads each row
        /// as LT_Customer_View_BO.
        /// </summary>
        public async Task<List<BO.LT_Customer_View_BO>> Get_Lt_Customer_Short_Info(BO.LT_Customer_BO bo)
        {

            List<BO.LT_Customer_View_BO> ret_obj = new List<BO.LT_Customer_View_BO>();
            WebClient webclient = new WebClient();
            try
            {
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;

                MemoryStream stream1 = new MemoryStream();
                DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(BO.LT_Customer_BO));
                ser.WriteObject(stream1, bo);
                string url_to_call_web_service = MyStatic_Class._WebService_URL + "Get_Lt_Customer_Short_Info";
                byte[] byteArrayResult = await webclient.UploadDataTaskAsync(url_to_call_web_service, "POST", stream1.ToArray());
                Stream stream3 = new MemoryStream(byteArrayResult);
                // DataContractJsonSerializer ignores reply members that have no matching data
                // member in LT_Customer_View_BO. A reply carrying extra customer fields still
                // deserializes, keeping only the view's fields.
                ser = new DataContractJsonSerializer(typeof(List<BO.LT_Customer_View_BO>));
                ret_obj = ser.ReadObject(stream3) as List<BO.LT_Customer_View_BO>;


            }
            catch (Exception execp)
            { }
            finally
            {
                if (webclient != null)
                    webclient.Dispose();
                webclient = null;
            }

            return ret_obj;
        }
        /// <summary>
        /// Posts an LT_Visit_BO to the combined visit insert, update and delete endpoint. Failures
        /// return the pre-built Result_BO with the exception text in _Message.
        /// </summary>
        public async Task<BO.Result_BO> Set_LT_Customer_Visit_Ins_Upd_Del(BO.LT_Visit_BO bo)
        {

            BO.Result_BO ret_obj = new BO.Result_BO();
            WebClient webclient = new WebClient();
            try
            {
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;

                MemoryStream stream1 = new MemoryStream();
                DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(BO.LT_Visit_BO));
                // The visit object is serialized as passed, including whatever key and action
                // fields the service uses to choose among insert, update and delete.
                ser.WriteObject(stream1, bo);
                string url_to_call_web_service = MyStatic_Class._WebService_URL + "Set_LT_Customer_Visit_Ins_Upd_Del";
                byte[] byteArrayResult = await webclient.UploadDataTaskAsync(url_to_call_web_service, "POST", stream1.ToArray());
                Stream stream3 = new MemoryStream(byteArrayResult);
                ser = new DataContractJsonSerializer(typeof(BO.Result_BO));
                ret_obj = ser.ReadObject(stream3) as BO.Result_BO;


            }
            catch (Exception execp)
            { ret_obj._Message = execp.Message; }
            finally
            {
                if (webclient != null)
                    webclient.Dispose();
                webclient = null;
            }

            return ret_obj;
        }
        /// <summary>
        /// Visit lookup using LT_Visit_BO as both filter and row type. A caught failure yields an
        /// empty list, not an error.
        /// </summary>
        public async Task<List<BO.LT_Visit_BO>> Get_Lt_Customer_Visit_Info(BO.LT_Visit_BO bo)
        {

            List<BO.LT_Visit_BO> ret_obj = new List<BO.LT_Visit_BO>();
            WebClient webclient = new WebClient();
            try
            {
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;

                MemoryStream stream1 = new MemoryStream();
                DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(BO.LT_Visit_BO));
                ser.WriteObject(stream1, bo);
                string url_to_call_web_service = MyStatic_Class._WebService_URL + "Get_Lt_Customer_Visit_Info";
                byte[] byteArrayResult = await webclient.UploadDataTaskAsync(url_to_call_web_service, "POST", stream1.ToArray());
                Stream stream3 = new MemoryStream(byteArrayResult);
                ser = new DataContractJsonSerializer(typeof(List<BO.LT_Visit_BO>));
                // If the service answers with JSON null, ReadObject returns null and the caller
                // receives null instead of a list. Callers iterating the result should allow for
                // that.
                ret_obj = ser.ReadObject(stream3) as List<BO.LT_Visit_BO>;


            }
            catch (Exception execp)
            { }
            finally
            {
                if (webclient != null)
                    webclient.Dispose();
                webclient = null;
            }

            return ret_obj;
        }
        /// <summary>
        /// Synchronous visit report. The caller's thread is held for the whole request, and any
        /// failure returns an empty Report_BO with no error detail.
        /// </summary>
        public BO.Report_BO Get_Lt_Customer_Visit_Report(BO.LT_Report_BO bo)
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
                string url_to_call_web_service = MyStatic_Class._WebService_URL + "Get_Lt_Customer_Visit_Report";
                // A timeout surfaces as a WebException here and lands in the silent catch below.
                byte[] byteArrayResult = webclient.UploadData(url_to_call_web_service, "POST", stream1.ToArray());
                Stream stream3 = new MemoryStream(byteArrayResult);
                ser = new DataContractJsonSerializer(typeof(BO.Report_BO));
                ret_obj = ser.ReadObject(stream3) as BO.Report_BO;


            }
            catch (Exception execp)
            { }

            return ret_obj;
        }
        /// <summary>
        /// Synchronous customer report. It takes the same LT_Report_BO request type as the other
        /// report methods and differs only in the endpoint name.
        /// </summary>
        public BO.Report_BO Get_Lt_Customer_Report(BO.LT_Report_BO bo)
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
                string url_to_call_web_service = MyStatic_Class._WebService_URL + "Get_Lt_Customer_Report";
                // Blocks until the reply body is fully downloaded, so large reports hold the
                // thread for the whole transfer.
                byte[] byteArrayResult = webclient.UploadData(url_to_call_web_service, "POST", stream1.ToArray());
                Stream stream3 = new MemoryStream(byteArrayResult);
                ser = new DataContractJsonSerializer(typeof(BO.Report_BO));
                ret_obj = ser.ReadObject(stream3) as BO.Report_BO;


            }
            catch (Exception execp)
            { }

            return ret_obj;
        }
        /// <summary>
        /// Tour records go through a combined insert, update and delete endpoint. A failed
        /// Result_BO with the error's message is returned on any failure.
        /// </summary>
        public async Task<BO.Result_BO> Set_LT_Tour_Ins_Upd_Del(BO.LT_Tour_BO bo)
        {
            // Pre-built so the catch can store the exception message on it when the upload or
            // parsing fails.
            BO.Result_BO ret_obj = new BO.Result_BO();
            WebClient webclient = new WebClient();
            try
            {
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;

                MemoryStream stream1 = new MemoryStream();
                DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(BO.LT_Tour_BO));
                ser.WriteObject(stream1, bo);
                string url_to_call_web_service = MyStatic_Class._WebService_URL + "Set_LT_Tour_Ins_Upd_Del";
                byte[] byteArrayResult = await webclient.UploadDataTaskAsync(url_to_call_web_service, "POST", stream1.ToArray());
                Stream stream3 = new MemoryStream(byteArrayResult);
                ser = new DataContractJsonSerializer(typeof(BO.Result_BO));
                // A service reply replaces the pre-built object, so on success _Message holds only
                // what the service sent.
                ret_obj = ser.ReadObject(stream3) as BO.Result_BO;


            }
            catch (Exception execp)
            { ret_obj._Message = execp.Message; }
            finally
            {
                // Disposes the client after both success and a caught failure, before the result
                // is handed back.
                if (webclient != null)
                    webclient.Dispose();
                webclient = null;
            }

            return ret_obj;
        }
        /// <summary>
        /// Tour lookup using LT_Tour_BO both as the query and as the element type of the returned
        /// list.
        /// </summary>
        public async Task<List<BO.LT_Tour_BO>> Get_Lt_Tour_Info(BO.LT_Tour_BO bo)
        {

            List<BO.LT_Tour_BO> ret_obj = new List<BO.LT_Tour_BO>();
            WebClient webclient = new WebClient();
            try
            {
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;

                MemoryStream stream1 = new MemoryStream();
                DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(BO.LT_Tour_BO));
                ser.WriteObject(stream1, bo);
                string url_to_call_web_service = MyStatic_Class._WebService_URL + "Get_Lt_Tour_Info";
                byte[] byteArrayResult = await webclient.UploadDataTaskAsync(url_to_call_web_service, "POST", stream1.ToArray());
                Stream stream3 = new MemoryStream(byteArrayResult);
                ser = new DataContractJsonSerializer(typeof(List<BO.LT_Tour_BO>));
                // A reply that parses but is not a JSON array throws inside ReadObject, so the
                // method returns the empty list created at the top.
                ret_obj = ser.ReadObject(stream3) as List<BO.LT_Tour_BO>;


            }
            catch (Exception execp)
            { }
            finally
            {
                if (webclient != null)
                    webclient.Dispose();
                webclient = null;
            }

            return ret_obj;
        }
        /// <summary>
        /// Synchronous tour report using the shared LT_Report_BO request type. Failures are
        /// swallowed and return an empty Report_BO.
        /// </summary>
        public BO.Report_BO Get_Lt_Tour_Report(BO.LT_Report_BO bo)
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
                string url_to_call_web_service = MyStatic_Class._WebService_URL + "Get_Lt_Tour_Report";
                // The blocking upload here means the tour report cannot overlap other work on the
                // calling thread.
                byte[] byteArrayResult = webclient.UploadData(url_to_call_web_service, "POST", stream1.ToArray());
                Stream stream3 = new MemoryStream(byteArrayResult);
                ser = new DataContractJsonSerializer(typeof(BO.Report_BO));
                ret_obj = ser.ReadObject(stream3) as BO.Report_BO;


            }
            catch (Exception execp)
            { }

            return ret_obj;
        }
        /// <summary>
        /// Bill records go through a combined insert, update and delete endpoint. A failed
        /// Result_BO with the error's message is returned on failure.
        /// </summary>
        public async Task<BO.Result_BO> Set_LT_Bill_Ins_Upd_Del(BO.LT_Bill_BO bo)
        {
            // Created before the try so the catch always has an instance to carry the error
            // message.
            BO.Result_BO ret_obj = new BO.Result_BO();
            WebClient webclient = new WebClient();
            try
            {
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;

                MemoryStream stream1 = new MemoryStream();
                DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(BO.LT_Bill_BO));
                ser.WriteObject(stream1, bo);
                string url_to_call_web_service = MyStatic_Class._WebService_URL + "Set_LT_Bill_Ins_Upd_Del";
                byte[] byteArrayResult = await webclient.UploadDataTaskAsync(url_to_call_web_service, "POST", stream1.ToArray());
                Stream stream3 = new MemoryStream(byteArrayResult);
                ser = new DataContractJsonSerializer(typeof(BO.Result_BO));
                // On a successful reply, the service's own result object is what the caller
                // receives.
                ret_obj = ser.ReadObject(stream3) as BO.Result_BO;


            }
            catch (Exception execp)
            { ret_obj._Message = execp.Message; }
            finally
            {
                if (webclient != null)
                    webclient.Dispose();
                webclient = null;
            }

            return ret_obj;
        }
        /// <summary>
        /// Bill lookup with LT_Bill_BO as both filter and row type. An empty result may mean no
        /// matching bills or a caught failure.
        /// </summary>
        public async Task<List<BO.LT_Bill_BO>> Get_Lt_Bill_Info(BO.LT_Bill_BO bo)
        {

            List<BO.LT_Bill_BO> ret_obj = new List<BO.LT_Bill_BO>();
            WebClient webclient = new WebClient();
            try
            {
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;

                MemoryStream stream1 = new MemoryStream();
                DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(BO.LT_Bill_BO));
                ser.WriteObject(stream1, bo);
                string url_to_call_web_service = MyStatic_Class._WebService_URL + "Get_Lt_Bill_Info";
                byte[] byteArrayResult = await webclient.UploadDataTaskAsync(url_to_call_web_service, "POST", stream1.ToArray());
                Stream stream3 = new MemoryStream(byteArrayResult);
                ser = new DataContractJsonSerializer(typeof(List<BO.LT_Bill_BO>));
                // DataContractJsonSerializer ignores JSON members unknown to LT_Bill_BO, so extra
                // fields in the reply do not cause a failure.
                ret_obj = ser.ReadObject(stream3) as List<BO.LT_Bill_BO>;


            }
            catch (Exception execp)
            { }
            finally
            {
                if (webclient != null)
                    webclient.Dispose();
                webclient = null;
            }

            return ret_obj;
        }
        /// <summary>
        /// Synchronous bill report. It follows the same blocking, exception-swallowing path as the
        /// other report methods.
        /// </summary>
        public BO.Report_BO Get_Lt_Bill_Report(BO.LT_Report_BO bo)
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
                string url_to_call_web_service = MyStatic_Class._WebService_URL + "Get_Lt_Bill_Report";
                // Any transport or HTTP error from this blocking call ends up in the silent catch,
                // leaving the empty Report_BO as the result.
                byte[] byteArrayResult = webclient.UploadData(url_to_call_web_service, "POST", stream1.ToArray());
                Stream stream3 = new MemoryStream(byteArrayResult);
                ser = new DataContractJsonSerializer(typeof(BO.Report_BO));
                ret_obj = ser.ReadObject(stream3) as BO.Report_BO;


            }
            catch (Exception execp)
            { }

            return ret_obj;
        }
        /// <summary>
        /// Posts an LT_Vehicle_BO and returns the service's Result_BO. The endpoint is named
        /// Set_LT_Vehicle_Meter_Reading rather than after this method, so the service handler is
        /// found under that name.
        /// </summary>
        public async Task<BO.Result_BO> Set_LT_Vehicle_Ins_Upd_Del(BO.LT_Vehicle_BO bo)
        {
            BO.Result_BO ret_obj = new BO.Result_BO();
            WebClient webclient = new WebClient();
            try
            {
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;

                MemoryStream stream1 = new MemoryStream();
                DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(BO.LT_Vehicle_BO));
                ser.WriteObject(stream1, bo);
                // The request goes to the meter-reading endpoint, so the fields that endpoint
                // reads from LT_Vehicle_BO determine what is saved.
                string url_to_call_web_service = MyStatic_Class._WebService_URL + "Set_LT_Vehicle_Meter_Reading";
                byte[] byteArrayResult = await webclient.UploadDataTaskAsync(url_to_call_web_service, "POST", stream1.ToArray());
                Stream stream3 = new MemoryStream(byteArrayResult);
                ser = new DataContractJsonSerializer(typeof(BO.Result_BO));
                ret_obj = ser.ReadObject(stream3) as BO.Result_BO;


            }
            catch (Exception execp)
            { ret_obj._Message = execp.Message; }
            finally
            {
                if (webclient != null)
                    webclient.Dispose();
                webclient = null;
            }

            return ret_obj;
        }
        /// <summary>
        /// Vehicle lookup that sends an LT_Vehicle_BO filter and reads a list of LT_Vehicle_BO
        /// rows. Its endpoint is Get_LT_Vehicle_Meter_Reading, not a name matching this method.
        /// </summary>
        public async Task<List<BO.LT_Vehicle_BO>> Get_Lt_Vehicle_Info(BO.LT_Vehicle_BO bo)
        {

            List<BO.LT_Vehicle_BO> ret_obj = new List<BO.LT_Vehicle_BO>();
            WebClient webclient = new WebClient();
            try
            {
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;

                MemoryStream stream1 = new MemoryStream();
                DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(BO.LT_Vehicle_BO));
                ser.WriteObject(stream1, bo);
                // The uppercase "LT" here differs from the method name's "Lt". The string is sent
                // exactly as written, so it must match the service's routing.
                string url_to_call_web_service = MyStatic_Class._WebService_URL + "Get_LT_Vehicle_Meter_Reading";
                byte[] byteArrayResult = await webclient.UploadDataTaskAsync(url_to_call_web_service, "POST", stream1.ToArray());
                Stream stream3 = new MemoryStream(byteArrayResult);
                ser = new DataContractJsonSerializer(typeof(List<BO.LT_Vehicle_BO>));
                ret_obj = ser.ReadObject(stream3) as List<BO.LT_Vehicle_BO>;


            }
            catch (Exception execp)
            { }
            finally
            {
                if (webclient != null)
                    webclient.Dispose();
                webclient = null;
            }

            return ret_obj;
        }
        /// <summary>
        /// Synchronous vehicle report using the shared LT_Report_BO request. On any failure it
        /// returns an empty Report_BO without error detail.
        /// </summary>
        public BO.Report_BO Get_Lt_Vehicle_Report(BO.LT_Report_BO bo)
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
                string url_to_call_web_service = MyStatic_Class._WebService_URL + "Get_Lt_Vehicle_Report";
                // Blocks until the vehicle report reply arrives or the request fails.
                byte[] byteArrayResult = webclient.UploadData(url_to_call_web_service, "POST", stream1.ToArray());
                Stream stream3 = new MemoryStream(byteArrayResult);
                ser = new DataContractJsonSerializer(typeof(BO.Report_BO));
                ret_obj = ser.ReadObject(stream3) as BO.Report_BO;


            }
            catch (Exception execp)
            { }

            return ret_obj;
        }
        /// <summary>
        /// Collection records go through a combined insert, update and delete endpoint. A failed
        /// Result_BO with the error's message is returned on any failure.
        /// </summary>
        public async Task<BO.Result_BO> Set_LT_Collection_Ins_Upd_Del(BO.LT_Collection_BO bo)
        {
            // Pre-built so the catch can write the exception message into it when the collection
            // save fails.
            BO.Result_BO ret_obj = new BO.Result_BO();
            WebClient webclient = new WebClient();
            try
            {
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;

                MemoryStream stream1 = new MemoryStream();
                DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(BO.LT_Collection_BO));
                ser.WriteObject(stream1, bo);
                string url_to_call_web_service = MyStatic_Class._WebService_URL + "Set_LT_Collection_Ins_Upd_Del";
                // Awaiting here keeps the calling thread free while the upload runs. Errors
                // surface at this point and the catch below puts their message in the result.
                byte[] byteArrayResult = await webclient.UploadDataTaskAsync(url_to_call_web_service, "POST", stream1.ToArray());
                Stream stream3 = new MemoryStream(byteArrayResult);
                ser = new DataContractJsonSerializer(typeof(BO.Result_BO));
                // When parsing succeeds, the service's Result_BO replaces the pre-built one
                // entirely.
                ret_obj = ser.ReadObject(stream3) as BO.Result_BO;


            }
            catch (Exception execp)
            { ret_obj._Message = execp.Message; }
            finally
            {
                // Releases the client after both success and failure, so a failed collection save
                // still disposes it before returning.
                if (webclient != null)
                    webclient.Dispose();
                webclient = null;
            }

            return ret_obj;
        }

    }
}
