/*
 * Calls the holiday and weekend web service: each method serializes its business object to JSON
 * with DataContractJsonSerializer, POSTs it to _web_api plus an endpoint name, and deserializes
 * the reply into the expected type. The async methods await UploadDataTaskAsync and dispose their
 * WebClient in finally, while the report call blocks on UploadData. Failures never reach the
 * caller as exceptions: the setters and the report carry the exception message in the returned
 * object, and the list getters return an empty list.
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
        # region " Holiday & Weekend "
        #region " Holiday & Weekend Information "
        #region " Holiday Information "
        /// <summary>
        /// Returns a failed Result_BO with the error's message when the call, the network or the
        /// parsing fails.
        /// </summary>
        public async Task<Result_BO> Set_LT_Holiday_Info(LT_Holiday_BO bo)
        {
            Result_BO ret_obj = new Result_BO();
            WebClient webclient = new WebClient();
            try
            {
                // The header tells the service to read the body as JSON; Encoding affects
                // WebClient string calls only, since the body here is already raw bytes.
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;
                MemoryStream memoryStream = new MemoryStream();
                DataContractJsonSerializer serializerData = new DataContractJsonSerializer(typeof(LT_Holiday_BO));
                // The JSON is written into the stream, and ToArray below takes all written bytes
                // whatever the stream's position.
                serializerData.WriteObject(memoryStream, bo);

                Stream data;
                
                // The endpoint is built by plain concatenation, so _web_api must already end with
                // the separator the service path needs.
                byte[] returnBytes = await webclient.UploadDataTaskAsync(_web_api + "Set_LT_Holiday_Info", "POST", memoryStream.ToArray());
                data = new MemoryStream(returnBytes);
                serializerData = new DataContractJsonSerializer(typeof(Result_BO));
                // as gives null instead of throwing when the parsed object is not a Result_BO, and
                // that null is returned to the caller.
                ret_obj = serializerData.ReadObject(data) as Result_BO;
            }
            catch (Exception ex) { ret_obj._Message = ex.Message; }
            finally
            {
                // Runs on success and failure alike; setting the variable to null affects only
                // this local.
                if (webclient != null)
                {
                    webclient.Dispose();
                    webclient = null;
                }
            }

            return ret_obj;
        }

        /// <summary>
        /// On any failure the empty list created at the start is returned, so an error and a reply
        /// with no holidays both arrive as an empty list; a JSON null reply gives null.
        /// </summary>
        public async Task<List<LT_Holiday_BO>> Get_LT_Holiday_Info(LT_Holiday_BO bo)
        {
            List<LT_Holiday_BO> ret_obj = new List<LT_Holiday_BO>();
            WebClient webclient = new WebClient();
            try
            {
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;
                MemoryStream memoryStream = new MemoryStream();
                DataContractJsonSerializer serializerData = new DataContractJsonSerializer(typeof(LT_Holiday_BO));
                serializerData.WriteObject(memoryStream, bo);

                Stream data;

                byte[] returnBytes = await webclient.UploadDataTaskAsync(_web_api + "Get_LT_Holiday_Info", "POST", memoryStream.ToArray());
                data = new MemoryStream(returnBytes);
                serializerData = new DataContractJsonSerializer(typeof(List<LT_Holiday_BO>));
                ret_obj = serializerData.ReadObject(data) as List<LT_Holiday_BO>;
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

        /// <summary>
        /// Synchronous, so the calling thread waits for the whole upload and reply; on failure the
        /// exception message goes into _res_message of an otherwise empty Report_BO.
        /// </summary>
        public BO.Report_BO Get_Holiday_Report(BO.LT_Report_BO bo)
        {
            BO.Report_BO ret_obj = new BO.Report_BO();
            try
            {
                WebClient _webclient = new WebClient();
                _webclient.Headers["Content-type"] = "application/json";
                _webclient.Encoding = Encoding.UTF8;
                MemoryStream _memStream = new MemoryStream();
                DataContractJsonSerializer _serializerData = new DataContractJsonSerializer(typeof(BO.LT_Report_BO));
                _serializerData.WriteObject(_memStream, bo);

                Stream _data;

                byte[] returnBytes = _webclient.UploadData(_web_api + "Get_Lt_Holiday_Report", "POST", _memStream.ToArray());

                _data = new MemoryStream(returnBytes);
                _serializerData = new DataContractJsonSerializer(typeof(BO.Report_BO));
                ret_obj = _serializerData.ReadObject(_data) as BO.Report_BO;

            }
            catch (Exception ex) { ret_obj._res_message = ex.Message; }

            return ret_obj;
        }
        #endregion
        #region " Weekend Information "
        #region " Web Service "
        /// <summary>
        /// Same pattern as the holiday setter: a failed Result_BO with the error's message on
        /// failure, null if the reply cannot be cast.
        /// </summary>
        public async Task<Result_BO> Set_LT_Weekend_Info(LT_Weekend_BO bo)
        {
            Result_BO ret_obj = new Result_BO();
            WebClient webclient = new WebClient();
            try
            {
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;
                MemoryStream memoryStream = new MemoryStream();
                DataContractJsonSerializer serializerData = new DataContractJsonSerializer(typeof(LT_Weekend_BO));
                serializerData.WriteObject(memoryStream, bo);

                Stream data;

                // Same request shape as Set_LT_Holiday_Info; only the payload type and the
                // endpoint name differ.
                byte[] returnBytes = await webclient.UploadDataTaskAsync(_web_api + "Set_LT_Weekend_Info", "POST", memoryStream.ToArray());
                data = new MemoryStream(returnBytes);
                serializerData = new DataContractJsonSerializer(typeof(Result_BO));
                ret_obj = serializerData.ReadObject(data) as Result_BO;
            }
            catch (Exception ex) { ret_obj._Message = ex.Message; }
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
        /// Weekend counterpart of Get_LT_Holiday_Info: an empty list on any failure, null only if
        /// the reply parses to null.
        /// </summary>
        public async Task<List<LT_Weekend_BO>> Get_LT_Weekend_Info(LT_Weekend_BO bo)
        {
            List<LT_Weekend_BO> ret_obj = new List<LT_Weekend_BO>();
            WebClient webclient = new WebClient();
            try
            {
                webclient.Headers["Content-type"] = "application/json";
                webclient.Encoding = Encoding.UTF8;
                MemoryStream memoryStream = new MemoryStream();
                DataContractJsonSerializer serializerData = new DataContractJsonSerializer(typeof(LT_Weekend_BO));
                serializerData.WriteObject(memoryStream, bo);

                Stream data;

                byte[] returnBytes = await webclient.UploadDataTaskAsync(_web_api + "Get_LT_Weekend_Info", "POST", memoryStream.ToArray());
                data = new MemoryStream(returnBytes);
                serializerData = new DataContractJsonSerializer(typeof(List<LT_Weekend_BO>));
                ret_obj = serializerData.ReadObject(data) as List<LT_Weekend_BO>;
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
        #endregion
        #endregion
    }
}
