/*
 * Plain settable record whose Fichada collection gathers the Fichada records that point back
 * through FicRelojNavigation.
 */
using System;
using System.Collections.Generic;

namespace WinClient.Models
{
    public class Reloj
    {
        /// <summary>
        /// Starts Fichada as an empty HashSet, so records can be added without a null check; the
        /// public setter can still replace it, even with null.
        /// </summary>
        public Reloj() { Fichada = new HashSet<Fichada>(); }

        public int RelCodigo { get; set; }
        public string RelDescrip { get; set; }
        public string RelModelo { get; set; }
        public string RelPuerto { get; set; }
        public int RelVelocidad { get; set; }
        public int RelTerminal { get; set; }
        public DateTime RelUltdesc { get; set; }
        public string RelConexion { get; set; }
        public string RelMnumero { get; set; }
        public string RelMmodo { get; set; }
        public string RelMlinea { get; set; }
        public int? RelMrings { get; set; }
        public string RelAnulado { get; set; }
        public string RelDirip { get; set; }
        public int? RelPremoto { get; set; }
        public int? PlnNumero { get; set; }
        public DateTime? RelUltfilt { get; set; }

        public virtual ICollection<Fichada> Fichada { get; set; }
    }
}
