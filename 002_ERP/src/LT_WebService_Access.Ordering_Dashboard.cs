/*
 * Fetches every dashboard detail row for one selection: the LT_Dashboard_Single_BO is serialized
 * to JSON, POSTed asynchronously to the Get_OR_Dashboard_All_Detail endpoint under
 * MyStatic_Class._WebService_URL, and the reply is parsed as a list of OR_Dashboard_Detail_BO.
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
using Newtonsoft.Json;

namespace ERP
{
    public partial class LT_WebService_Access
    {
        public async Task<System.Collections.Generic.List<OR_Dashboard_Detail_BO>> Get_OR_Dashboard_All_Detail(LT_Dashboard_Single_BO bo)
        {
            // This empty list never reaches the caller: success replaces it with the parsed
            // result, and any exception replaces it with null.
            System.Collections.Generic.List<OR_Dashboard_Detail_BO> ret_obj = new System.Collections.Generic.List<OR_Dashboard_Detail_BO>();
            using (WebClient webclient = new WebClient())
            {
                try
                {
                    webclient.Headers["Content-type"] = "application/json";
                    webclient.Encoding = Encoding.UTF8;
                    MemoryStream stream_obj = new MemoryStream();
                    DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(LT_Dashboard_Single_BO));
                    serializer.WriteObject(stream_obj, bo);
                    // The base address here is the static MyStatic_Class._WebService_URL, not the
                    // instance's _web_api that the leave calls use.
                    Stream js = new MemoryStream(await webclient.UploadDataTaskAsync(MyStatic_Class._WebService_URL + "Get_OR_Dashboard_All_Detail", "POST", stream_obj.ToArray()));
                    serializer = new DataContractJsonSerializer(typeof(System.Collections.Generic.List<OR_Dashboard_Detail_BO>));
                    // Yields null when the call fails (see the catch) or the service returns a JSON
                    // null, so a failure does not read as an empty dashboard.
                    ret_obj = serializer.ReadObject(js) as System.Collections.Generic.List<OR_Dashboard_Detail_BO>;

                }
                catch { ret_obj = null; }
                finally { }
            }
            return ret_obj;
        }
    }
}
