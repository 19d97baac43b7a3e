/*
 * Pairs a token with a CRN, both set by the constructor and left unchecked.
 */
namespace DigiLockerApp
{
    public class ValidateTOKEN
    {
        public string token { get; set; }
        public string CRN { get; set; }

        public ValidateTOKEN(string token, string CRN)
        {
            this.token = token;
            this.CRN = CRN;
        }
    }
}
