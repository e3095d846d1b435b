/*
 * Sends leave data to the web service and reads it back. Each method serializes its argument with
 * DataContractJsonSerializer, POSTs the JSON to the address in _web_api followed by an endpoint
 * name, and parses the reply into its return type. The save and list calls are awaited, while the
 * report call blocks on UploadData. Errors inside the request are caught in all three: the save
 * call stores the exception message in its default Result_BO, the list call returns null, and the
 * report call returns a new, empty Report_BO.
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
        /// Stores one leave record; a new WebClient is created and disposed on every call, so no
        /// client is shared between calls.
        /// </summary>
        public async Task<Result_BO> Set_LT_Leave_Info(Leave_BO bo)
        {
            Result_BO ret_obj = new Result_BO();
            using (WebClient webclient = new WebClient())
            {
                try
                {
                    webclient.Headers["Content-type"] = "application/json";
                    webclient.Encoding = Encoding.UTF8;
                    MemoryStream stream_obj = new MemoryStream();
                    DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(Leave_BO));
                    serializer.WriteObject(stream_obj, bo);
                    // The endpoint name is appended to _web_api with nothing in between, so any
                    // separator has to be part of _web_api itself; the body is the serializer's
                    // JSON bytes copied out with ToArray.
                    Stream js = new MemoryStream(await webclient.UploadDataTaskAsync(this._web_api + "Set_LT_Leave_Info", "POST", stream_obj.ToArray()));
                    serializer = new DataContractJsonSerializer(typeof(Result_BO));
                    // If the service replies with a JSON null, the as cast yields null, and that
                    // null is returned in place of the default object.
                    ret_obj = serializer.ReadObject(js) as Result_BO;
                }
                catch (Exception ex) { ret_obj._Message = ex.Message; }
                finally { }
            }
            return ret_obj;
        }
        /// <summary>
        /// Returns null on failure, as when the body is not a list, so a failure does not read as
        /// having no leave records.
        /// </summary>
        public async Task<System.Collections.Generic.List<Leave_BO>> Get_LT_Leave_Info(Leave_BO bo)
        {
            // This list is never returned as is: the try either replaces it with the parsed list
            // or throws into the catch, which sets null.
            System.Collections.Generic.List<Leave_BO> ret_obj = new System.Collections.Generic.List<Leave_BO>();
            using (WebClient webclient = new WebClient())
            {
                try
                {
                    webclient.Headers["Content-type"] = "application/json";
                    webclient.Encoding = Encoding.UTF8;
                    MemoryStream stream_obj = new MemoryStream();
                    DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(Leave_BO));
                    serializer.WriteObject(stream_obj, bo);
                    Stream js = new MemoryStream(await webclient.UploadDataTaskAsync(this._web_api + "Get_LT_Leave_Info", "POST", stream_obj.ToArray()));
                    serializer = new DataContractJsonSerializer(typeof(System.Collections.Generic.List<Leave_BO>));
                    ret_obj = serializer.ReadObject(js) as System.Collections.Generic.List<Leave_BO>;
                }
                catch { ret_obj = null; }
                finally { }
            }
            return ret_obj;
        }
        /// <summary>
        /// Blocks the calling thread until the whole response has arrived, unlike the two awaited
        /// calls above.
        /// </summary>
        public Report_BO Get_Leave_Report(LT_Report_BO bo)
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
                    Stream js = new MemoryStream(webclient.UploadData(this._web_api + "Get_Lt_Leave_Report", "POST", stream_obj.ToArray()));
                    serializer = new DataContractJsonSerializer(typeof(Report_BO));
                    ret_obj = serializer.ReadObject(js) as Report_BO;
                }
            }
            catch { }
            // After any exception this is still the empty Report_BO built at the start.
            return ret_obj;
        }
    }
}
