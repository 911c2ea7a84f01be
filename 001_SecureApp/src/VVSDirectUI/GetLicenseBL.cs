/*
 * Client for a licensing web service whose base address the constructor copies into the shared
 * GblVal.baseurl. The query and update methods send an HTTP GET to baseurl + "/" + operation + "/"
 * + arguments, read the first int or string element of the XML reply and return its text, or a
 * fallback chosen per method when anything fails. The registration methods fill a direktdata
 * object, serialize it with DataContractSerializer and POST it as XML; they store the first string
 * element of the reply in a field that callers read afterwards through ProductKey or
 * SaveAuthCodeResult, with a reason in ErrorLog on failure. Each call first runs the DNS probe in
 * IsNetworkAvailable. GetDummyKey sends a fixed sample request, logs the round-trip time and
 * raises GblVal.ThreadCompleted.
 */
using System;
using System.Net;
using System.Linq;
using System.Text;
using System.Xml;
using System.Windows.Forms;
using System.IO;
using System.Runtime.Serialization;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.ServiceModel.Description;
using VVSdirektUI;

namespace VVSDirectUI
{
    /// <summary>
    /// Holds the results of the last registration call on the instance itself, so a caller must
    /// read ProductKey, SaveAuthCodeResult or ErrorLog after a call and before the next one, which
    /// overwrites them.
    /// </summary>
    public class GetLicenseBL
    {   
        /// <summary>
        /// Set from the reply's first string element by GetKey and by both GetAuthCode overloads;
        /// the GetAuthCode overloads reset it to empty first, GetKey does not.
        /// </summary>
        private string _produckey;
        /// <summary>
        /// Filled only by the SaveAuthCode overloads, which clear it to empty before they send
        /// anything.
        /// </summary>
        private string _saveauthcoderesult;
        /// <summary>
        /// Failure text from the registration methods: either a fixed message or, in the catch
        /// blocks of GetAuthCode and SaveAuthCode, that message followed by the exception text.
        /// </summary>
        private string _errorlog;
        //Check site is online
        private string _siteErrorlog;
        /// <summary>
        /// Read-only views of the result fields; they never trigger a call, so they return whatever
        /// the most recent registration method left behind.
        /// </summary>
        public string ProductKey { get { return _produckey; } }
        public string SaveAuthCodeResult { get { return _saveauthcoderesult; } }
        public string ErrorLog { get { return _errorlog; } }
        /// <summary>
        /// Every instance re-reads the base address into a static that all URL building below
        /// depends on, so creating any instance also changes the address seen by other instances.
        /// </summary>
        public GetLicenseBL()
        {
            GblVal.baseurl = GblVal.WebServiceBaseUrl();
        }
       
        #region  "getisactive,gettotaldays,getminregdate,getdaysleft"
        /// <summary>
        /// Asks the service for the active state of a serial key and returns the text of the first
        /// int element. Every failure returns "0": no connection, a download error, unparsable XML
        /// or a reply without an int element.
        /// </summary>
        public string getisactive(string serialkey)
        {
            try
            {
                // A new WebClient is made per call, so headers set here never carry over to other
                // methods.
                WebClient client = new WebClient();
                client.Headers.Add("user-agent", "Mozilla/4.0 (compatible; MSIE 6.0; Windows NT 5.2; .NET CLR 1.0.3705;)");
                // The serial key is inserted into the path exactly as passed, e.g. baseurl +
                // "/getisactive/AB12-CD34" for key "AB12-CD34".
                string url = GblVal.baseurl + "/getisactive" + "/" + serialkey;
                // The DNS probe runs before the download; only this path shows a message box,
                // while later failures are logged quietly and return the same fallback.
                bool isnet = IsNetworkAvailable();
                if (!isnet)
                {
                    MessageBox.Show("Datorn saknar internet anslutning. \nAnslut till dator till internet och försök igen.");
                    return "0";
                }
                // DownloadString blocks the calling thread until the reply arrives or fails.
                string result = client.DownloadString(new Uri(url));
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(result);
                // GetElementsByTagName matches by local name across the whole document, so a reply
                // like <int xmlns="...">1</int> yields "1" no matter which namespace it carries.
                XmlNodeList statusNode = doc.GetElementsByTagName("int");
                // With no int element in the reply this throws, and the catch returns the
                // fallback.
                return statusNode[0].InnerXml;

            }
            catch (Exception iex)
            {
                // The exception message and stack trace go through GblVal.AppendLog; nothing is
                // shown to the user.
                GblVal.AppendLog("error in get totaldays " + iex.Message + "  " + iex.StackTrace);
                return "0";
            }
        }

