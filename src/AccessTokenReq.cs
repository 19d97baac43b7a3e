/*
 * Holds an app id, client secret, IP address and CRN, all set together by one constructor.
 */
namespace DigiLockerApp
{
    public class AccessTokenReq
    {
        public string appId { get; set; }
        public string clientSecret { get; set; }
        public string ipAddress { get; set; }
        public string CRN { get; set; }

        /// <summary>
        /// Copies each argument as given, with no checks, so a null stays null.
        /// </summary>
        public AccessTokenReq(string appId, string clientSecret, string ipAddress, string CRN)
        {
            this.appId = appId;
            this.clientSecret = clientSecret;
            this.ipAddress = ipAddress;
            this.CRN = CRN;
        }
    }
}
