/*
 * Settable record tying a Legajo collection to one Empresa through EmpCodigoNavigation.
 */
using System.Collections.Generic;

namespace WinClient.Models
{
    public class Sector
    {
        /// <summary>
        /// Legajo starts as an empty HashSet, never null at construction.
        /// </summary>
        public Sector() { Legajo = new HashSet<Legajo>(); }

        public int SecCodigo { get; set; }
        public string SecDescrip { get; set; }
        public int? DepCodigo { get; set; }
        public int SecCodexp { get; set; }
        public int EmpCodigo { get; set; }

        public virtual Empresa EmpCodigoNavigation { get; set; }
        public virtual ICollection<Legajo> Legajo { get; set; }
    }
}
