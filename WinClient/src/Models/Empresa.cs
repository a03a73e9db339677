/*
 * Plain settable record: integer EmpCodigo with two text fields, EmpDescrip and EmpPath.
 */
namespace WinClient.Models
{
    public class Empresa
    {
        public Empresa() { }

        public int EmpCodigo { get; set; }
        public string EmpDescrip { get; set; }
        public string EmpPath { get; set; }
    }
}
