/*
 * Manages suppliers, supplier opening balances and supplier payments, plus four supplier reports.
 * Every method serializes its argument to JSON with DataContractJsonSerializer, POSTs it to
 * MyStatic_Class._WebService_URL plus the endpoint name, and parses the reply into a Result_BO, a
 * list or a Report_BO. The supplier and opening-balance calls and Get_Supplier_Payment are
 * awaited, while Set_Supplier_Payment and the reports block the calling thread on UploadData.
 * Errors inside the request are caught: setters return their default Result_BO with the exception
 * message, list getters return the empty list they started with, and reports return a new, empty
 * Report_BO.
 */
using System;
using System.IO;
using System.Net;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Threading.Tasks;
using Android.Content;
using Android.OS;
using BO;

namespace ERP
{
    public partial class LT_WebService_Access
    {
        /// <summary>
        /// Posts the supplier as JSON to the "Set_Supplier" endpoint and returns the service's
        /// Result_BO. Any failure (network, HTTP status, bad JSON) is caught, so callers get a
        /// failed Result_BO with the error's message rather than an exception.
        /// </summary>
        public async Task<Result_BO> Set_Supplier(OR_Supplier_BO bo)
        {
            // Pre-built default so a failed call still returns a non-null object, failed, with the
            // error's message.
            Result_BO ret_obj = new Result_BO();
            using (WebClient webclient = new WebClient())
            {
                try
                {
                    webclient.Headers["Content-type"] = "application/json";
                    webclient.Encoding = Encoding.UTF8;
                    MemoryStream stream_obj = new MemoryStream();
                    DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(OR_Supplier_BO));
                    serializer.WriteObject(stream_obj, bo);
                    // The whole response is buffered into memory before parsing; a non-success
                    // status throws here and its message lands in the result.
                    Stream js = new MemoryStream(await webclient.UploadDataTaskAsync(MyStatic_Class._WebService_URL + "Set_Supplier", "POST", stream_obj.ToArray()));
                    serializer = new DataContractJsonSerializer(typeof(Result_BO));
                    // As in the other setters, a JSON null reply turns this into null, which is
                    // returned instead of the default object.
                    ret_obj = serializer.ReadObject(js) as Result_BO;
                }
                catch (Exception ex) { ret_obj._Message = ex.Message; }
                finally { }
            }
            return ret_obj;
        }
        /// <summary>
        /// Lists suppliers for the posted OR_Supplier_BO; the object is sent as is, with no _cc
        /// copied in from _me.
        /// </summary>
        public async Task<System.Collections.Generic.List<OR_Supplier_BO>> Get_Supplier(OR_Supplier_BO bo)
        {
            // Kept and returned when anything in the try throws, so a network error looks to the
            // caller like a supplier list with no entries.
            System.Collections.Generic.List<OR_Supplier_BO> ret_obj = new System.Collections.Generic.List<OR_Supplier_BO>();
            using (WebClient webclient = new WebClient())
            {
                try
                {
                    webclient.Headers["Content-type"] = "application/json";
                    webclient.Encoding = Encoding.UTF8;
                    MemoryStream stream_obj = new MemoryStream();
                    DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(OR_Supplier_BO));
                    serializer.WriteObject(stream_obj, bo);
                    Stream js = new MemoryStream(await webclient.UploadDataTaskAsync(MyStatic_Class._WebService_URL + "Get_Supplier", "POST", stream_obj.ToArray()));
                    serializer = new DataContractJsonSerializer(typeof(System.Collections.Generic.List<OR_Supplier_BO>));
                    // A JSON null reply makes this null, so callers must handle both null and an
                    // empty list.
                    ret_obj = serializer.ReadObject(js) as System.Collections.Generic.List<OR_Supplier_BO>;
                }
                catch { }
                finally { }
            }
            return ret_obj;
        }

        /// <summary>
        /// Saves a supplier opening balance with the same steps as Set_Supplier; only the endpoint
        /// name differs, and errors end up in the default Result_BO's _Message.
        /// </summary>
        public async Task<Result_BO> Set_Supplier_Opening(OR_Supplier_BO bo)
        {
            Result_BO ret_obj = new Result_BO();
            using (WebClient webclient = new WebClient())
            {
                try
                {
                    webclient.Headers["Content-type"] = "application/json";
                    webclient.Encoding = Encoding.UTF8;
                    MemoryStream stream_obj = new MemoryStream();
                    DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(OR_Supplier_BO));
                    serializer.WriteObject(stream_obj, bo);
                    // The awaited upload does not block the calling thread while the request runs;
                    // execution resumes here once the full response is buffered in memory.
                    Stream js = new MemoryStream(await webclient.UploadDataTaskAsync(MyStatic_Class._WebService_URL + "Set_Supplier_Opening", "POST", stream_obj.ToArray()));
                    serializer = new DataContractJsonSerializer(typeof(Result_BO));
                    ret_obj = serializer.ReadObject(js) as Result_BO;
                }
                catch (Exception ex) { ret_obj._Message = ex.Message; }
                finally { }
            }
            return ret_obj;
        }

        /// <summary>
        /// Reads opening balances for the posted supplier. Failures return the starting empty list,
        /// unlike the leave and dashboard list calls, which return null.
        /// </summary>
        public async Task<System.Collections.Generic.List<OR_Supplier_BO>> Get_Supplier_Opening(OR_Supplier_BO bo)
        {
            System.Collections.Generic.List<OR_Supplier_BO> ret_obj = new System.Collections.Generic.List<OR_Supplier_BO>();
            using (WebClient webclient = new WebClient())
            {
                try
                {
                    webclient.Headers["Content-type"] = "application/json";
                    webclient.Encoding = Encoding.UTF8;
                    MemoryStream stream_obj = new MemoryStream();
                    DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(OR_Supplier_BO));
                    serializer.WriteObject(stream_obj, bo);
                    Stream js = new MemoryStream(await webclient.UploadDataTaskAsync(MyStatic_Class._WebService_URL + "Get_Supplier_Opening", "POST", stream_obj.ToArray()));
                    serializer = new DataContractJsonSerializer(typeof(System.Collections.Generic.List<OR_Supplier_BO>));
                    ret_obj = serializer.ReadObject(js) as System.Collections.Generic.List<OR_Supplier_BO>;
                }
                catch { }
                finally { }
            }
            return ret_obj;
        }

        /// <summary>
        /// Records a supplier payment synchronously: UploadData blocks the calling thread until the
        /// reply arrives, so a slow service holds up the caller for that whole time.
        /// </summary>
        public Result_BO Set_Supplier_Payment(Payment_BO bo)
        {
            Result_BO ret_obj = new Result_BO();
            try
            {
                // Here the try wraps the using, so an exception from creating or disposing the
                // client is also caught, unlike the async methods above.
                using (WebClient webclient = new WebClient())
                {
                    webclient.Headers["Content-type"] = "application/json";
                    webclient.Encoding = Encoding.UTF8;
                    MemoryStream stream_obj = new MemoryStream();
                    DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(Payment_BO));
                    serializer.WriteObject(stream_obj, bo);
                    // The Payment_BO JSON is posted as bytes; a non-success status throws, and the
                    // catch below copies that message into the default result.
                    Stream js = new MemoryStream(webclient.UploadData(MyStatic_Class._WebService_URL + "Set_Supplier_Payment", "POST",stream_obj.ToArray()));
                    serializer = new DataContractJsonSerializer(typeof(Result_BO));
                    // A JSON null body leaves ret_obj null, and that null is returned.
                    ret_obj = serializer.ReadObject(js) as Result_BO;
                }
            }
            catch (Exception e) { ret_obj._Message = e.Message; }
            return ret_obj;
        }
        /// <summary>
        /// Lists payments for the posted Payment_BO; the same type is used both for the object sent
        /// and for each row returned.
        /// </summary>
        public async Task<System.Collections.Generic.List<Payment_BO>> Get_Supplier_Payment(Payment_BO bo)
        {
            // Returned unchanged if anything in the try throws.
            System.Collections.Generic.List<Payment_BO> ret_obj = new System.Collections.Generic.List<Payment_BO>();
            using (WebClient webclient = new WebClient())
            {
                try
                {
                    webclient.Headers["Content-type"] = "application/json";
                    webclient.Encoding = Encoding.UTF8;
                    MemoryStream stream_obj = new MemoryStream();
                    DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(Payment_BO));
                    serializer.WriteObject(stream_obj, bo);
                    Stream js = new MemoryStream(await webclient.UploadDataTaskAsync(MyStatic_Class._WebService_URL + "Get_Supplier_Payment", "POST", stream_obj.ToArray()));
                    serializer = new DataContractJsonSerializer(typeof(System.Collections.Generic.List<Payment_BO>));
                    ret_obj = serializer.ReadObject(js) as System.Collections.Generic.List<Payment_BO>;
                }
                catch { }
                finally { }
            }
            return ret_obj;
        }
        /// <summary>
        /// None of the report calls in this file copies _cc from _me, unlike the stock reports;
        /// each posts its argument exactly as the caller built it.
        /// </summary>
        public Report_BO Report_Get_Supplier_Payment(Payment_BO bo)
        {
            Report_BO ret_obj = new Report_BO();
            try
            {
                using (WebClient webclient = new WebClient())
                {
                    webclient.Headers["Content-type"] = "application/json";
                    webclient.Encoding = Encoding.UTF8;
                    MemoryStream stream_obj = new MemoryStream();
                    DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(Payment_BO));
                    serializer.WriteObject(stream_obj, bo);
                    // Blocks on the upload; any exception, including one for a non-success status,
                    // is swallowed and the empty Report_BO built above is returned.
                    Stream js = new MemoryStream(webclient.UploadData(MyStatic_Class._WebService_URL + "Report_Get_Supplier_Payment", "POST", stream_obj.ToArray()));
                    serializer = new DataContractJsonSerializer(typeof(Report_BO));
                    ret_obj = serializer.ReadObject(js) as Report_BO;
                }
            }
            catch { }
            return ret_obj;
        }
        /// <summary>
        /// Same steps as Report_Get_Supplier_Payment, posted to the Report_Get_Ledger_Supplier
        /// endpoint.
        /// </summary>
        public Report_BO Report_Get_Ledger_Supplier(Payment_BO bo)
        {
            Report_BO ret_obj = new Report_BO();
            try
            {
                using (WebClient webclient = new WebClient())
                {
                    webclient.Headers["Content-type"] = "application/json";
                    webclient.Encoding = Encoding.UTF8;
                    MemoryStream stream_obj = new MemoryStream();
                    DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(Payment_BO));
                    serializer.WriteObject(stream_obj, bo);
                    Stream js = new MemoryStream(webclient.UploadData(MyStatic_Class._WebService_URL + "Report_Get_Ledger_Supplier", "POST", stream_obj.ToArray()));
                    serializer = new DataContractJsonSerializer(typeof(Report_BO));
                    ret_obj = serializer.ReadObject(js) as Report_BO;
                }
            }
            catch { }
            return ret_obj;
        }
        /// <summary>
        /// Takes an LT_Report_BO rather than a Payment_BO, so its request body carries the
        /// LT_Report_BO contract's fields.
        /// </summary>
        public Report_BO Report_Get_Supplier_Information(LT_Report_BO bo)
        {
            Report_BO ret_obj = new Report_BO();
            try
            {
                using (WebClient webclient = new WebClient())
                {
                    webclient.Headers["Content-type"] = "application/json";
                    webclient.Encoding = Encoding.UTF8;
                    MemoryStream stream_obj = new MemoryStream();
                    DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(LT_Report_BO));
                    serializer.WriteObject(stream_obj, bo);
                    Stream js = new MemoryStream(webclient.UploadData(MyStatic_Class._WebService_URL + "Report_Get_Supplier_Information", "POST", stream_obj.ToArray()));
                    serializer = new DataContractJsonSerializer(typeof(Report_BO));
                    ret_obj = serializer.ReadObject(js) as Report_BO;
                }
            }
            catch { }
            return ret_obj;
        }
        /// <summary>
        /// Same Payment_BO request as Report_Get_Ledger_Supplier, but a separately named endpoint,
        /// so the two are distinct calls to the service.
        /// </summary>
        public Report_BO Report_Get_Supplier_Ledger(Payment_BO bo)
        {
            Report_BO ret_obj = new Report_BO();
            try
            {
                using (WebClient webclient = new WebClient())
                {
                    webclient.Headers["Content-type"] = "application/json";
                    webclient.Encoding = Encoding.UTF8;
                    MemoryStream stream_obj = new MemoryStream();
                    DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(Payment_BO));
                    serializer.WriteObject(stream_obj, bo);
                    Stream js = new MemoryStream(webclient.UploadData(MyStatic_Class._WebService_URL + "Report_Get_Supplier_Ledger", "POST", stream_obj.ToArray()));
                    serializer = new DataContractJsonSerializer(typeof(Report_BO));
                    ret_obj = serializer.ReadObject(js) as Report_BO;
                }
            }
            catch { }
            // This is the parsed report, null for a JSON null reply, or the empty default after an
            // exception.
            return ret_obj;
        }

    }
}
