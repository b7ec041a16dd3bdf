/*
 * Sign-up request with poliza, identification, contact and consent fields; each bool defaults to
 * false when unset.
 */
namespace SelteVex.Model
{
    public class RegistroRequest
    {
        public string numPoliza { get; set; }
        public string IdentificationType { get; set; }
        public string IdentificationNumber { get; set; }
        public string ContactName { get; set; }
        public string ContactLastname { get; set; }
        public string Email { get; set; }
        public string CellphoneNumber { get; set; }
        public bool LegalTerms { get; set; }
        public bool MailAgree { get; set; }
        public bool DigitalCopy { get; set; }
        public bool PQRPorMediosElectronicos { get; set; }
        public string returnUrl { get; set; }
        /// <summary>
        /// Birth date kept as a string, so its format is whatever the caller writes and nothing
        /// here validates it.
        /// </summary>
        public string dt_FechaNacimiento { get; set; }
    }
}
