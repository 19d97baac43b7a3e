/*
 * Holds the fields of a token response as plain string properties, including access and refresh
 * tokens, holder details and error fields, with no conversion or checking of any value.
 */
using System.Web;

namespace DigiLockerApp
{
    public class TokenRes
    {
        public string access_token { get; set; }
        public string expires_in { get; set; }
        public string token_type { get; set; }
        public string scope { get; set; }
        public string refresh_token { get; set; }
        public string digilockerid { get; set; }
        public string name { get; set; }
        public string dob { get; set; }
        public string gender { get; set; }
        public string eaadhaar { get; set; }
        public string error { get; set; }
        public string error_description { get; set; }
    }
}
