/*
 * Settable link pairing a UsrCodigo with an EmpCodigo, with navigation properties to the Usuario
 * and the Empresa.
 */
namespace WinClient.Models
{
    public class Usremp
    {
        public Usremp() { }

        public int UsrCodigo { get; set; }
        public int EmpCodigo { get; set; }

        public virtual Empresa EmpCodigoNavigation { get; set; }
        public virtual Usuario UsrCodigoNavigation { get; set; }
    }
}
