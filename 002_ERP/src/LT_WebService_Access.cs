/*
 * Wraps each call to the remote JSON service in one method. Each method fills a request BO,
 * serializes it with DataContractJsonSerializer into a MemoryStream, POSTs the bytes with
 * WebClient, and deserializes the reply bytes into the expected BO or list. The only shared state
 * is _me, the signed-in user's own record, which the constructor loads once from the local
 * DataBase. Its _cc and _uid are copied into the department, location, designation, user, master
 * and web-service requests. Async methods await UploadDataTaskAsync and dispose their client in
 * finally, while the synchronous ones block on UploadData. URLs are built by plain string
 * concatenation of a base and an endpoint name, so each base must end in a slash.
 */
using BO;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Threading.Tasks;
namespace ERP
{
    /// <summary>
    /// Client for the JSON web service. Every public call catches all exceptions and returns the
    /// default it created first: an empty list, a new BO, or "0" for the health check; a save's
    /// Result_BO stays failed and carries the exception's message, and the ordering dashboard
    /// detail and leave lists come back null. Any other failed read therefore looks like an empty
    /// answer. If the service replies with JSON null, or with a body that is not the expected
    /// type, ReadObject or the "as" cast yields null and the caller gets null instead of that
    /// default.
    /// </summary>
    public partial class LT_WebService_Access
    {
        /// <summary>
        /// Base address for the country list, the three login checks and the leave, holiday and
        /// weekend calls. Every other call builds its URL from MyStatic_Class._WebService_URL, so
        /// changing one base does not move the other group of endpoints.
        /// </summary>
        string _web_api = System.Environment.GetEnvironmentVariable("ERP_SERVICE_URL") ?? "https://api.example/LORVARA.svc/";
        /// <summary>
        /// Starts as an empty BO so the lookups below still have an object to read if the
        /// constructor's database read throws. In that case the requests carry the empty BO's
        /// default _uid and _cc rather than a real user.
        /// </summary>
        BO.LT_User_Access_BO _me = new BO.LT_User_Access_BO();
        /// <summary>
        /// Nothing in this class reassigns _me after construction, so a user change made in the
        /// local database later is not seen by an existing instance. A new instance must be created
        /// to pick it up.
        /// </summary>
        public LT_WebService_Access()
        {
            try
            {
                // Any exception leaves _me at the empty default from its initializer. If the call
                // returns null instead, _me becomes null. Every later method that reads _me._cc or
                // _me._uid then throws inside its own try, and that method returns its empty
                // default list.
                _me = new DataBase().LT_User_Own_Info_Select();
            }
            catch (Exception) { }
        }
        /// <summary>
        /// Posts the company setup and returns the service's Result_BO. Returns a new, failed Result_BO
        /// with the error's message on any network or parse failure.
        /// </summary>
        public async Task<Result_BO> Set_Company_Setup(Company_Setup_BO bo)
        {
            // Created before the try so the catch can write the exception text into it. The
            // ReadObject assignment is the try block's last statement, so the catch always sees
            // this fresh object and never a partly read reply.
            Result_BO ret_obj = new Result_BO();
            // Declared outside the try so the finally block can reach and dispose it whether the
            // upload succeeds, the server answers with an error status, or the reply fails to
            // parse.
            WebClient _webClient = new WebClient();
            try
            {
                _webClient.Headers["Content-type"] = "application/json";
                _webClient.Encoding = Encoding.UTF8;
                MemoryStream mem = new MemoryStream();
                DataContractJsonSerializer json_serializer = new DataContractJsonSerializer(typeof(BO.Company_Setup_BO));
                json_serializer.WriteObject(mem, bo);
                // WriteObject has already filled mem, and ToArray copies its bytes into the
                // request body. The awaited reply bytes are wrapped in a second MemoryStream
                // because ReadObject reads from a stream, not from a byte array.
                Stream outStream = new MemoryStream(await _webClient.UploadDataTaskAsync(MyStatic_Class._WebService_URL + "Set_Company_Setup", "POST", mem.ToArray()));
                json_serializer = new DataContractJsonSerializer(typeof(BO.Result_BO));
                // A fresh serializer is built because a DataContractJsonSerializer handles only
                // the type given to its constructor, and here the request type (Company_Setup_BO)
                // differs from the reply type (Result_BO).
                ret_obj = json_serializer.ReadObject(outStream) as BO.Result_BO;
            }
            catch (Exception ex) { ret_obj._Message = ex.Message; }
            finally
            {
                if (_webClient != null) { _webClient.Dispose(); _webClient = null; }
            }
            return ret_obj;
        }
        /// <summary>
        /// Sends the caller's Company_Setup_BO as the request and reads the same type back. The
        /// bare catch swallows failures, so the caller receives a blank Company_Setup_BO with no
        /// error text. A network error therefore looks like a setup with no values filled in.
        /// </summary>
        public async Task<BO.Company_Setup_BO> Get_Company_Setup(BO.Company_Setup_BO bo)
        {
            BO.Company_Setup_BO ret_obj = new BO.Company_Setup_BO();
            WebClient _webClient = new WebClient();
            try
            {
                _webClient.Headers["Content-type"] = "application/json";
                _webClient.Encoding = Encoding.UTF8;
                MemoryStream mem = new MemoryStream();
                DataContractJsonSerializer json_serializer = new DataContractJsonSerializer(typeof(BO.Company_Setup_BO));
                json_serializer.WriteObject(mem, bo);
                Stream outStream = new MemoryStream(await _webClient.UploadDataTaskAsync(MyStatic_Class._WebService_URL + "Get_Company_Setup", "POST", mem.ToArray()));
                json_serializer = new DataContractJsonSerializer(typeof(BO.Company_Setup_BO));
                ret_obj = json_serializer.ReadObject(outStream) as BO.Company_Setup_BO;
            }
            catch { }
            finally
            {
                if (_webClient != null) { _webClient.Dispose(); _webClient = null; }
            }
            return ret_obj;
        }
        /// <summary>
        /// Posts company extension data and returns the service result, or a new, failed Result_BO
        /// with the error's message on failure.
        /// </summary>
        public async Task<BO.Result_BO> Set_Company_Extension(BO.LT_Company_BO bo)
        {
            BO.Result_BO ret_obj = new BO.Result_BO();
            WebClient _webClient = new WebClient();
            try
            {
                _webClient.Headers["Content-type"] = "application/json";
                _webClient.Encoding = Encoding.UTF8;
                MemoryStream mem = new MemoryStream();
                DataContractJsonSerializer json_serializer = new DataContractJsonSerializer(typeof(BO.LT_Company_BO));
                json_serializer.WriteObject(mem, bo);
                // Request and reply handling match Set_Company_Setup; only the body type
                // (LT_Company_BO) and the endpoint name differ.
                Stream outStream = new MemoryStream(await _webClient.UploadDataTaskAsync(MyStatic_Class._WebService_URL + "Set_Company_Extension", "POST", mem.ToArray()));
                json_serializer = new DataContractJsonSerializer(typeof(BO.Result_BO));
                ret_obj = json_serializer.ReadObject(outStream) as BO.Result_BO;
            }
            catch (Exception ex) { ret_obj._Message = ex.Message; }
            finally
            {
                if (_webClient != null) { _webClient.Dispose(); _webClient = null; }
            }
            return ret_obj;
        }
        /// <summary>
        /// Lists departments for the current user. The request is built from _me rather than from a
        /// parameter, so the result depends entirely on what the constructor loaded.
        /// </summary>
        public List<Master_BO> Get_LT_Department_Information()
        {
            List<Master_BO> _master_list = new List<Master_BO>();
            try
            {
                BO.LT_User_Access_BO _access_bo = new BO.LT_User_Access_BO();
                _access_bo._uid = _me._uid;
                // Both sides are the same BO type. A null _me._cc makes ToString throw, and the
                // catch below turns that into an empty department list.
                _access_bo._cc = _me._cc.ToString();
                // _op is fixed at 1 for this call. Other methods send 2, 4, or a caller-chosen
                // value in the same field, so the number must match what this endpoint expects.
                _access_bo._op = 1;
                WebClient _webClient = new WebClient();
                _webClient.Headers["Content-type"] = "application/json";
                _webClient.Encoding = Encoding.UTF8;
                MemoryStream mem = new MemoryStream();
                DataContractJsonSerializer json_serializer = new DataContractJsonSerializer(typeof(BO.LT_User_Access_BO));
                json_serializer.WriteObject(mem, _access_bo);
                // Synchronous UploadData blocks the calling thread until the service answers or
                // fails. No timeout is set here, so WebClient's default applies.
                Stream outStream = new MemoryStream(_webClient.UploadData(MyStatic_Class._WebService_URL + "Get_LT_Department_Information", "POST", mem.ToArray()));
                json_serializer = new DataContractJsonSerializer(typeof(List<Master_BO>));
                _master_list = json_serializer.ReadObject(outStream) as List<Master_BO>;
            }
            catch (Exception) { }
            return _master_list;
        }
        /// <summary>
        /// Location lookup for the current user. The company code and user id come from _me, while
        /// _dept_uni_code is always the string "0" and _op is always 2. Two calls on the same
        /// instance therefore send identical requests.
        /// </summary>
        public List<Master_BO> Get_LT_Location_Information()
        {
            List<Master_BO> _master_list = new List<Master_BO>();
            try
            {
                BO.LT_User_Location_BO _Location_bo = new LT_User_Location_BO();
                _Location_bo._c_code = _me._cc;
                _Location_bo._user_id = _me._uid;
                _Location_bo._dept_uni_code = "0";
                _Location_bo._op = 2;
                WebClient _webClient = new WebClient();
                _webClient.Headers["Content-type"] = "application/json";
                _webClient.Encoding = Encoding.UTF8;
                MemoryStream mem = new MemoryStream();
                DataContractJsonSerializer json_serializer = new DataContractJsonSerializer(typeof(BO.LT_User_Location_BO));
                json_serializer.WriteObject(mem, _Location_bo);
                Stream outStream = new MemoryStream(_webClient.UploadData(MyStatic_Class._WebService_URL + "Get_LT_Location_Information", "POST", mem.ToArray()));
                json_serializer = new DataContractJsonSerializer(typeof(List<Master_BO>));
                _master_list = json_serializer.ReadObject(outStream) as List<Master_BO>;
            }
            catch (Exception) { }
            return _master_list;
        }
        /// <summary>
        /// Designation lookup. The request carries only the company code and user id from _me, plus
        /// _op 2, so no caller input can narrow the result.
        /// </summary>
        public List<Master_BO> Get_LT_Designation_Information()
        {
            List<Master_BO> _master_list = new List<Master_BO>();
            try
            {
                BO.LT_Designation_BO _designation = new LT_Designation_BO();
                _designation._c_code = _me._cc;
                _designation._user_id = _me._uid;
                _designation._op = 2;
                WebClient _webClient = new WebClient();
                _webClient.Headers["Content-type"] = "application/json";
                _webClient.Encoding = Encoding.UTF8;
                MemoryStream mem = new MemoryStream();
                DataContractJsonSerializer json_serializer = new DataContractJsonSerializer(typeof(BO.LT_Designation_BO));
                json_serializer.WriteObject(mem, _designation);
                Stream outStream = new MemoryStream(_webClient.UploadData(MyStatic_Class._WebService_URL + "Get_LT_Designation_Information", "POST", mem.ToArray()));
                json_serializer = new DataContractJsonSerializer(typeof(List<Master_BO>));
                _master_list = json_serializer.ReadObject(outStream) as List<Master_BO>;
            }
            catch (Exception) { }
            return _master_list;
        }
        /// <summary>
        /// Posts to the Get_LT_User_Info_BasedOnAccess endpoint. The method name's Active suffix
        /// has no counterpart in the URL, so what this call asks for is fixed only by its fields:
        /// _op 4, with _dept_uni_code and _uni_id both "0".
        /// </summary>
        public List<Master_BO> Get_LT_User_Info_BasedOnAccess_Active()
        {
            List<Master_BO> _master_list = new List<Master_BO>();
            try
            {
                LT_User_Location_BO _user = new LT_User_Location_BO();
                _user._c_code = _me._cc;
                _user._user_id = _me._uid;
                _user._dept_uni_code = "0";
                _user._uni_id = "0";
                _user._op = 4;
                WebClient _webClient = new WebClient();
                _webClient.Headers["Content-type"] = "application/json";
                _webClient.Encoding = Encoding.UTF8;
                MemoryStream mem = new MemoryStream();
                DataContractJsonSerializer json_serializer = new DataContractJsonSerializer(typeof(BO.LT_User_Location_BO));
                json_serializer.WriteObject(mem, _user);
                // Endpoint name differs from the method name, so renaming the method does not
                // change the URL, and changing the endpoint string here does not rename the
                // method.
                Stream outStream = new MemoryStream(_webClient.UploadData(MyStatic_Class._WebService_URL + "Get_LT_User_Info_BasedOnAccess", "POST", mem.ToArray()));
                json_serializer = new DataContractJsonSerializer(typeof(List<Master_BO>));
                _master_list = json_serializer.ReadObject(outStream) as List<Master_BO>;
            }
            catch (Exception) { }
            return _master_list;
        }
        /// <summary>
        /// Uses _web_api rather than MyStatic_Class._WebService_URL. It sends only _op 1 and no
        /// user or company code, so it does not read _me and still works when the constructor
        /// failed to load the user.
        /// </summary>
        public List<Master_BO> LT_Get_Country_List()
        {
            List<Master_BO> _country_list = new List<Master_BO>();
            try
            {
                BO.DB_Access_BO _dB_Access_BO = new BO.DB_Access_BO();
                _dB_Access_BO._op = 1;
                WebClient _webClient = new WebClient();
                _webClient.Headers["Content-type"] = "application/json";
                _webClient.Encoding = Encoding.UTF8;
                MemoryStream mem = new MemoryStream();
                DataContractJsonSerializer json_serializer = new DataContractJsonSerializer(typeof(BO.DB_Access_BO));
                json_serializer.WriteObject(mem, _dB_Access_BO);
                // This URL follows the ERP_SERVICE_URL environment setting, read once when the
                // field is initialized. Changing the variable after the instance is built has no
                // effect on it.
                Stream outStream = new MemoryStream(_webClient.UploadData(_web_api + "LT_Get_Country_List", "POST", mem.ToArray()));
                json_serializer = new DataContractJsonSerializer(typeof(List<Master_BO>));
                _country_list = json_serializer.ReadObject(outStream) as List<Master_BO>;
            }
            catch { }
            return _country_list;
        }
        /// <summary>
        /// Returns one company matching the caller's filter BO. The bare catch turns any failure
        /// into a blank LT_Company_BO with no error text, so callers cannot tell a failed request
        /// from an empty record.
        /// </summary>
        public async Task<BO.LT_Company_BO> Get_LT_Company_Select(BO.LT_Company_BO bo)
        {
            BO.LT_Company_BO ret_obj = new LT_Company_BO();
            WebClient _webClient = new WebClient();
            try
            {
                _webClient.Headers["Content-type"] = "application/json";
                _webClient.Encoding = Encoding.UTF8;
                MemoryStream mem = new MemoryStream();
                DataContractJsonSerializer json_serializer = new DataContractJsonSerializer(typeof(BO.LT_Company_BO));
                json_serializer.WriteObject(mem, bo);
                // Awaited, so the caller's thread is free while the request runs. The client is
                // still disposed in finally after the await completes or throws.
                Stream outStream = new MemoryStream(await _webClient.UploadDataTaskAsync(MyStatic_Class._WebService_URL + "Get_LT_Company_Select", "POST", mem.ToArray()));
                json_serializer = new DataContractJsonSerializer(typeof(BO.LT_Company_BO));
                ret_obj = json_serializer.ReadObject(outStream) as BO.LT_Company_BO;
            }
            catch { }
            finally
            {
                if (_webClient != null) { _webClient.Dispose(); _webClient = null; }
            }
            return ret_obj;
        }
        /// <summary>
        /// Same request body as Get_LT_Company_Select, but posted to the Info endpoint and read
        /// back as a list. A failed call gives an empty list.
        /// </summary>
        public async Task<List<BO.LT_Company_BO>> Get_LT_Company_Info_Select(BO.LT_Company_BO bo)
        {
            List<BO.LT_Company_BO> ret_obj = new List<LT_Company_BO>();
            WebClient _webClient = new WebClient();
            try
            {
                _webClient.Headers["Content-type"] = "application/json";
                _webClient.Encoding = Encoding.UTF8;
                MemoryStream mem = new MemoryStream();
                DataContractJsonSerializer json_serializer = new DataContractJsonSerializer(typeof(BO.LT_Company_BO));
                json_serializer.WriteObject(mem, bo);
                Stream outStream = new MemoryStream(await _webClient.UploadDataTaskAsync(MyStatic_Class._WebService_URL + "Get_LT_Company_Info_Select", "POST", mem.ToArray()));
                // The reply must be a JSON array. A single object or a different shape makes
                // ReadObject throw, and the bare catch then returns the empty list created above.
                json_serializer = new DataContractJsonSerializer(typeof(List<BO.LT_Company_BO>));
                ret_obj = json_serializer.ReadObject(outStream) as List<BO.LT_Company_BO>;
            }
            catch { }
            finally
            {
                if (_webClient != null) { _webClient.Dispose(); _webClient = null; }
            }
            return ret_obj;
        }
        /// <summary>
        /// Bill type list. Like the country list, the request holds only _op 1 and no _me data, but
        /// it goes to MyStatic_Class._WebService_URL.
        /// </summary>
        public List<Master_BO> Get_LT_Bill_Type_Select()
        {
            List<Master_BO> _master_list = new List<Master_BO>();
            try
            {
                BO.DB_Access_BO _bo = new BO.DB_Access_BO();
                _bo._op = 1;
                WebClient _webClient = new WebClient();
                _webClient.Headers["Content-type"] = "application/json";
                _webClient.Encoding = Encoding.UTF8;
                MemoryStream mem = new MemoryStream();
                DataContractJsonSerializer json_serializer = new DataContractJsonSerializer(typeof(BO.DB_Access_BO));
                json_serializer.WriteObject(mem, _bo);
                Stream outStream = new MemoryStream(_webClient.UploadData(MyStatic_Class._WebService_URL + "Get_LT_Bill_Type_Select", "POST", mem.ToArray()));
                json_serializer = new DataContractJsonSerializer(typeof(List<Master_BO>));
                _master_list = json_serializer.ReadObject(outStream) as List<Master_BO>;
            }
            catch (Exception) { }
            return _master_list;
        }
        /// <summary>
        /// Option is copied as-is into _op, so the caller chooses which master list the service
        /// returns. For example, Get_Master_All(3) posts _op 3 together with the user's company
        /// code and puts _me._uid in _entry_by. There is no range check here; if the service
        /// answers an Option with an error status, the caller sees only an empty list.
        /// </summary>
        public List<Master_BO> Get_Master_All(int Option)
        {
            List<Master_BO> _master_list = new List<Master_BO>();
            try
            {
                BO.Master_BO _bo = new BO.Master_BO();
                _bo._c_code = _me._cc;
                _bo._entry_by = _me._uid;
                _bo._op = Option;
                WebClient _webClient = new WebClient();
                _webClient.Headers["Content-type"] = "application/json";
                _webClient.Encoding = Encoding.UTF8;
                MemoryStream mem = new MemoryStream();
                DataContractJsonSerializer json_serializer = new DataContractJsonSerializer(typeof(BO.Master_BO));
                json_serializer.WriteObject(mem, _bo);
                Stream outStream = new MemoryStream(_webClient.UploadData(MyStatic_Class._WebService_URL + "Get_Master_All", "POST", mem.ToArray()));
                json_serializer = new DataContractJsonSerializer(typeof(List<Master_BO>));
                _master_list = json_serializer.ReadObject(outStream) as List<Master_BO>;
            }
            catch (Exception) { }
            return _master_list;
        }
        /// <summary>
        /// Sends a brand-new Master_BO with no fields set, so the request carries no user or
        /// company data and the reply does not depend on _me.
        /// </summary>
        public async Task<List<App_Tutorial_BO>> Get_App_Tutorial()
        {
            List<App_Tutorial_BO> ret_obj = new List<App_Tutorial_BO>();
            WebClient _webClient = new WebClient();
            try
            {
                // The serializer writes whatever defaults a fresh Master_BO has, so adding a field
                // with a non-default initializer to Master_BO changes this request.
                BO.Master_BO _master = new BO.Master_BO();
                _webClient.Headers["Content-type"] = "application/json";
                _webClient.Encoding = Encoding.UTF8;
                MemoryStream mem = new MemoryStream();
                DataContractJsonSerializer json_serializer = new DataContractJsonSerializer(typeof(BO.Master_BO));
                json_serializer.WriteObject(mem, _master);
                Stream outStream = new MemoryStream(await _webClient.UploadDataTaskAsync(MyStatic_Class._WebService_URL + "Get_App_Tutorial", "POST", mem.ToArray()));
                json_serializer = new DataContractJsonSerializer(typeof(List<App_Tutorial_BO>));
                ret_obj = json_serializer.ReadObject(outStream) as List<App_Tutorial_BO>;
            }
            catch { }
            finally
            {
                if (_webClient != null) { _webClient.Dispose(); _webClient = null; }
            }
            return ret_obj;
        }
        /// <summary>
        /// Returns the raw reply body text on success and "0" on any failure. A service that itself
        /// answers "0" is therefore indistinguishable from an unreachable one. The Content-type
        /// header is set even though a GET sends no body.
        /// </summary>
        public String Test_WebService_Alive()
        {
            string sReturn = "0";
            try
            {
                WebClient _webClient = new WebClient();
                _webClient.Headers["Content-type"] = "application/json";
                _webClient.Encoding = Encoding.UTF8;
                // DownloadString decodes the reply into text, so the UTF8 setting above applies
                // here. The POST methods pass byte arrays that the JSON serializer reads directly.
                sReturn = _webClient.DownloadString(MyStatic_Class._WebService_URL + "Test/1");
            }
            catch { }
            return sReturn;
        }
        /// <summary>
        /// Posts the current company code with _op 2. A null _me throws inside the try, and the
        /// caller gets an empty list.
        /// </summary>
        public List<WebService_BO> Get_WebService_Information()
        {
            List<WebService_BO> _webservice_list = new List<WebService_BO>();
            try
            {
                BO.DB_Access_BO _dB_Access_BO = new BO.DB_Access_BO();
                _dB_Access_BO._c_code = _me._cc;
                // Only _c_code and _op are set; the user id is not sent on this request.
                _dB_Access_BO._op = 2;
                WebClient _webClient = new WebClient();
                _webClient.Headers["Content-type"] = "application/json";
                _webClient.Encoding = Encoding.UTF8;
                MemoryStream mem = new MemoryStream();
                DataContractJsonSerializer json_serializer = new DataContractJsonSerializer(typeof(BO.DB_Access_BO));
                json_serializer.WriteObject(mem, _dB_Access_BO);
                Stream outStream = new MemoryStream(_webClient.UploadData(MyStatic_Class._WebService_URL + "Get_WebService_Information", "POST", mem.ToArray()));
                json_serializer = new DataContractJsonSerializer(typeof(List<WebService_BO>));
                _webservice_list = json_serializer.ReadObject(outStream) as List<WebService_BO>;
            }
            catch { }
            return _webservice_list;
        }
        /// <summary>
        /// Uses a Common_BO request and a User_Access_BO reply on MyStatic_Class._WebService_URL,
        /// unlike the three LT login checks below, which use _web_api. A failure returns an empty
        /// User_Access_BO, so callers must inspect its fields rather than test for a non-null
        /// result.
        /// </summary>
        public User_Access_BO Get_Valid_User(Common_BO bo)
        {
            User_Access_BO _user = new User_Access_BO();
            try
            {
                WebClient _webClient = new WebClient();
                _webClient.Headers["Content-type"] = "application/json";
                _webClient.Encoding = Encoding.UTF8;
                MemoryStream mem = new MemoryStream();
                DataContractJsonSerializer json_serializer = new DataContractJsonSerializer(typeof(BO.Common_BO));
                json_serializer.WriteObject(mem, bo);
                Stream outStream = new MemoryStream(_webClient.UploadData(MyStatic_Class._WebService_URL + "Get_Valid_User", "POST", mem.ToArray()));
                json_serializer = new DataContractJsonSerializer(typeof(BO.User_Access_BO));
                _user = json_serializer.ReadObject(outStream) as BO.User_Access_BO;
            }
            catch (Exception) { }
            return _user;
        }
        /// <summary>
        /// Sends the caller's LT_User_Access_BO unchanged to _web_api. Any failure gives an empty
        /// LT_User_Access_BO, so a rejected login and an unreachable service both come back as a
        /// blank user.
        /// </summary>
        public LT_User_Access_BO Get_LT_Valid_User_Login(LT_User_Access_BO bo)
        {
            LT_User_Access_BO _user = new LT_User_Access_BO();
            try
            {
                WebClient _webClient = new WebClient();
                _webClient.Headers["Content-type"] = "application/json";
                _webClient.Encoding = Encoding.UTF8;
                MemoryStream mem = new MemoryStream();
                DataContractJsonSerializer json_serializer = new DataContractJsonSerializer(typeof(BO.LT_User_Access_BO));
                json_serializer.WriteObject(mem, bo);
                Stream outStream = new MemoryStream(_webClient.UploadData(_web_api + "Get_LT_Valid_User_Login", "POST", mem.ToArray()));
                json_serializer = new DataContractJsonSerializer(typeof(BO.LT_User_Access_BO));
                _user = json_serializer.ReadObject(outStream) as BO.LT_User_Access_BO;
            }
            catch (Exception) { }
            return _user;
        }
        /// <summary>
        /// Same request, reply and failure handling as Get_LT_Valid_User_Login; only the endpoint
        /// name differs.
        /// </summary>
        public LT_User_Access_BO Get_LT_Valid_User(LT_User_Access_BO bo)
        {
            LT_User_Access_BO _user = new LT_User_Access_BO();
            try
            {
                WebClient _webClient = new WebClient();
                _webClient.Headers["Content-type"] = "application/json";
                _webClient.Encoding = Encoding.UTF8;
                MemoryStream mem = new MemoryStream();
                DataContractJsonSerializer json_serializer = new DataContractJsonSerializer(typeof(BO.LT_User_Access_BO));
                json_serializer.WriteObject(mem, bo);
                Stream outStream = new MemoryStream(_webClient.UploadData(_web_api + "Get_LT_Valid_User", "POST", mem.ToArray()));
                json_serializer = new DataContractJsonSerializer(typeof(BO.LT_User_Access_BO));
                _user = json_serializer.ReadObject(outStream) as BO.LT_User_Access_BO;
            }
            catch (Exception) { }
            return _user;
        }
        /// <summary>
        /// Same shape as the two checks above, aimed at the Backend endpoint on _web_api. The
        /// choice between the three is made only by which method the caller invokes.
        /// </summary>
        public LT_User_Access_BO Get_LT_Valid_User_Backend(LT_User_Access_BO bo)
        {
            LT_User_Access_BO _user = new LT_User_Access_BO();
            try
            {
                WebClient _webClient = new WebClient();
                _webClient.Headers["Content-type"] = "application/json";
                _webClient.Encoding = Encoding.UTF8;
                MemoryStream mem = new MemoryStream();
                DataContractJsonSerializer json_serializer = new DataContractJsonSerializer(typeof(BO.LT_User_Access_BO));
                json_serializer.WriteObject(mem, bo);
                Stream outStream = new MemoryStream(_webClient.UploadData(_web_api + "Get_LT_Valid_User_Backend", "POST", mem.ToArray()));
                json_serializer = new DataContractJsonSerializer(typeof(BO.LT_User_Access_BO));
                _user = json_serializer.ReadObject(outStream) as BO.LT_User_Access_BO;
            }
            catch (Exception) { }
            return _user;
        }
        /// <summary>
        /// Posts the caller's Common_BO and expects a JSON array of User_Access_BO. A non-array
        /// reply or an error status ends in the empty list created above.
        /// </summary>
        public List<User_Access_BO> Get_User_Access_Information(Common_BO bo)
        {
            List<User_Access_BO> _user_access_list = new List<User_Access_BO>();
            try
            {
                WebClient _webClient = new WebClient();
                _webClient.Headers["Content-type"] = "application/json";
                _webClient.Encoding = Encoding.UTF8;
                MemoryStream mem = new MemoryStream();
                DataContractJsonSerializer json_serializer = new DataContractJsonSerializer(typeof(BO.Common_BO));
                json_serializer.WriteObject(mem, bo);
                Stream outStream = new MemoryStream(_webClient.UploadData(MyStatic_Class._WebService_URL + "Get_User_Access_Information", "POST", mem.ToArray()));
                json_serializer = new DataContractJsonSerializer(typeof(List<User_Access_BO>));
                _user_access_list = json_serializer.ReadObject(outStream) as List<User_Access_BO>;
            }
            catch { }
            return _user_access_list;
        }
        /// <summary>
        /// Posts the whole LT_User_Access_BO as JSON. A new, failed Result_BO with the error's
        /// message comes back on failure, so callers must read the result fields rather than rely
        /// on an exception.
        /// </summary>
        public Result_BO Set_User_Password(LT_User_Access_BO bo)
        {
            Result_BO ret_obj = new Result_BO();
            try
            {
                WebClient _webClient = new WebClient();
                _webClient.Headers["Content-type"] = "application/json";
                _webClient.Encoding = Encoding.UTF8;
                MemoryStream mem = new MemoryStream();
                DataContractJsonSerializer json_serializer = new DataContractJsonSerializer(typeof(BO.LT_User_Access_BO));
                json_serializer.WriteObject(mem, bo);
                // Synchronous, unlike the async Result_BO saves in this class, so the caller's
                // thread waits for the service.
                Stream outStream = new MemoryStream(_webClient.UploadData(MyStatic_Class._WebService_URL + "Set_User_Password", "POST", mem.ToArray()));
                json_serializer = new DataContractJsonSerializer(typeof(BO.Result_BO));
                ret_obj = json_serializer.ReadObject(outStream) as BO.Result_BO;
            }
            catch (Exception ex) { ret_obj._Message = ex.Message; }
            return ret_obj;
        }
        /// <summary>
        /// GETs the given URI as text and returns "" on any failure, including a malformed string
        /// that makes the Uri constructor throw. An empty reply body and a failed request therefore
        /// return the same value.
        /// </summary>
        private async Task<String> FnHttpRequest(String strUri)
        {
            WebClient webClient = new WebClient();
            String strResultData = "";
            try
            {
                strResultData = await webClient.DownloadStringTaskAsync(new Uri(strUri));
            }
            catch { }
            finally
            {
                if (webClient != null) { webClient.Dispose(); webClient = null; }
            }
            return strResultData;
        }
        /// <summary>
        /// Posts the GPS info BO and reads a Result_BO. Failure handling matches Set_Company_Setup:
        /// the fresh Result_BO gets the exception message.
        /// </summary>
        public async Task<Result_BO> Set_LT_Location_Service_OFF_Ins(BO.LT_GPS_Info_BO bo)
        {
            BO.Result_BO ret_obj = new Result_BO();
            WebClient _webClient = new WebClient();
            try
            {
                _webClient.Headers["Content-type"] = "application/json";
                _webClient.Encoding = Encoding.UTF8;
                MemoryStream mem = new MemoryStream();
                DataContractJsonSerializer json_serializer = new DataContractJsonSerializer(typeof(BO.LT_GPS_Info_BO));
                json_serializer.WriteObject(mem, bo);
                Stream outStream = new MemoryStream(await _webClient.UploadDataTaskAsync(MyStatic_Class._WebService_URL + "Set_LT_Location_Service_OFF_Ins", "POST", mem.ToArray()));
                json_serializer = new DataContractJsonSerializer(typeof(BO.Result_BO));
                ret_obj = json_serializer.ReadObject(outStream) as BO.Result_BO;
            }
            catch (Exception ex) { ret_obj._Message = ex.Message; }
            finally
            {
                if (_webClient != null) { _webClient.Dispose(); _webClient = null; }
            }
            return ret_obj;
        }
        /// <summary>
        /// Posts an LT_Location_BO to the Backend tracking endpoint. The request type, reply type
        /// and error handling are the same as Set_LT_Location_Tracking_Ins_Upd_Del, so the two
        /// methods differ only in the endpoint name.
        /// </summary>
        public async Task<Result_BO> Set_LT_Location_Tracking_Ins_Upd_Del_Backend(BO.LT_Location_BO bo)
        {
            BO.Result_BO ret_obj = new Result_BO();
            WebClient _webClient = new WebClient();
            try
            {
                _webClient.Headers["Content-type"] = "application/json";
                _webClient.Encoding = Encoding.UTF8;
                MemoryStream mem = new MemoryStream();
                DataContractJsonSerializer json_serializer = new DataContractJsonSerializer(typeof(BO.LT_Location_BO));
                json_serializer.WriteObject(mem, bo);
                Stream outStream = new MemoryStream(await _webClient.UploadDataTaskAsync(MyStatic_Class._WebService_URL + "Set_LT_Location_Tracking_Ins_Upd_Del_Backend", "POST", mem.ToArray()));
                json_serializer = new DataContractJsonSerializer(typeof(BO.Result_BO));
                ret_obj = json_serializer.ReadObject(outStream) as BO.Result_BO;
            }
            catch (Exception ex) { ret_obj._Message = ex.Message; }
            finally
            {
                if (_webClient != null) { _webClient.Dispose(); _webClient = null; }
            }
            return ret_obj;
        }
        /// <summary>
        /// Non-Backend counterpart of the method above. Callers choose between them only by which
        /// server endpoint should receive the location record.
        /// </summary>
        public async Task<Result_BO> Set_LT_Location_Tracking_Ins_Upd_Del(BO.LT_Location_BO bo)
        {
            BO.Result_BO ret_obj = new Result_BO();
            WebClient _webClient = new WebClient();
            try
            {
                _webClient.Headers["Content-type"] = "application/json";
                _webClient.Encoding = Encoding.UTF8;
                MemoryStream mem = new MemoryStream();
                DataContractJsonSerializer json_serializer = new DataContractJsonSerializer(typeof(BO.LT_Location_BO));
                json_serializer.WriteObject(mem, bo);
                // Awaited upload. Its exceptions, such as an error status from the server, reach
                // the catch below, which stores the message in the fresh Result_BO.
                Stream outStream = new MemoryStream(await _webClient.UploadDataTaskAsync(MyStatic_Class._WebService_URL + "Set_LT_Location_Tracking_Ins_Upd_Del", "POST", mem.ToArray()));
                json_serializer = new DataContractJsonSerializer(typeof(BO.Result_BO));
                ret_obj = json_serializer.ReadObject(outStream) as BO.Result_BO;
            }
            catch (Exception ex) { ret_obj._Message = ex.Message; }
            finally
            {
                if (_webClient != null) { _webClient.Dispose(); _webClient = null; }
            }
            return ret_obj;
        }
    }
}
