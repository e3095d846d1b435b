/*
 * Handles opening stock, stock reports and supplier purchases, all in one pattern: serialize the
 * argument with DataContractJsonSerializer, POST it to MyStatic_Class._WebService_URL plus the
 * endpoint name, and parse the reply. Set_Stock_Opening, Get_Stock_Opening and
 * Get_Supplier_Purchase are awaited, while the three report calls and Set_Supplier_Purchase block
 * on UploadData. Those four blocking calls first copy _cc from _me into the caller's object, so
 * _me has to be set before they run. Errors inside the try are swallowed: list calls return their
 * starting empty list, report calls an empty Report_BO, and the two setters their default
 * Result_BO carrying the exception message.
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
        /// Posts a product as JSON to the "Set_Stock_Opening" endpoint. On an error a failed
        /// Result_BO carrying the error's message is returned.
        /// </summary>
        public async Task<Result_BO> Set_Stock_Opening(OR_Product_BO bo)
        {
            // Only assigned again after a successful parse, so the catch always writes the message
            // into this default object.
            Result_BO ret_obj = new Result_BO();
            using (WebClient webclient = new WebClient())
            {
                try
                {
                    webclient.Headers["Content-type"] = "application/json";
                    webclient.Encoding = Encoding.UTF8;
                    MemoryStream stream_obj = new MemoryStream();
                    DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(OR_Product_BO));
                    serializer.WriteObject(stream_obj, bo);
                    Stream js = new MemoryStream(await webclient.UploadDataTaskAsync(MyStatic_Class._WebService_URL + "Set_Stock_Opening", "POST", stream_obj.ToArray()));
                    serializer = new DataContractJsonSerializer(typeof(Result_BO));
                    // A JSON null reply makes this null, so callers cannot count on a non-null
                    // result even though errors keep the default object.
                    ret_obj = serializer.ReadObject(js) as Result_BO;
                }
                catch (Exception ex) { ret_obj._Message = ex.Message; }
                finally { }
            }
            return ret_obj;
        }

        /// <summary>
        /// Lists opening-stock rows for the posted OR_Product_BO. Any failure returns an empty
        /// list, so a failed call looks the same as a call that found no rows.
        /// </summary>
        public async Task<System.Collections.Generic.List<OR_Product_BO>> Get_Stock_Opening(OR_Product_BO bo)
        {
            System.Collections.Generic.List<OR_Product_BO> ret_obj = new System.Collections.Generic.List<OR_Product_BO>();
            using (WebClient webclient = new WebClient())
            {
                try
                {
                    webclient.Headers["Content-type"] = "application/json";
                    webclient.Encoding = Encoding.UTF8;
                    MemoryStream stream_obj = new MemoryStream();
                    DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(OR_Product_BO));
                    serializer.WriteObject(stream_obj, bo);
                    Stream js = new MemoryStream(await webclient.UploadDataTaskAsync(MyStatic_Class._WebService_URL + "Get_Stock_Opening", "POST", stream_obj.ToArray()));
                    serializer = new DataContractJsonSerializer(typeof(System.Collections.Generic.List<OR_Product_BO>));
                    // A JSON null reply makes ret_obj null, and that null is returned as is.
                    ret_obj = serializer.ReadObject(js) as System.Collections.Generic.List<OR_Product_BO>;
                }
                catch { }
                finally { }
            }
            return ret_obj;
        }
        /// <summary>
        /// Fetches the opening-stock report synchronously, after stamping the caller's _cc; the
        /// result is the parsed report or, after any error, an empty Report_BO.
        /// </summary>
        public Report_BO Report_Get_Opening_Stock(Purchase_BO bo)
        {
            Report_BO ret_obj = new Report_BO();
            try
            {
                // This overwrites the caller's _cc, so bo is changed after the call. If bo or _me
                // is null, the exception is caught and the empty Report_BO is returned without any
                // request being sent.
                bo._cc = _me._cc;
                using (WebClient webclient = new WebClient())
                {
                    webclient.Headers["Content-type"] = "application/json";
                    webclient.Encoding = Encoding.UTF8;
                    MemoryStream stream_obj = new MemoryStream();
                    DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(Purchase_BO));
                    serializer.WriteObject(stream_obj, bo);
                    // UploadData blocks until the full response arrives; a non-success HTTP status
                    // raises an exception, which the empty catch turns into the default result.
                    Stream js = new MemoryStream(webclient.UploadData(MyStatic_Class._WebService_URL + "Report_Get_Opening_Stock", "POST", stream_obj.ToArray()));
                    serializer = new DataContractJsonSerializer(typeof(Report_BO));
                    ret_obj = serializer.ReadObject(js) as Report_BO;
                }
            }
            catch { }
            return ret_obj;
        }
        /// <summary>
        /// Same flow as Report_Get_Opening_Stock, including the _cc copy from _me; only the
        /// endpoint name differs.
        /// </summary>
        public Report_BO Report_Get_Stock(Purchase_BO bo)
        {
            Report_BO ret_obj = new Report_BO();
            try
            {
                // As above, a null bo or _me ends the call here with the empty Report_BO and no
                // request.
                bo._cc = _me._cc;
                using (WebClient webclient = new WebClient())
                {
                    webclient.Headers["Content-type"] = "application/json";
                    webclient.Encoding = Encoding.UTF8;
                    MemoryStream stream_obj = new MemoryStream();
                    DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(Purchase_BO));
                    serializer.WriteObject(stream_obj, bo);
                    Stream js = new MemoryStream(webclient.UploadData(MyStatic_Class._WebService_URL + "Report_Get_Stock", "POST", stream_obj.ToArray()));
                    serializer = new DataContractJsonSerializer(typeof(Report_BO));
                    ret_obj = serializer.ReadObject(js) as Report_BO;
                }
            }
            catch { }
            return ret_obj;
        }
        /// <summary>
        /// Supplier purchase report; identical steps to the two stock reports, posted to
        /// Report_Get_Supplier_Purchase.
        /// </summary>
        public Report_BO Report_Get_Supplier_Purchase(Purchase_BO bo)
        {
            Report_BO ret_obj = new Report_BO();
            try
            {
                bo._cc = _me._cc;
                using (WebClient webclient = new WebClient())
                {
                    webclient.Headers["Content-type"] = "application/json";
                    webclient.Encoding = Encoding.UTF8;
                    MemoryStream stream_obj = new MemoryStream();
                    DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(Purchase_BO));
                    serializer.WriteObject(stream_obj, bo);
                    Stream js = new MemoryStream(webclient.UploadData(MyStatic_Class._WebService_URL + "Report_Get_Supplier_Purchase", "POST", stream_obj.ToArray()));
                    serializer = new DataContractJsonSerializer(typeof(Report_BO));
                    ret_obj = serializer.ReadObject(js) as Report_BO;
                }
            }
            catch { }
            return ret_obj;
        }
        /// <summary>
        /// Saves a supplier purchase synchronously and stamps _cc from _me first. Unlike the
        /// awaited setter above, the try here also covers the client's creation and disposal.
        /// </summary>
        public Result_BO Set_Supplier_Purchase(Purchase_BO bo)
        {
            Result_BO ret_obj = new Result_BO();
            try
            {
                // A null bo or _me fails here, before any request, and the catch copies that
                // exception's message into the default Result_BO.
                bo._cc = _me._cc;
                using (WebClient webclient = new WebClient())
                {
                    webclient.Headers["Content-type"] = "application/json";
                    webclient.Encoding = Encoding.UTF8;
                    MemoryStream stream_obj = new MemoryStream();
                    DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(Purchase_BO));
                    serializer.WriteObject(stream_obj, bo);
                    Stream js = new MemoryStream(webclient.UploadData(MyStatic_Class._WebService_URL + "Set_Supplier_Purchase", "POST", stream_obj.ToArray()));
                    serializer = new DataContractJsonSerializer(typeof(Result_BO));
                    // A JSON null reply gives null here, which is returned in place of the default
                    // object.
                    ret_obj = serializer.ReadObject(js) as Result_BO;
                }
            }
            catch (Exception ex) { ret_obj._Message = ex.Message; }
            return ret_obj;
        }
        /// <summary>
        /// Unlike the three reports and the save above, this does not copy _cc from _me, so the
        /// posted _cc is whatever the caller set on bo.
        /// </summary>
        public async Task<System.Collections.Generic.List<Purchase_BO>> Get_Supplier_Purchase(Purchase_BO bo)
        {
            // Returned unchanged when the request or parsing throws, so failures show up as an
            // empty list.
            System.Collections.Generic.List<Purchase_BO> ret_obj = new System.Collections.Generic.List<Purchase_BO>();
            try
            {
                using (WebClient webclient = new WebClient())
                {
                    webclient.Headers["Content-type"] = "application/json";
                    webclient.Encoding = Encoding.UTF8;
                    MemoryStream stream_obj = new MemoryStream();
                    DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(Purchase_BO));
                    serializer.WriteObject(stream_obj, bo);
                    Stream js = new MemoryStream(await webclient.UploadDataTaskAsync(MyStatic_Class._WebService_URL + "Get_Supplier_Purchase", "POST", stream_obj.ToArray()));
                    serializer = new DataContractJsonSerializer(typeof(System.Collections.Generic.List<Purchase_BO>));
                    ret_obj = serializer.ReadObject(js) as System.Collections.Generic.List<Purchase_BO>;
                }
            }
            catch { }
            return ret_obj;
        }
    }
}
