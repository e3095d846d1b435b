/*
 * Calls a remote JSON service for users, products, sales orders, collections, sales and collection
 * targets and dashboard data. Each method serializes its argument with DataContractJsonSerializer,
 * posts the bytes with WebClient to MyStatic_Class._WebService_URL plus an operation name, and
 * deserializes the reply into its return type. The methods share no state besides that base
 * address and, in three Sales_BO methods, the value copied from _me._cc into the request; each
 * builds its own client and serializers, so they can be called in any order. Four methods await
 * the upload and dispose their client in a finally block; the rest block the calling thread. Set
 * methods put an exception's message into the Result_BO they return, while the others swallow
 * errors and hand back an empty object or list.
 */
using BO;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace ERP
{
    public partial class LT_WebService_Access
    {
        #region User
        /// <summary>
        /// Fetches a permission list for the given user. Every exception raised by the request is
        /// caught, including a failed HTTP status or unreadable JSON, so the task completes with
        /// the empty list created first; a JSON null reply completes it with null instead.
        /// </summary>
        public async Task<List<LT_User_Basic_BO>> Get_Permission_Collection(LT_User_BO bo)
        {
            // Stays the empty list unless deserialization finishes, so an empty list can mean
            // either no entries or a failed call.
            var ret_obj = new List<LT_User_Basic_BO>();
            // Created before the try so the finally block can dispose it whatever happens inside.
            var webclient = new WebClient();
            try
            {
                // Declares the body as JSON so the service parses the posted bytes as such.
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;
                // Request buffer; ToArray below copies every byte written, even though WriteObject
                // leaves the stream position at the end.
                var memStm = new MemoryStream();
                var serializer = new DataContractJsonSerializer(typeof(LT_User_BO));
                // Writes the user object as UTF-8 JSON into the buffer.
                serializer.WriteObject(memStm, bo);
                // The operation name is appended to the base address with no separator, so the
                // base must already end where an operation name can follow. Awaiting keeps the
                // caller's thread free, and the reply bytes are wrapped in a new stream positioned
                // at zero for reading.
                var resStream = new MemoryStream(await webclient.UploadDataTaskAsync(MyStatic_Class._WebService_URL + "Get_Permission_Collection", "POST", memStm.ToArray()));
                // The variable is reused with the reply type, which differs from the request type.
                serializer = new DataContractJsonSerializer(typeof(List<LT_User_Basic_BO>));
                // The as cast yields null when the reply is the JSON literal null, so callers need
                // a null check as well as an empty check.
                ret_obj = serializer.ReadObject(resStream) as List<LT_User_Basic_BO>;
            }
            catch { }
            finally
            {
                // Disposal runs on success and after a swallowed exception alike.
                if (webclient != null)
                {
                    webclient.Dispose();
                    webclient = null;
                }
            }
            return ret_obj;
        }
        #endregion

        #region WEBAccess
        #region Product
        /// <summary>
        /// Synchronous call. It blocks the calling thread until the service replies, so calling it
        /// on the UI thread freezes the screen for the whole round trip. Any failure returns a new,
        /// failed Result_BO with the error's message.
        /// </summary>
        public Result_BO Set_Product(OR_Product_BO bo)
        {
            // Created before the request so the catch has an object to hold the message; the
            // assignment below is the last step of the try, so the catch always writes into this
            // instance.
            Result_BO ret_obj = new Result_BO();
            try
            {

                // A fresh client per call; nothing is shared between calls.
                WebClient webclient = new WebClient();
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;
                MemoryStream memStm = new MemoryStream();
                var serializer = new DataContractJsonSerializer(typeof(OR_Product_BO));
                serializer.WriteObject(memStm, bo);
                // UploadData throws a WebException on a non-success HTTP status. The catch below
                // turns that into a failed result carrying the exception's message.
                var resStream = new MemoryStream(webclient.UploadData(MyStatic_Class._WebService_URL + "Set_Product", "POST", memStm.ToArray()));
                serializer = new DataContractJsonSerializer(typeof(Result_BO));
                // A failed call leaves the Result_BO from above, failed, with the message. A JSON
                // null reply instead replaces it with null, so the caller can get either one.
                ret_obj = serializer.ReadObject(resStream) as Result_BO;
            }
            catch (Exception ex) { ret_obj._Message = ex.Message; }
            return ret_obj;
        }
        /// <summary>
        /// Same flow as Get_Permission_Collection, with the product object serving as the query.
        /// Being awaitable, it can run from the UI thread without blocking it; any error yields the
        /// empty list.
        /// </summary>
        public async Task<List<OR_Product_BO>> Get_Product(OR_Product_BO bo)
        {
            var ret_obj = new List<OR_Product_BO>();
            var webclient = new WebClient();
            try
            {
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;
                var memStm = new MemoryStream();
                var serializer = new DataContractJsonSerializer(typeof(OR_Product_BO));
                serializer.WriteObject(memStm, bo);
                // A non-success status throws inside the await and lands in the empty catch.
                var resStream = new MemoryStream(await webclient.UploadDataTaskAsync(MyStatic_Class._WebService_URL + "Get_Product", "POST", memStm.ToArray()));
                serializer = new DataContractJsonSerializer(typeof(List<OR_Product_BO>));
                ret_obj = serializer.ReadObject(resStream) as List<OR_Product_BO>;
            }
            catch { }
            finally
            {
                // The client is released on every path, including after a swallowed exception.
                if (webclient != null)
                {
                    webclient.Dispose();
                    webclient = null;
                }
            }
            return ret_obj;
        }
        #endregion

        #region Sales Customer
        /// <summary>
        /// Blocking report request built from a Sales_BO. It writes into the caller's object before
        /// sending, so the caller sees bo._c_code changed after the call. Any error, including a
        /// null bo, leaves the empty Report_BO created first.
        /// </summary>
        public Report_BO Report_Get_Sales_Order_Info_Customer(Sales_BO bo)
        {
            Report_BO ret_obj = new Report_BO();
            try
            {
                // Must come before WriteObject so the copied value is part of the serialized
                // request; moving it after serialization would send the caller's old value.
                bo._c_code = _me._cc;
                WebClient webclient = new WebClient();
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;
                MemoryStream memStm = new MemoryStream();
                var serializer = new DataContractJsonSerializer(typeof(Sales_BO));
                serializer.WriteObject(memStm, bo);
                // Blocks until the service answers; a non-success HTTP status throws a
                // WebException that the empty catch swallows.
                var resStream = new MemoryStream(webclient.UploadData(MyStatic_Class._WebService_URL + "Report_Get_Sales_Order_Info_Customer", "POST", memStm.ToArray()));
                serializer = new DataContractJsonSerializer(typeof(Report_BO));
                // A JSON null reply makes this null rather than the blank report.
                ret_obj = serializer.ReadObject(resStream) as Report_BO;
            }
            catch { }
            return ret_obj;
        }
        /// <summary>
        /// Saves a customer sales order, stamping bo._c_code from _me._cc first, as the report
        /// method above does. A null bo fails at the stamping step, so the returned Result_BO
        /// carries the NullReferenceException's message and no request is sent.
        /// </summary>
        public Result_BO Set_Sales_Order_Customer(Sales_BO bo)
        {
            Result_BO ret_obj = new Result_BO();
            try
            {
                // Placed before serialization so the service receives the stamped value.
                bo._c_code = _me._cc;
                WebClient webclient = new WebClient();
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;
                MemoryStream memStm = new MemoryStream();
                var serializer = new DataContractJsonSerializer(typeof(Sales_BO));
                serializer.WriteObject(memStm, bo);
                var resStream = new MemoryStream(webclient.UploadData(MyStatic_Class._WebService_URL + "Set_Sales_Order_Customer", "POST", memStm.ToArray()));
                serializer = new DataContractJsonSerializer(typeof(Result_BO));
                // On success the service's own Result_BO replaces the default object.
                ret_obj = serializer.ReadObject(resStream) as Result_BO;
            }
            catch (Exception ex) { ret_obj._Message = ex.Message; }
            return ret_obj;
        }
        /// <summary>
        /// Lists customer sales orders for the filter in bo. Unlike the save and report methods, it
        /// does not touch bo._c_code, so the caller's value is sent unchanged. Errors give an empty
        /// list, indistinguishable from no matches.
        /// </summary>
        public List<Sales_Order_View_BO> Get_Sales_Order_Customer(Sales_BO bo)
        {
            List<Sales_Order_View_BO> ret_obj = new List<Sales_Order_View_BO>();
            try
            {
                WebClient webclient = new WebClient();
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;
                MemoryStream memStm = new MemoryStream();
                var serializer = new DataContractJsonSerializer(typeof(Sales_BO));
                serializer.WriteObject(memStm, bo);
                var resStream = new MemoryStream(webclient.UploadData(MyStatic_Class._WebService_URL + "Get_Sales_Order_Customer", "POST", memStm.ToArray()));
                serializer = new DataContractJsonSerializer(typeof(List<Sales_Order_View_BO>));
                // Returns null rather than the empty list if the reply is JSON null.
                ret_obj = serializer.ReadObject(resStream) as List<Sales_Order_View_BO>;
            }
            catch { }
            return ret_obj;
        }
        /// <summary>
        /// Loads one sales order; request and reply are both Sales_BO. When anything fails a new,
        /// blank Sales_BO is returned, so a blank object can mean no order or a failed call.
        /// </summary>
        public Sales_BO Get_Sales_Order_Customer_Single(Sales_BO bo)
        {
            Sales_BO ret_obj = new Sales_BO();
            try
            {
                WebClient webclient = new WebClient();
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;
                MemoryStream memStm = new MemoryStream();
                var serializer = new DataContractJsonSerializer(typeof(Sales_BO));
                serializer.WriteObject(memStm, bo);
                var resStream = new MemoryStream(webclient.UploadData(MyStatic_Class._WebService_URL + "Get_Sales_Order_Customer_Single", "POST", memStm.ToArray()));
                serializer = new DataContractJsonSerializer(typeof(Sales_BO));
                ret_obj = serializer.ReadObject(resStream) as Sales_BO;
            }
            catch { }
            return ret_obj;
        }
        #endregion

        #region Collection Customer
        /// <summary>
        /// Posts a customer collection. On failure the exception's message goes into the
        /// failed Result_BO.
        /// </summary>
        public Result_BO Set_Collection_Customer(Collection_BO bo)
        {
            // The catch fills this object with the message; a successful reply replaces it.
            Result_BO ret_obj = new Result_BO();
            try
            {
                WebClient webclient = new WebClient();
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;
                MemoryStream memStm = new MemoryStream();
                var serializer = new DataContractJsonSerializer(typeof(Collection_BO));
                serializer.WriteObject(memStm, bo);
                // Blocks the caller for the full round trip, as in Set_Product.
                var resStream = new MemoryStream(webclient.UploadData(MyStatic_Class._WebService_URL + "Set_Collection_Customer", "POST", memStm.ToArray()));
                serializer = new DataContractJsonSerializer(typeof(Result_BO));
                ret_obj = serializer.ReadObject(resStream) as Result_BO;
            }
            catch (Exception e) { ret_obj._Message = e.Message; }
            return ret_obj;
        }
        /// <summary>
        /// Lists customer collections; any exception is caught and discarded, leaving the empty
        /// list.
        /// </summary>
        public List<Collection_View_BO> Get_Collection_Customer(Collection_BO bo)
        {
            List<Collection_View_BO> ret_obj = new List<Collection_View_BO>();
            try
            {
                WebClient webclient = new WebClient();
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;
                MemoryStream memStm = new MemoryStream();
                var serializer = new DataContractJsonSerializer(typeof(Collection_BO));
                serializer.WriteObject(memStm, bo);
                var resStream = new MemoryStream(webclient.UploadData(MyStatic_Class._WebService_URL + "Get_Collection_Customer", "POST", memStm.ToArray()));
                serializer = new DataContractJsonSerializer(typeof(List<Collection_View_BO>));
                ret_obj = serializer.ReadObject(resStream) as List<Collection_View_BO>;
            }
            catch (Exception e) { }
            return ret_obj;
        }
        /// <summary>
        /// Fetches one collection using bo as the query; the blank Collection_BO created first is
        /// what a failed call returns.
        /// </summary>
        public Collection_BO Get_Collection_Customer_Single(Collection_BO bo)
        {
            Collection_BO ret_obj = new Collection_BO();
            try
            {
                WebClient webclient = new WebClient();
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;
                MemoryStream memStm = new MemoryStream();
                var serializer = new DataContractJsonSerializer(typeof(Collection_BO));
                serializer.WriteObject(memStm, bo);
                var resStream = new MemoryStream(webclient.UploadData(MyStatic_Class._WebService_URL + "Get_Collection_Customer_Single", "POST", memStm.ToArray()));
                serializer = new DataContractJsonSerializer(typeof(Collection_BO));
                ret_obj = serializer.ReadObject(resStream) as Collection_BO;
            }
            catch (Exception e) { }
            return ret_obj;
        }
        /// <summary>
        /// Takes a Collection_BO as the filter and returns a Report_BO; errors give the blank
        /// report created first.
        /// </summary>
        public Report_BO Report_Get_Collection_Info_Customer(Collection_BO bo)
        {
            Report_BO ret_obj = new Report_BO();
            try
            {
                WebClient webclient = new WebClient();
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;
                MemoryStream memStm = new MemoryStream();
                var serializer = new DataContractJsonSerializer(typeof(Collection_BO));
                serializer.WriteObject(memStm, bo);
                var resStream = new MemoryStream(webclient.UploadData(MyStatic_Class._WebService_URL + "Report_Get_Collection_Info_Customer", "POST", memStm.ToArray()));
                serializer = new DataContractJsonSerializer(typeof(Report_BO));
                ret_obj = serializer.ReadObject(resStream) as Report_BO;
            }
            catch { }
            return ret_obj;
        }
        /// <summary>
        /// Same shape as Report_Get_Collection_Info_Customer, posting the same Collection_BO filter
        /// type to its own operation name.
        /// </summary>
        public Report_BO Report_Get_Ledger_Customer(Collection_BO bo)
        {
            Report_BO ret_obj = new Report_BO();
            try
            {
                WebClient webclient = new WebClient();
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;
                MemoryStream memStm = new MemoryStream();
                var serializer = new DataContractJsonSerializer(typeof(Collection_BO));
                serializer.WriteObject(memStm, bo);
                var resStream = new MemoryStream(webclient.UploadData(MyStatic_Class._WebService_URL + "Report_Get_Ledger_Customer", "POST", memStm.ToArray()));
                serializer = new DataContractJsonSerializer(typeof(Report_BO));
                ret_obj = serializer.ReadObject(resStream) as Report_BO;
            }
            catch { }
            return ret_obj;
        }
        /// <summary>
        /// Same filter type and the same silent fall back to a blank Report_BO on any error.
        /// </summary>
        public Report_BO Report_Get_Aging_Customer(Collection_BO bo)
        {
            Report_BO ret_obj = new Report_BO();
            try
            {
                WebClient webclient = new WebClient();
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;
                MemoryStream memStm = new MemoryStream();
                var serializer = new DataContractJsonSerializer(typeof(Collection_BO));
                serializer.WriteObject(memStm, bo);
                var resStream = new MemoryStream(webclient.UploadData(MyStatic_Class._WebService_URL + "Report_Get_Aging_Customer", "POST", memStm.ToArray()));
                serializer = new DataContractJsonSerializer(typeof(Report_BO));
                ret_obj = serializer.ReadObject(resStream) as Report_BO;
            }
            catch { }
            return ret_obj;
        }
        #endregion

        /// <summary>
        /// Posts a Sales_Target_BO, not a Collection_BO; the service's Result_BO replaces the
        /// default on success, and the exception message fills the default on failure.
        /// </summary>
        public Result_BO Set_Collection_Target_Customer(Sales_Target_BO bo)
        {
            Result_BO ret_obj = new Result_BO();
            try
            {
                WebClient webclient = new WebClient();
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;
                MemoryStream memStm = new MemoryStream();
                var serializer = new DataContractJsonSerializer(typeof(Sales_Target_BO));
                serializer.WriteObject(memStm, bo);
                var resStream = new MemoryStream(webclient.UploadData(MyStatic_Class._WebService_URL + "Set_Collection_Target_Customer", "POST", memStm.ToArray()));
                serializer = new DataContractJsonSerializer(typeof(Result_BO));
                ret_obj = serializer.ReadObject(resStream) as Result_BO;
            }
            catch (Exception e) { ret_obj._Message = e.Message; }
            return ret_obj;
        }
        /// <summary>
        /// Reads one target; request and reply are both Sales_Target_BO, and a failure returns a
        /// blank one.
        /// </summary>
        public Sales_Target_BO Get_Collection_Target_Customer_Single(Sales_Target_BO bo)
        {
            Sales_Target_BO ret_obj = new Sales_Target_BO();
            try
            {
                WebClient webclient = new WebClient();
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;
                MemoryStream memStm = new MemoryStream();
                var serializer = new DataContractJsonSerializer(typeof(Sales_Target_BO));
                serializer.WriteObject(memStm, bo);
                var resStream = new MemoryStream(webclient.UploadData(MyStatic_Class._WebService_URL + "Get_Collection_Target_Customer_Single", "POST", memStm.ToArray()));
                serializer = new DataContractJsonSerializer(typeof(Sales_Target_BO));
                ret_obj = serializer.ReadObject(resStream) as Sales_Target_BO;
            }
            catch (Exception e) { }
            return ret_obj;
        }
        /// <summary>
        /// Report built from a Sales_Target_BO filter; a blank Report_BO on any error.
        /// </summary>
        public Report_BO Report_Get_Collection_Target_Customer(Sales_Target_BO bo)
        {
            Report_BO ret_obj = new Report_BO();
            try
            {
                WebClient webclient = new WebClient();
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;
                MemoryStream memStm = new MemoryStream();
                var serializer = new DataContractJsonSerializer(typeof(Sales_Target_BO));
                serializer.WriteObject(memStm, bo);
                var resStream = new MemoryStream(webclient.UploadData(MyStatic_Class._WebService_URL + "Report_Get_Collection_Target_Customer", "POST", memStm.ToArray()));
                serializer = new DataContractJsonSerializer(typeof(Report_BO));
                ret_obj = serializer.ReadObject(resStream) as Report_BO;
            }
            catch { }
            return ret_obj;
        }
        /// <summary>
        /// Same pattern as Report_Get_Collection_Target_Customer against its own operation name;
        /// errors yield the blank Report_BO.
        /// </summary>
        public Report_BO Report_Get_Collection_Target_VS_Collection_Customer(Sales_Target_BO bo)
        {
            Report_BO ret_obj = new Report_BO();
            try
            {
                WebClient webclient = new WebClient();
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;
                MemoryStream memStm = new MemoryStream();
                var serializer = new DataContractJsonSerializer(typeof(Sales_Target_BO));
                serializer.WriteObject(memStm, bo);
                var resStream = new MemoryStream(webclient.UploadData(MyStatic_Class._WebService_URL + "Report_Get_Collection_Target_VS_Collection_Customer", "POST", memStm.ToArray()));
                serializer = new DataContractJsonSerializer(typeof(Report_BO));
                ret_obj = serializer.ReadObject(resStream) as Report_BO;
            }
            catch { }
            return ret_obj;
        }


        /// <summary>
        /// Reads yearly customer targets with a Sales_BO filter and no _c_code stamp, unlike
        /// Set_Sales_Target_Customer_Yearly. The reply is a list of Sales_Target_Customer_BO, so
        /// request and reply types differ; an empty list on failure.
        /// </summary>
        public List<Sales_Target_Customer_BO> Get_Sales_Target_Customer_Yearly(Sales_BO bo)
        {
            List<Sales_Target_Customer_BO> ret_obj = new List<Sales_Target_Customer_BO>();
            try
            {
                WebClient webclient = new WebClient();
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;
                MemoryStream memStm = new MemoryStream();
                var serializer = new DataContractJsonSerializer(typeof(Sales_BO));
                serializer.WriteObject(memStm, bo);
                var resStream = new MemoryStream(webclient.UploadData(MyStatic_Class._WebService_URL + "Get_Sales_Target_Customer_Yearly", "POST", memStm.ToArray()));
                serializer = new DataContractJsonSerializer(typeof(List<Sales_Target_Customer_BO>));
                ret_obj = serializer.ReadObject(resStream) as List<Sales_Target_Customer_BO>;
            }
            catch { }
            return ret_obj;
        }
        /// <summary>
        /// Saves yearly customer targets. bo._c_code is stamped from _me._cc before serializing, so
        /// the caller's object is changed even if the request later fails.
        /// </summary>
        public Result_BO Set_Sales_Target_Customer_Yearly(Sales_BO bo)
        {
            Result_BO ret_obj = new Result_BO();
            try
            {
                // Runs first; if bo is null, the NullReferenceException's message ends up in the
                // result and no request is sent.
                bo._c_code = _me._cc;
                WebClient webclient = new WebClient();
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;
                MemoryStream memStm = new MemoryStream();
                var serializer = new DataContractJsonSerializer(typeof(Sales_BO));
                serializer.WriteObject(memStm, bo);
                var resStream = new MemoryStream(webclient.UploadData(MyStatic_Class._WebService_URL + "Set_Sales_Target_Customer_Yearly", "POST", memStm.ToArray()));
                serializer = new DataContractJsonSerializer(typeof(Result_BO));
                ret_obj = serializer.ReadObject(resStream) as Result_BO;
            }
            catch (Exception ex) { ret_obj._Message = ex.Message; }
            return ret_obj;
        }

        /// <summary>
        /// Saves a sales target. On failure, a failed Result_BO with the error's message is
        /// returned, so callers must read its fields to tell success from failure.
        /// </summary>
        public Result_BO Set_Sales_Target(Sales_Target_BO bo)
        {
            // Default object that carries the exception message on failure and is replaced on
            // success.
            Result_BO ret_obj = new Result_BO();
            try
            {
                WebClient webclient = new WebClient();
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;
                MemoryStream memStm = new MemoryStream();
                var serializer = new DataContractJsonSerializer(typeof(Sales_Target_BO));
                serializer.WriteObject(memStm, bo);
                var resStream = new MemoryStream(webclient.UploadData(MyStatic_Class._WebService_URL + "Set_Sales_Target", "POST", memStm.ToArray()));
                serializer = new DataContractJsonSerializer(typeof(Result_BO));
                ret_obj = serializer.ReadObject(resStream) as Result_BO;
            }
            catch (Exception e) { ret_obj._Message = e.Message; }
            return ret_obj;
        }
        /// <summary>
        /// Single-target read; a blank Sales_Target_BO on failure.
        /// </summary>
        public Sales_Target_BO Get_Sales_Target_Single(Sales_Target_BO bo)
        {
            Sales_Target_BO ret_obj = new Sales_Target_BO();
            try
            {
                WebClient webclient = new WebClient();
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;
                MemoryStream memStm = new MemoryStream();
                var serializer = new DataContractJsonSerializer(typeof(Sales_Target_BO));
                serializer.WriteObject(memStm, bo);
                var resStream = new MemoryStream(webclient.UploadData(MyStatic_Class._WebService_URL + "Get_Sales_Target_Single", "POST", memStm.ToArray()));
                serializer = new DataContractJsonSerializer(typeof(Sales_Target_BO));
                ret_obj = serializer.ReadObject(resStream) as Sales_Target_BO;
            }
            catch (Exception e) { }
            return ret_obj;
        }
        /// <summary>
        /// Report built from a Sales_Target_BO filter; errors give the blank Report_BO.
        /// </summary>
        public Report_BO Report_Get_Sales_Target(Sales_Target_BO bo)
        {
            Report_BO ret_obj = new Report_BO();
            try
            {
                WebClient webclient = new WebClient();
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;
                MemoryStream memStm = new MemoryStream();
                var serializer = new DataContractJsonSerializer(typeof(Sales_Target_BO));
                serializer.WriteObject(memStm, bo);
                var resStream = new MemoryStream(webclient.UploadData(MyStatic_Class._WebService_URL + "Report_Get_Sales_Target", "POST", memStm.ToArray()));
                serializer = new DataContractJsonSerializer(typeof(Report_BO));
                ret_obj = serializer.ReadObject(resStream) as Report_BO;
            }
            catch { }
            return ret_obj;
        }
        /// <summary>
        /// Same as Report_Get_Sales_Target but posting to Report_Get_SalesTarget_VS_Sales.
        /// </summary>
        public Report_BO Report_Get_SalesTarget_VS_Sales(Sales_Target_BO bo)
        {
            Report_BO ret_obj = new Report_BO();
            try
            {
                WebClient webclient = new WebClient();
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;
                MemoryStream memStm = new MemoryStream();
                var serializer = new DataContractJsonSerializer(typeof(Sales_Target_BO));
                serializer.WriteObject(memStm, bo);
                var resStream = new MemoryStream(webclient.UploadData(MyStatic_Class._WebService_URL + "Report_Get_SalesTarget_VS_Sales", "POST", memStm.ToArray()));
                serializer = new DataContractJsonSerializer(typeof(Report_BO));
                ret_obj = serializer.ReadObject(resStream) as Report_BO;
            }
            catch { }
            return ret_obj;
        }
        #endregion
        #region Dashboard
        #region OR_Dashboard
        /// <summary>
        /// Awaitable dashboard request whose reply is a list of the same type as the query object.
        /// Exceptions are swallowed, so the task ends with the empty list, or null for a JSON null
        /// reply; the client is disposed in finally.
        /// </summary>
        public async Task<List<LT_Dashboard_Single_BO>> Get_OR_Dashboard_Single_Info(LT_Dashboard_Single_BO bo)
        {
            var ret_obj = new List<LT_Dashboard_Single_BO>();
            var webclient = new WebClient();
            try
            {
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;
                var memStm = new MemoryStream();
                var serializer = new DataContractJsonSerializer(typeof(LT_Dashboard_Single_BO));
                serializer.WriteObject(memStm, bo);
                // Awaited so the calling thread stays free; status or network errors throw here
                // and land in the empty catch.
                var resStream = new MemoryStream(await webclient.UploadDataTaskAsync(MyStatic_Class._WebService_URL + "Get_OR_Dashboard_Single_Info", "POST", memStm.ToArray()));
                serializer = new DataContractJsonSerializer(typeof(List<LT_Dashboard_Single_BO>));
                ret_obj = serializer.ReadObject(resStream) as List<LT_Dashboard_Single_BO>;
            }
            catch { }
            finally
            {
                // Releases the client on success and after a swallowed exception alike.
                if (webclient != null)
                {
                    webclient.Dispose();
                    webclient = null;
                }
            }

            return ret_obj;
        }
        /// <summary>
        /// Same flow as Get_OR_Dashboard_Single_Info but for OR_Dashboard_All_BO: query and reply
        /// element types match, and errors give the empty list.
        /// </summary>
        public async Task<List<OR_Dashboard_All_BO>> Get_OR_Dashboard_All_Info(OR_Dashboard_All_BO bo)
        {
            var ret_obj = new List<OR_Dashboard_All_BO>();
            var webclient = new WebClient();
            try
            {
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;
                var memStm = new MemoryStream();
                var serializer = new DataContractJsonSerializer(typeof(OR_Dashboard_All_BO));
                serializer.WriteObject(memStm, bo);
                // Posts to Get_OR_Dashboard_All_Info; a failed status throws here and is swallowed
                // below.
                var resStream = new MemoryStream(await webclient.UploadDataTaskAsync(MyStatic_Class._WebService_URL + "Get_OR_Dashboard_All_Info", "POST", memStm.ToArray()));
                serializer = new DataContractJsonSerializer(typeof(List<OR_Dashboard_All_BO>));
                ret_obj = serializer.ReadObject(resStream) as List<OR_Dashboard_All_BO>;
            }
            catch { }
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
        #endregion
    }
}
