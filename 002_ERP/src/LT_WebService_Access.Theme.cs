/*
 * Saves and reads theme settings through the web service. Each method POSTs a Theme_BO serialized
 * as JSON to MyStatic_Class._WebService_URL plus the endpoint name, awaits the reply and parses
 * it. The save call returns the service's Result_BO, or its default object with the exception
 * message; the read call returns the parsed list, or the empty list it started with if anything in
 * the try throws.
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
        /// Saves theme settings; on any failure returns a failed Result_BO with the error's message.
        /// </summary>
        public async Task<Result_BO> Set_Theme_Information(Theme_BO bo)
        {
            Result_BO ret_obj = new Result_BO();
            using (WebClient webclient = new WebClient())
            {
                try
                {
                    webclient.Headers["Content-type"] = "application/json";
                    webclient.Encoding = Encoding.UTF8;
                    MemoryStream stream_obj = new MemoryStream();
                    DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(Theme_BO));
                    serializer.WriteObject(stream_obj, bo);
                    // The reply body is read completely into a byte array and wrapped in a
                    // MemoryStream before parsing.
                    Stream js = new MemoryStream(await webclient.UploadDataTaskAsync(MyStatic_Class._WebService_URL + "Set_Theme_Information", "POST", stream_obj.ToArray()));
                    serializer = new DataContractJsonSerializer(typeof(Result_BO));
                    // Replaced only when parsing finishes; a JSON null reply makes it null.
                    ret_obj = serializer.ReadObject(js) as Result_BO;
                }
                catch (Exception ex) { ret_obj._Message = ex.Message; }
                finally { }
            }
            return ret_obj;
        }

        /// <summary>
        /// Reads theme settings for the posted Theme_BO; the reply is parsed as a list even though
        /// a single object is sent.
        /// </summary>
        public async Task<System.Collections.Generic.List<Theme_BO>> Get_Theme_Information(Theme_BO bo)
        {
            // The caught exception is discarded, so on failure this empty list is returned and the
            // cause of the error does not reach the caller.
            System.Collections.Generic.List<Theme_BO> ret_obj = new System.Collections.Generic.List<Theme_BO>();
            using (WebClient webclient = new WebClient())
            {
                try
                {
                    webclient.Headers["Content-type"] = "application/json";
                    webclient.Encoding = Encoding.UTF8;
                    MemoryStream stream_obj = new MemoryStream();
                    DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(Theme_BO));
                    serializer.WriteObject(stream_obj, bo);
                    Stream js = new MemoryStream(await webclient.UploadDataTaskAsync(MyStatic_Class._WebService_URL + "Get_Theme_Information", "POST", stream_obj.ToArray()));
                    serializer = new DataContractJsonSerializer(typeof(System.Collections.Generic.List<Theme_BO>));
                    ret_obj = serializer.ReadObject(js) as System.Collections.Generic.List<Theme_BO>;
                }
                catch(Exception ex) { }
                finally { }
            }
            // This is the parsed list, null for a JSON null reply, or the starting empty list
            // after an error.
            return ret_obj;
        }
    }
}
