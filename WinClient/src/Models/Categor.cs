/*
 * Plain settable record of three integer codes and a description; EmpCodigo holds an Empresa code.
 */
namespace WinClient.Models
{
    public class Categor
    {
        public Categor() { }

        public int CatCodigo { get; set; }
        public string CatDescrip { get; set; }
        public int CatCodexp { get; set; }
        public int EmpCodigo { get; set; }
    }
}
