/*
 * Reads six appSettings into static readonly strings once, when the class is first used, so the
 * values stay fixed for the life of the process; a missing key yields null rather than an error.
 */
using System.Configuration;

namespace DigiLockerApp
{
    /// <summary>
    /// Each value is the Web.config appSetting of the same name.
    /// </summary>
    public static class Config
    {
        public static readonly string ValidateToken = ConfigurationManager.AppSettings["ValidateToken"];
        public static readonly string DigiGetCode = ConfigurationManager.AppSettings["DigiGetCode"];
        public static readonly string redirectURI = ConfigurationManager.AppSettings["redirectURI"];
        public static readonly string AppID = ConfigurationManager.AppSettings["AppID"];
        public static readonly string clientSecret = ConfigurationManager.AppSettings["clientSecret"];
        public static readonly string GetToken = ConfigurationManager.AppSettings["GetToken"];
    }
}