        #region edited for multiple authcode for single userdetails in 5.1.19
        /// <summary>
        /// Same GET pattern, for the license type of a key. "-1" is the fallback on every failure,
        /// which keeps it apart from any non-negative type the service returns.
        /// </summary>
        public string getlicensetype(string serialkey)
        {
            try
            {
                WebClient client = new WebClient();
                client.Headers.Add("user-agent", "Mozilla/4.0 (compatible; MSIE 6.0; Windows NT 5.2; .NET CLR 1.0.3705;)");
                string url = GblVal.baseurl + "/getlicensetype" + "/" + serialkey;
                bool isnet = IsNetworkAvailable();
                if (!isnet)
                {
                    MessageBox.Show("Datorn saknar internet anslutning. \nAnslut till dator till internet och försök igen.");
                    // Returns the same value as the catch block, so callers cannot tell a missing
                    // connection from a service error.
                    return "-1";
                }
                string result = client.DownloadString(new Uri(url));
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(result);
                XmlNodeList statusNode = doc.GetElementsByTagName("int");
                return statusNode[0].InnerXml;

            }
            catch (Exception iex)
            {
                GblVal.AppendLog("error in get getlicensetype " + iex.Message + "  " + iex.StackTrace);
                return "-1";
            }
        }
        #endregion
        /// <summary>
        /// Checks that the service answers with data rather than a web page, by calling
        /// gettotaldays with a fixed key. It skips the DNS probe and shows no message.
        /// </summary>
        public bool IsAddressAvailable()
        {
            try
            {
                // A fixed key is used because only the form of the reply matters here, not its
                // value.
                string serialkey = "XXXX-XXXX-XXXX-XXXX-XXXX";//SERIALKEY
                string url = GblVal.baseurl + "/gettotaldays" + "/" + serialkey;
                WebClient client = new WebClient();
                client.Headers.Add("user-agent", "Mozilla/4.0 (compatible; MSIE 6.0; Windows NT 5.2; .NET CLR 1.0.3705;)");
                // The string overload of DownloadString is used here; the other methods wrap the
                // URL in a Uri first.
                string result = client.DownloadString(url);
                // A reply that contains "!DOCTYPE" is treated as an HTML page, such as a server
                // error page, and counts as unavailable; any other text, XML or not, counts as
                // available, and any exception counts as unavailable.
                if (result.Contains("!DOCTYPE"))
                {
                    return false;
                }
                else
                {
                    return true;
                }

            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// GET on the export operation for a key, returning the first int element's text, or
        /// "error" on any failure.
        /// </summary>
        public string export(string serialkey)
        {
            try
            {
                WebClient client = new WebClient();
                client.Headers.Add("user-agent", "Mozilla/4.0 (compatible; MSIE 6.0; Windows NT 5.2; .NET CLR 1.0.3705;)");
                string url = GblVal.baseurl + "/export" + "/" + serialkey;
                bool isnet = IsNetworkAvailable();
                if (!isnet)
                {
                    MessageBox.Show("Datorn saknar internet anslutning. \nAnslut till dator till internet och försök igen.");
                    return "error";
                }
                string result = client.DownloadString(new Uri(url));
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(result);
                XmlNodeList statusNode = doc.GetElementsByTagName("int");
                return statusNode[0].InnerXml;

            }
            catch (Exception iex)
            {
                GblVal.AppendLog("error in get totaldays " + iex.Message + "  " + iex.StackTrace);
                return "error";
            }
        }




        /// <summary>
        /// Sends the new total day count for a key as a second path segment and returns the
        /// service's int reply, or "error" on any failure.
        /// </summary>
        public string updatetotaldays(string serialkey, string totaldays)
        {
            try
            {
                WebClient client = new WebClient();
                client.Headers.Add("user-agent", "Mozilla/4.0 (compatible; MSIE 6.0; Windows NT 5.2; .NET CLR 1.0.3705;)");
                // Both values go into the path as given, e.g. key "AB12" and totaldays "60" give
                // baseurl + "/updatetotaldays/AB12/60".
                string url = GblVal.baseurl + "/updatetotaldays" + "/" + serialkey + "/" + totaldays;
                bool isnet = IsNetworkAvailable();
                if (!isnet)
                {
                    MessageBox.Show("Datorn saknar internet anslutning. \nAnslut till dator till internet och försök igen.");
                    return "error";
                }
                string result = client.DownloadString(new Uri(url));
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(result);
                XmlNodeList statusNode = doc.GetElementsByTagName("int");
                return statusNode[0].InnerXml;

            }
            catch (Exception iex)
            {
                GblVal.AppendLog("error in get totaldays " + iex.Message + "  " + iex.StackTrace);
                return "error";
            }
        }

        /// <summary>
        /// Returns the total days for a key from the first int element of the reply.
        /// </summary>
        public string gettotaldays(string serialkey)
        {
            try
            {
                WebClient client = new WebClient();
                client.Headers.Add("user-agent", "Mozilla/4.0 (compatible; MSIE 6.0; Windows NT 5.2; .NET CLR 1.0.3705;)");
                string url = GblVal.baseurl + "/gettotaldays" + "/" + serialkey;
                bool isnet = IsNetworkAvailable();
                if (!isnet)
                {
                    MessageBox.Show("Datorn saknar internet anslutning. \nAnslut till dator till internet och försök igen.");
                    // The fallback here is "30", not "0", so a caller computing a period without
                    // the service gets 30 days rather than none; the catch returns the same value.
                    return "30";
                }
                string result = client.DownloadString(new Uri(url));
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(result);
                XmlNodeList statusNode = doc.GetElementsByTagName("int");
                return statusNode[0].InnerXml;

            }
            catch (Exception iex)
            {
                GblVal.AppendLog("error in get totaldays " + iex.Message + "  " + iex.StackTrace);
                return "30";
            }
        }
        /// <summary>
        /// Returns the first string element's text from the getminregdate operation; the reply is
        /// read as a string element, unlike the int replies above.
        /// </summary>
        public string getminregdate(string serialkey)
        {
            try
            {
                WebClient client = new WebClient();
                client.Headers.Add("user-agent", "Mozilla/4.0 (compatible; MSIE 6.0; Windows NT 5.2; .NET CLR 1.0.3705;)");
                string url = GblVal.baseurl + "/getminregdate" + "/" + serialkey;
                bool isnet = IsNetworkAvailable();
                if (!isnet)
                {
                    MessageBox.Show("Datorn saknar internet anslutning. \nAnslut till dator till internet och försök igen.");
                    // The fallback is today's local date in the "dd-MM-yyyy" form, e.g.
                    // "05-03-2024", so callers parsing the result need that format to handle this
                    // case.
                    return System.DateTime.Now.ToString("dd-MM-yyyy");
                }
                string result = client.DownloadString(new Uri(url));
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(result);
                // The service reply is passed through without parsing, so its date format is
                // whatever the service returns and may differ from the fallback's form.
                XmlNodeList statusNode = doc.GetElementsByTagName("string");
                return statusNode[0].InnerXml;

            }
            catch (Exception iex)
            {
                GblVal.AppendLog("error in get minimum date " + iex.Message + "  " + iex.StackTrace);
                return System.DateTime.Now.ToString("dd-MM-yyyy");
            }
        }
        /// <summary>
        /// Returns the remaining days for a key from the first int element, or "0" on any failure,
        /// so a failed lookup looks like no days left.
        /// </summary>
        public string getdaysleft(string serialkey)
        {
            try
            {
                WebClient client = new WebClient();
                client.Headers.Add("user-agent", "Mozilla/4.0 (compatible; MSIE 6.0; Windows NT 5.2; .NET CLR 1.0.3705;)");
                string url = GblVal.baseurl + "/getdaysleft" + "/" + serialkey;
                bool isnet = IsNetworkAvailable();
                if (!isnet)
                {
                    MessageBox.Show("Datorn saknar internet anslutning. \nAnslut till dator till internet och försök igen.");
                    return "0";
                }
                string result = client.DownloadString(new Uri(url));
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(result);
                XmlNodeList statusNode = doc.GetElementsByTagName("int");
                return statusNode[0].InnerXml;

            }
            catch (Exception iex)
            {
                GblVal.AppendLog("error in get minimum date " + iex.Message + "  " + iex.StackTrace);
                return "0";
            }
        }
        /// <summary>
        /// Asks getupgradedserialkey4xy for a replacement key and returns the first string
        /// element's text.
        /// </summary>
        public string getUpgradedSerialKey4xy(string serialkey)
        {
            try
            {
                WebClient client = new WebClient();
                client.Headers.Add("user-agent", "Mozilla/4.0 (compatible; MSIE 6.0; Windows NT 5.2; .NET CLR 1.0.3705;)");
                string url = GblVal.baseurl + "/getupgradedserialkey4xy" + "/" + serialkey;
                bool isnet = IsNetworkAvailable();
                if (!isnet)
                {
                    MessageBox.Show("Datorn saknar internet anslutning. \nAnslut till dator till internet och försök igen.");
                    // On failure the key passed in is returned unchanged, so a caller can always
                    // use the result as a key.
                    return serialkey;
                }
                string result = client.DownloadString(new Uri(url));
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(result);
                XmlNodeList statusNode = doc.GetElementsByTagName("string");
                return statusNode[0].InnerXml;

            }
            catch (Exception iex)
            {
                GblVal.AppendLog("error in get upgraded serial key " + iex.Message + "  " + iex.StackTrace);
                return serialkey;
            }
        }
        /// <summary>
        /// Same as getUpgradedSerialKey4xy but on the getupgradedserialkey operation; the fallback
        /// is again the input key.
        /// </summary>
        public string getUpgradedSerialKey(string serialkey)
        {
            try
            {
                WebClient client = new WebClient();
                client.Headers.Add("user-agent", "Mozilla/4.0 (compatible; MSIE 6.0; Windows NT 5.2; .NET CLR 1.0.3705;)");
                string url = GblVal.baseurl + "/getupgradedserialkey" + "/" + serialkey;
                bool isnet = IsNetworkAvailable();
                if (!isnet)
                {
                    MessageBox.Show("Datorn saknar internet anslutning. \nAnslut till dator till internet och försök igen.");
                    return serialkey;
                }
                string result = client.DownloadString(new Uri(url));
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(result);
                XmlNodeList statusNode = doc.GetElementsByTagName("string");
                return statusNode[0].InnerXml;

            }
            catch (Exception iex)
            {
                GblVal.AppendLog("error in get upgraded serial key " + iex.Message + "  " + iex.StackTrace);
                return serialkey;
            }
        }
        #region edited for multiple authcode for single userdetails in 5.1.19
        /// <summary>
        /// Returns the first string element from getsubscriptions for the key, with an empty string
        /// for every failure case.
        /// </summary>
        public string getSubscriptions(string serialkey)
        {
            try
            {
                WebClient client = new WebClient();
                client.Headers.Add("user-agent", "Mozilla/4.0 (compatible; MSIE 6.0; Windows NT 5.2; .NET CLR 1.0.3705;)");
                string url = GblVal.baseurl + "/getsubscriptions" + "/" + serialkey;
                bool isnet = IsNetworkAvailable();
                if (!isnet)
                {
                    MessageBox.Show("Datorn saknar internet anslutning. \nAnslut till dator till internet och försök igen.");
                    // An empty string is also what an empty string element in the reply gives, so
                    // callers cannot tell the two apart.
                    return string.Empty;
                }
                string result = client.DownloadString(new Uri(url));
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(result);
                XmlNodeList statusNode = doc.GetElementsByTagName("string");
                return statusNode[0].InnerXml;

            }
            catch (Exception iex)
            {
                GblVal.AppendLog("error in get subscription details " + iex.Message + "  " + iex.StackTrace);
                return string.Empty;
            }
        }
        /// <summary>
        /// GET on getsubscriptionsversion; parsing and the empty-string fallback match
        /// getSubscriptions.
        /// </summary>
        public string getSubscriptionsVersion(string serialkey)
        {
            try
            {
                WebClient client = new WebClient();
                client.Headers.Add("user-agent", "Mozilla/4.0 (compatible; MSIE 6.0; Windows NT 5.2; .NET CLR 1.0.3705;)");
                string url = GblVal.baseurl + "/getsubscriptionsversion" + "/" + serialkey;
                bool isnet = IsNetworkAvailable();
                if (!isnet)
                {
                    MessageBox.Show("Datorn saknar internet anslutning. \nAnslut till dator till internet och försök igen.");
                    return string.Empty;
                }
                string result = client.DownloadString(new Uri(url));
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(result);
                XmlNodeList statusNode = doc.GetElementsByTagName("string");
                return statusNode[0].InnerXml;

            }
            catch (Exception iex)
            {
                GblVal.AppendLog("error in get subscription details " + iex.Message + "  " + iex.StackTrace);
                return string.Empty;
            }
        }
        /// <summary>
        /// Sends a status for a key as a second path segment and returns the first string element
        /// of the reply, or an empty string on failure.
        /// </summary>
        public string updateSubscriptions(string serialkey, string status)
        {
            try
            {
                WebClient client = new WebClient();
                client.Headers.Add("user-agent", "Mozilla/4.0 (compatible; MSIE 6.0; Windows NT 5.2; .NET CLR 1.0.3705;)");
                // The status is put into the path as given, so it must already be a valid path
                // segment.
                string url = GblVal.baseurl + "/updatesubscriptions" + "/" + serialkey + "/" + status;
                bool isnet = IsNetworkAvailable();
                if (!isnet)
                {
                    MessageBox.Show("Datorn saknar internet anslutning. \nAnslut till dator till internet och försök igen.");
                    return string.Empty;
                }
                string result = client.DownloadString(new Uri(url));
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(result);
                XmlNodeList statusNode = doc.GetElementsByTagName("string");
                return statusNode[0].InnerXml;

            }
            catch (Exception iex)
            {
                GblVal.AppendLog("error in updatesubscriptions status " + iex.Message + "  " + iex.StackTrace);
                return string.Empty;
            }
        }

        #endregion
        #endregion
        #region "P R I V A T E    M E T H O D S"
        /// <summary>
        /// Registers the user and device by POSTing a serialized direktdata to getproductkey and
        /// stores the first string element of the reply in _produckey. Returns true only when such
        /// an element exists; false leaves a reason in _errorlog. Neither field is cleared at the
        /// start, so a failed call keeps the previous ProductKey and a successful one keeps the
        /// previous ErrorLog.
        /// </summary>
        public bool GetKey(string companyname, string email, string phone, string address, string productname, string username, string hardware, string serialkey, string macaddress)
        {
            // retvalue starts false and is set once on each path, so there is a single return at
            // the end.
            bool retvalue = false;
            try
            {
                WebClient gateway = new WebClient();
                string URL = GblVal.baseurl + "/" + "getproductkey";
                // Construct the data content to transferred to the server
                direktdata bdata = new direktdata();
                bdata.ProductName = productname;
                bdata.HardwareSerial = hardware;
                bdata.SerialKey = serialkey;
                bdata.MACAddress = macaddress;
                bdata.Password = "YOUR_SERVICE_PASSWORD";
                bdata.UserName = username;
                // The application code is the part of the key before the first '-', e.g. "6000"
                // from "6000-ABCD-EF12"; a key without '-' is used whole, and a null key throws
                // and ends in the catch.
                bdata.ApplicationCode = serialkey.Split(new char[] { '-' }).First();
                bdata.CompanyName = companyname;
                bdata.Email = email;
                bdata.Phone = phone;
                bdata.Address = address;
                direktdata data = bdata;
                // DataContractSerializer writes the data contract XML of direktdata, so the
                // element names and order come from that type's definition.
                DataContractSerializer ser = new DataContractSerializer(typeof(direktdata));
                MemoryStream memblock = new MemoryStream();
                ser.WriteObject(memblock, data);
                // Decodes the stream's bytes as UTF-8 to get the XML text that UploadString will
                // send.
                string xmlstring = Encoding.UTF8.GetString(memblock.ToArray(), 0, (int)memblock.Length);

                // The body is labelled application/xml to match the serialized direktdata.
                gateway.Headers[System.Net.HttpRequestHeader.ContentType] = "application/xml";
                // Makes UploadString encode the body as UTF-8 and decode the reply the same way,
                // matching the decoding above.
                gateway.Encoding = Encoding.UTF8;
                // The whole payload is built before the DNS probe, so a missing connection still
                // costs the serialization but sends nothing.
                bool isnet = IsNetworkAvailable();
                if (!isnet)
                {
                    _errorlog = "Datorn saknar internet anslutning.";
                    retvalue = false;
                }
                else
                {

                    // UploadString blocks until the service answers; an HTTP error status throws
                    // and ends in the catch.
                    string response = gateway.UploadString(new Uri(URL), "POST", xmlstring);

                    XmlDocument doc = new XmlDocument();
                    doc.LoadXml(response);
                    XmlNodeList statusNode = doc.GetElementsByTagName("string");
                    // A reply without any string element is kept apart from transport errors by
                    // its own message.
                    if (statusNode.Count != 0)
                    {
                        _produckey = statusNode[0].InnerXml;
                        retvalue = true;
                    }
                    else
                    {
                        _errorlog = "Error while getting registeration result";
                        retvalue = false;
                    }
                }
            }
            catch (Exception)
            {
                // Every exception, including XML parse errors and a null serial key, is reported
                // with the same no-connection text and no exception detail.
                _errorlog = "Datorn saknar internet anslutning.";
                retvalue = false;
            }
            return retvalue;
        }
        /// <summary>
        /// Requests an auth code by POSTing a direktdata that also carries the version to
        /// getauthcode. The result goes into _produckey, so callers read it through ProductKey;
        /// both fields are cleared first, so after a false return ProductKey is empty.
        /// </summary>
        public bool GetAuthCode(string companyname, string email, string phone, string address, string productname, string username, string hardware, string serialkey, string macaddress, string version)
        {
            _errorlog = string.Empty;
            _produckey = string.Empty;
            try
            {
                WebClient gateway = new WebClient();
                string URL = GblVal.baseurl + "/" + "getauthcode";
                // Construct the data content to transferred to the server
                direktdata bdata = new direktdata();
                bdata.ProductName = productname;
                bdata.HardwareSerial = hardware;
                bdata.SerialKey = serialkey;
                bdata.MACAddress = macaddress;
                bdata.Password = "YOUR_SERVICE_PASSWORD";
                bdata.UserName = username;
                bdata.ApplicationCode = serialkey.Split(new char[] { '-' }).First();
                bdata.CompanyName = companyname;
                bdata.Email = email;
                bdata.Phone = phone;
                bdata.Address = address;
                // Version is the only field this overload sets beyond the nine-parameter overload.
                bdata.Version = version;
                direktdata data = bdata;
                DataContractSerializer ser = new DataContractSerializer(typeof(direktdata));
                MemoryStream memblock = new MemoryStream();
                ser.WriteObject(memblock, data);
                string xmlstring = Encoding.UTF8.GetString(memblock.ToArray(), 0, (int)memblock.Length);

                gateway.Headers[System.Net.HttpRequestHeader.ContentType] = "application/xml";
                gateway.Encoding = Encoding.UTF8;
                bool isnet = IsNetworkAvailable();
                if (!isnet)
                {
                    _errorlog = "Datorn saknar internet anslutning.";
                    return false;

                }
                // Unlike GetKey, each outcome returns directly instead of going through a result
                // variable.
                string response = gateway.UploadString(new Uri(URL), "POST", xmlstring);

                XmlDocument doc = new XmlDocument();
                doc.LoadXml(response);
                XmlNodeList statusNode = doc.GetElementsByTagName("string");
                if (statusNode.Count != 0)
                {
                    _produckey = statusNode[0].InnerXml;
                    return true;
                }
                else
                {
                    _errorlog = "Error while getting registeration result";
                    return false;
                }

            }
            catch (Exception ex)
            {
                // The exception message is appended, so ErrorLog tells apart failures that GetKey
                // would report with the same text.
                _errorlog = "Datorn saknar internet anslutning. " + ex.Message;
                return false;
            }


        }

        /// <summary>
        /// Saves an auth code for the user and device by POSTing direktdata, with AuthCode and
        /// Version set, to saveauthcode. The reply's first string element goes into
        /// _saveauthcoderesult and is read through SaveAuthCodeResult; ProductKey is not touched.
        /// </summary>
        public bool SaveAuthCode(string companyname, string email, string phone, string address, string productname, string username, string hardware, string serialkey, string macaddress, string authcode, string version)
        {
            _errorlog = string.Empty;
            // Both output fields are cleared so a false return never leaves an earlier result
            // visible.
            _saveauthcoderesult = string.Empty;
            try
            {
                WebClient gateway = new WebClient();
                string URL = GblVal.baseurl + "/" + "saveauthcode";
                // Construct the data content to transferred to the server
                direktdata bdata = new direktdata();
                bdata.ProductName = productname;
                bdata.HardwareSerial = hardware;
                bdata.SerialKey = serialkey;
                bdata.MACAddress = macaddress;
                bdata.Password = "YOUR_SERVICE_PASSWORD";
                bdata.UserName = username;
                bdata.ApplicationCode = serialkey.Split(new char[] { '-' }).First();
                bdata.CompanyName = companyname;
                bdata.Email = email;
                bdata.Phone = phone;
                bdata.Address = address;
                // AuthCode and Version are the only values this call adds on top of the
                // registration fields.
                bdata.AuthCode = authcode;
                bdata.Version = version;
                direktdata data = bdata;
                DataContractSerializer ser = new DataContractSerializer(typeof(direktdata));
                MemoryStream memblock = new MemoryStream();
                ser.WriteObject(memblock, data);
                string xmlstring = Encoding.UTF8.GetString(memblock.ToArray(), 0, (int)memblock.Length);

                gateway.Headers[System.Net.HttpRequestHeader.ContentType] = "application/xml";
                gateway.Encoding = Encoding.UTF8;
                bool isnet = IsNetworkAvailable();
                if (!isnet)
                {
                    _errorlog = "Datorn saknar internet anslutning.";
                    return false;

                }
                string response = gateway.UploadString(new Uri(URL), "POST", xmlstring);

                XmlDocument doc = new XmlDocument();
                doc.LoadXml(response);
                XmlNodeList statusNode = doc.GetElementsByTagName("string");
                if (statusNode.Count != 0)
                {
                    // True means only that the reply had a string element; what its text means is
                    // left to the caller.
                    _saveauthcoderesult = statusNode[0].InnerXml;
                    return true;
                }
                else
                {
                    _errorlog = "Error while getting registeration result";
                    return false;
                }

            }
            catch (Exception ex)
            {
                _errorlog = "Datorn saknar internet anslutning. " + ex.Message;
                return false;
            }


        }

        #region edited for multiple authcode for single userdetails in 5.1.19
        /// <summary>
        /// Overload of GetAuthCode without a version: Version is never assigned, so the direktdata
        /// carries whatever default that member has. Everything else, including clearing the fields
        /// and the error texts, matches the ten-parameter overload.
        /// </summary>
        public bool GetAuthCode(string companyname, string email, string phone, string address, string productname, string username, string hardware, string serialkey, string macaddress)
        {
            _errorlog = string.Empty;
            _produckey = string.Empty;
            try
            {
                WebClient gateway = new WebClient();
                string URL = GblVal.baseurl + "/" + "getauthcode";
                // Construct the data content to transferred to the server
                direktdata bdata = new direktdata();
                bdata.ProductName = productname;
                bdata.HardwareSerial = hardware;
                bdata.SerialKey = serialkey;
                bdata.MACAddress = macaddress;
                bdata.Password = "YOUR_SERVICE_PASSWORD";
                bdata.UserName = username;
                bdata.ApplicationCode = serialkey.Split(new char[] { '-' }).First();
                bdata.CompanyName = companyname;
                bdata.Email = email;
                bdata.Phone = phone;
                bdata.Address = address;
                direktdata data = bdata;
                DataContractSerializer ser = new DataContractSerializer(typeof(direktdata));
                MemoryStream memblock = new MemoryStream();
                ser.WriteObject(memblock, data);
                string xmlstring = Encoding.UTF8.GetString(memblock.ToArray(), 0, (int)memblock.Length);

                gateway.Headers[System.Net.HttpRequestHeader.ContentType] = "application/xml";
                gateway.Encoding = Encoding.UTF8;
                bool isnet = IsNetworkAvailable();
                if (!isnet)
                {
                    _errorlog = "Datorn saknar internet anslutning.";
                    return false;

                }
                string response = gateway.UploadString(new Uri(URL), "POST", xmlstring);

                XmlDocument doc = new XmlDocument();
                doc.LoadXml(response);
                XmlNodeList statusNode = doc.GetElementsByTagName("string");
                if (statusNode.Count != 0)
                {
                    _produckey = statusNode[0].InnerXml;
                    return true;
                }
                else
                {
                    _errorlog = "Error while getting registeration result";
                    return false;
                }

            }
            catch (Exception ex)
            {
                _errorlog = "Datorn saknar internet anslutning. " + ex.Message;
                return false;
            }


        }

        /// <summary>
        /// Overload of SaveAuthCode without a version; AuthCode is sent, Version keeps its default,
        /// and the result handling is the same as the other overload.
        /// </summary>
        public bool SaveAuthCode(string companyname, string email, string phone, string address, string productname, string username, string hardware, string serialkey, string macaddress, string authcode)
        {
            _errorlog = string.Empty;
            _saveauthcoderesult = string.Empty;
            try
            {
                WebClient gateway = new WebClient();
                string URL = GblVal.baseurl + "/" + "saveauthcode";
                // Construct the data content to transferred to the server
                direktdata bdata = new direktdata();
                bdata.ProductName = productname;
                bdata.HardwareSerial = hardware;
                bdata.SerialKey = serialkey;
                bdata.MACAddress = macaddress;
                bdata.Password = "YOUR_SERVICE_PASSWORD";
                bdata.UserName = username;
                bdata.ApplicationCode = serialkey.Split(new char[] { '-' }).First();
                bdata.CompanyName = companyname;
                bdata.Email = email;
                bdata.Phone = phone;
                bdata.Address = address;
                bdata.AuthCode = authcode;
                direktdata data = bdata;
                DataContractSerializer ser = new DataContractSerializer(typeof(direktdata));
                MemoryStream memblock = new MemoryStream();
                ser.WriteObject(memblock, data);
                string xmlstring = Encoding.UTF8.GetString(memblock.ToArray(), 0, (int)memblock.Length);

                gateway.Headers[System.Net.HttpRequestHeader.ContentType] = "application/xml";
                gateway.Encoding = Encoding.UTF8;
                bool isnet = IsNetworkAvailable();
                if (!isnet)
                {
                    _errorlog = "Datorn saknar internet anslutning.";
                    return false;

                }
                string response = gateway.UploadString(new Uri(URL), "POST", xmlstring);

                XmlDocument doc = new XmlDocument();
                doc.LoadXml(response);
                XmlNodeList statusNode = doc.GetElementsByTagName("string");
                if (statusNode.Count != 0)
                {
                    _saveauthcoderesult = statusNode[0].InnerXml;
                    return true;
                }
                else
                {
                    _errorlog = "Error while getting registeration result";
                    return false;
                }

            }
            catch (Exception ex)
            {
                _errorlog = "Datorn saknar internet anslutning. " + ex.Message;
                return false;
            }


        }

        #endregion
        /// <summary>
        /// Treats the connection as available when the DNS name of a public host resolves; it does
        /// not contact the licensing service itself, and any exception, for example no DNS server,
        /// gives false.
        /// </summary>
        public bool IsNetworkAvailable()
        {
            try
            {
                // Only the lookup matters; the addresses returned are thrown away.
                System.Net.Dns.GetHostByName("www.google.com");
                return true;
            }
            catch
            {
                return false;
            }
        }

        //Check site is online
        internal bool isSiteOnline(string url)
        {
            // Starts true and turns false only when fetching the metadata throws.
            bool isOnline = true;
            try
            {
                // Requests the service's metadata over HTTP GET; a service that answers but
                // exposes no metadata also counts as offline here.
                MetadataExchangeClient mexClient = new MetadataExchangeClient(new Uri(url), MetadataExchangeClientMode.HttpGet);
                MetadataSet metaData = mexClient.GetMetadata();
            }
            catch (Exception ex)
            {
                // Message and stack trace are kept in _siteErrorlog, which has no public property
                // in this class.
                _siteErrorlog = ex.Message + " " + ex.StackTrace;
                isOnline = false;
            }
            return isOnline;
        }

        #endregion
        /// <summary>
        /// Sends one fixed sample registration to getauthcode, logs the raw reply and the elapsed
        /// time, and sets GblVal.ThreadCompleted on both the success and the failure path, so
        /// whatever watches that flag is released either way.
        /// </summary>
        public void GetDummyKey()
        {
            try
            {
                // TickCount is in milliseconds since system start and is stored as double for the
                // time arithmetic below.
                double st = System.Environment.TickCount;
                WebClient gateway = new WebClient();
                string URL = GblVal.baseurl + "/" + "getauthcode";
                // All fields are fixed sample values, so the reply depends only on the service,
                // not on the user's data.
                direktdata data = new direktdata() { ProductName = "AutoCAD 2013 - English", HardwareSerial = "2020202020202020202020205235354150325930", SerialKey = "XXXX-XXXX-XXXX-XXXX-XXXX", MACAddress = string.Empty, Password = "YOUR_SERVICE_PASSWORD", UserName = "testuser", ApplicationCode = "6000", CompanyName = "Example Company", Email = "user@mail.example", Phone = "0000000000", Address = "Example City" };
                DataContractSerializer ser = new DataContractSerializer(typeof(direktdata));
                MemoryStream memblock = new MemoryStream();
                ser.WriteObject(memblock, data);
                string xmlstring = Encoding.UTF8.GetString(memblock.ToArray(), 0, (int)memblock.Length);

                gateway.Headers[System.Net.HttpRequestHeader.ContentType] = "application/xml";
                //Check site is online
                bool isOnline = isSiteOnline(GblVal.baseurl);
                // isSiteOnline and IsNetworkAvailable both run before the upload, so their
                // metadata fetch and DNS lookup fall inside the measured time.
                bool isnet = IsNetworkAvailable();
                // Encoding is left at WebClient's default here, unlike the registration methods,
                // which set UTF-8.
                var response = gateway.UploadString(new Uri(URL), "POST", xmlstring);
                double et = System.Environment.TickCount;
                // Dividing the millisecond difference by 1000 gives seconds: st 1000 and et 3500
                // give 2500 / 1000 = 2.5.
                double diffms = Math.Floor(et - st) * 1.0 / 1000;

                // The whole reply text is logged unparsed, followed by the elapsed seconds rounded
                // to four decimals.
                GblVal.AppendLog("Result : " + response + " in " + Math.Round(diffms, 4));
                GblVal.ThreadCompleted = true;
            }
            catch (Exception ex)
            {
                GblVal.AppendLog("Error : Line No.406 GetDummyKey() " + ex.Message + " " + ex.StackTrace);
                // The flag is set here too, so a failure never leaves a waiting thread blocked on
                // it.
                GblVal.ThreadCompleted = true;
            }

        }


    }
}
