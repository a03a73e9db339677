/*
 * Plain data record linked to one Reloj through FicRelojNavigation and to one Legajo through Leg.
 * The matching keys, FicReloj and LegId, are nullable, so either link may be absent.
 */
using System;

namespace WinClient.Models
{
    public class Fichada
    {
        public Fichada() { }

        public int FicId { get; set; }
        public int? LegId { get; set; }
        public decimal FicTarjeta { get; set; }
        public DateTime? FicFechora { get; set; }
        /// <summary>
        /// FicFecha cannot be null and is DateTime.MinValue when unset, while FicFechora may be
        /// null and FicHora is text.
        /// </summary>
        public DateTime FicFecha { get; set; }
        public string FicHora { get; set; }
        public string FicEntsal { get; set; }
        public int? FicReloj { get; set; }
        public string FicOrigen { get; set; }
        public int? FicNovedad { get; set; }
        public string FicEquipo { get; set; }
        public string FicNotas { get; set; }
        public double? FicLatitud { get; set; }
        public double? FicLongitud { get; set; }
        public string FicLugar { get; set; }
        public decimal? FicPrecio { get; set; }
        public decimal? FicCosto { get; set; }
        public string FicTxtnov { get; set; }
        public int? FicTicket { get; set; }

        public virtual Reloj FicRelojNavigation { get; set; }
        public virtual Legajo Leg { get; set; }
    }
}
