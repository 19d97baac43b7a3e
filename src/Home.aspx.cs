/*
 * Clears the session, decrypts the code and CRN from the query string, posts them as JSON to a
 * token validation endpoint, and on success stores the returned app id and key and redirects the
 * browser to an authorization URL built from the response. A service-side failure shows the
 * returned error message in the label. An exception logs the operation with a masked payload and
 * shows the exception text. GetToken posts the configured app credentials, client IP and the
 * session CRN to a token endpoint and stores the returned token, so it depends on Page_Load having
 * set Session["CRN"].
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Net;
using DigiLockerApp;
using System.Web.Script.Serialization;
using Newtonsoft.Json;
using System.Data.OracleClient;

namespace DigiLockerApp
{
    public partial class Home : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {

            string Operation_name = "DigiLockerApp-ValidateToken";
            string Payload = string.Empty;
            string ExceptionMsg = string.Empty;
            string ExceptionFlag = string.Empty;
            // Every key is reset before anything else, so a request with missing or bad parameters
            // leaves them all null instead of keeping values from an earlier visit in the same
            // session.
            Session["CRN"] = null;
            Session["API_TOKEN"] = null;
            Session["APP_ID"] = null;
            Session["APP_KEY"] = null;
            Session["CODE"] = null;
            Session["STATE"] = null;
            Session["TOKEN"] = null;
            try
            {
                // A missing parameter comes through as null or empty, which the check below sends
                // to the technical-issue message.
                string CODE = HttpUtility.UrlDecode(Convert.ToString(Request.QueryString["code"]));
                string CRN = HttpUtility.UrlDecode(Convert.ToString(Request.QueryString["CRN"]));
                if (!string.IsNullOrEmpty(CODE) && !string.IsNullOrEmpty(CRN))
                {
                    ClsCrypto crypto = new ClsCrypto("xxxxxxxxxx");
                    Session["CRN"] = crypto.Decrypt(CRN);
                    Session["API_TOKEN"] = crypto.Decrypt(CODE);

                    string CRN_No = Convert.ToString(Session["CRN"]);
                    string url = Config.ValidateToken;
                    // myData carries the real decrypted token and is what gets sent; Payload is
                    // serialized separately with the token replaced by "****" and is used only for
                    // the log.
                    ValidateTOKEN validateRequest = new ValidateTOKEN(Convert.ToString(Session["API_TOKEN"]), CRN_No);
                    var myData = new JavaScriptSerializer().Serialize(validateRequest);
                    Payload = new JavaScriptSerializer().Serialize(new ValidateTOKEN("****", CRN_No));
                    string response = WebApiHelper.ApiWebRequest(url, myData);
                    DigiLockerRes objDetails = JsonConvert.DeserializeObject<DigiLockerRes>(response);
                    // Only the exact flag "N" counts as success; any other value, including null,
                    // shows errorMsg, and a null deserialized response throws and lands in the
                    // catch.
                    if (objDetails.errorFlag == "N")
                    {
                        // App id and key are stored before redirecting; the URL appends query text
                        // straight after Config.DigiGetCode, so that value must already end with
                        // the query delimiter, and objDetails.token travels as the state
                        // parameter.
                        Session["APP_ID"] = objDetails.appId;
                        Session["APP_KEY"] = objDetails.appKey;
                        // endResponse false sends the 302 without a ThreadAbortException, so a
                        // success is not logged as an exception.
                        Response.Redirect(Config.DigiGetCode + "response_type=code&client_id=" + objDetails.appId + "&state=" + objDetails.token + "&redirect_uri=" + Config.redirectURI, false);
                    }
                    else
                        lblMessage.Text = objDetails.errorMsg;
                }
                else
                    lblMessage.Text = "There is some techincal issue.";
            }
            catch (Exception ex)
            {
                // Payload is still empty if the failure came before the masked copy was made, so
                // such a log entry carries no CRN.
                ExceptionMsg = ex.Message.ToString();
                ExceptionFlag = "E";
                // The same exception text is logged under flag "E" and then shown to the user in
                // the label.
                ApiLogService.ApiLog(Operation_name, Payload, ExceptionMsg, ExceptionFlag);
                lblMessage.Text = ex.Message.ToString();
            }

        }
        /// <summary>
        /// Posts app credentials, client IP and CRN to the token endpoint, replacing
        /// Session["API_TOKEN"] on success and showing errorMsg either way; failures are logged and
        /// rethrown to the caller.
        /// </summary>
        private void GetToken()
        {
            string Operation_name = "DigiLockerApp-GetToken";
            string Payload = string.Empty;
            string ExceptionMsg = string.Empty;
            string ExceptionFlag = string.Empty;
            try
            {
                string APPID = Config.AppID;
                string ClientSecret = Config.clientSecret;
                string IPAddress = GetUser_IP();
                string CRN_No = Convert.ToString(Session["CRN"]);
                string url = Config.GetToken;
                AccessTokenReq tokenRequest = new AccessTokenReq(APPID, ClientSecret, IPAddress, CRN_No);
                var myData = new JavaScriptSerializer().Serialize(tokenRequest);
                // The client secret is masked in the logged copy while the real secret goes in
                // myData.
                Payload = new JavaScriptSerializer().Serialize(new AccessTokenReq(APPID, "****", IPAddress, CRN_No));
                string response = WebApiHelper.ApiWebRequest(url, myData);
                DigiLockerRes objDetails = JsonConvert.DeserializeObject<DigiLockerRes>(response);
                if (objDetails.errorFlag == "N")
                {
                    Session["API_TOKEN"] = objDetails.token;
                    lblMessage.Text = objDetails.errorMsg;
                }
                else
                    lblMessage.Text = objDetails.errorMsg;
            }
            catch (Exception ex)
            {
                ExceptionMsg = ex.Message.ToString();
                ExceptionFlag = "E";
                ApiLogService.ApiLog(Operation_name, Payload, ExceptionMsg, ExceptionFlag);
                // Rethrowing after logging leaves handling to the caller, unlike Page_Load, which
                // shows the error itself.
                throw ex;
            }
        }
        /// <summary>
        /// Prefers the X-Forwarded-For header as a whole string, which can list several
        /// comma-separated addresses, then the direct peer address; returns an empty string when
        /// neither yields a value.
        /// </summary>
        private string GetUser_IP()
        {
            string VisitorsIPAddr = string.Empty;
            if (HttpContext.Current.Request.ServerVariables["HTTP_X_FORWARDED_FOR"] != null)
            {
                VisitorsIPAddr = HttpContext.Current.Request.ServerVariables["HTTP_X_FORWARDED_FOR"].ToString();
            }
            else if (HttpContext.Current.Request.UserHostAddress.Length != 0)
            {
                VisitorsIPAddr = HttpContext.Current.Request.UserHostAddress;
            }
            return VisitorsIPAddr;
        }
    }
}
