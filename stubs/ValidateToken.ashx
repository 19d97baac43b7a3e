<%@ WebHandler Language="C#" Class="ValidateToken" %>
// Stand-in for the token-validation web API, which can't be had here. It answers a known
// CRN and token pair from IssuedTokens.txt (CRN,token,appId,appKey a line) with its appId,
// appKey and a fresh random token; any other pair is refused.
using System;
using System.Collections.Generic;
using System.IO;
using System.Web;
using System.Web.Script.Serialization;

public class ValidateToken : IHttpHandler
{
    public bool IsReusable { get { return true; } }

    public void ProcessRequest(HttpContext context)
    {
        JavaScriptSerializer json = new JavaScriptSerializer();
        Dictionary<string, string> req = json.Deserialize<Dictionary<string, string>>(new StreamReader(context.Request.InputStream).ReadToEnd());
        object res = new { errorFlag = "Y", errorMsg = "Invalid token for this CRN." };
        foreach (string line in File.ReadAllLines(context.Server.MapPath("IssuedTokens.txt")))
        {
            string[] pair = line.Split(',');
            if (pair[0] == req["CRN"] && pair[1] == req["token"])
            {
                res = new { errorFlag = "N", errorMsg = "", appId = pair[2], appKey = pair[3], token = Guid.NewGuid().ToString("N") };
            }
        }
        context.Response.ContentType = "application/json";
        context.Response.Write(json.Serialize(res));
    }
}
