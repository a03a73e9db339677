/*
 * Plain settable record of Usr-prefixed fields with no logic. Only UsrCodigo and UgrCodigo are
 * non-nullable ints; every DateTime and every other number is nullable, and the rest are strings.
 */
using System;

namespace WinClient.Models
{
    public class Usuario
    {
        public Usuario() { }

        public int UsrCodigo { get; set; }
        public string UsrApynom { get; set; }
        /// <summary>
        /// UsrClave, UsrClvsalt, UsrClvpreg and UsrClvresp are plain strings; nothing in this class
        /// hashes, compares or checks them.
        /// </summary>
        public string UsrClave { get; set; }
        public int UgrCodigo { get; set; }
        public string UsrTodossec { get; set; }
        public string UsrActivo { get; set; }
        public string UsrTodosemp { get; set; }
        public string UsrTodospln { get; set; }
        public int? UsrTipo { get; set; }
        public string UsrMail { get; set; }
        public string UsrDominio { get; set; }
        public string UsrDc { get; set; }
        public string UsrString { get; set; }
        public string UsrApellido { get; set; }
        public string UsrNombres { get; set; }
        public DateTime? UsrUltacceso { get; set; }
        public int? UsrClvformat { get; set; }
        public string UsrClvsalt { get; set; }
        public string UsrClvpreg { get; set; }
        public string UsrClvresp { get; set; }
        public DateTime? UsrDesde { get; set; }
        public DateTime? UsrUltlogin { get; set; }
        public DateTime? UsrClvmodif { get; set; }
        public DateTime? UsrUltbloq { get; set; }
        public DateTime? UsrClverrdesde { get; set; }
        public int? UsrClverrcont { get; set; }
        public DateTime? UsrPregerrdesde { get; set; }
        public int? UsrPregerrcont { get; set; }
        public string UsrNotas { get; set; }
        public string UsrLocale { get; set; }
    }
}
