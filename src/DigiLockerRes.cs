/*
 * Carries an error flag and message alongside an app id, key and token, all as strings.
 */
namespace DigiLockerApp
{
    public class DigiLockerRes
    {
        public string errorFlag { get; set; }
        public string errorMsg { get; set; }
        public string appId { get; set; }
        public string appKey { get; set; }
        public string token { get; set; }
    }
}
