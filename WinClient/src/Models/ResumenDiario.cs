/*
 * Immutable-looking but fully settable record of one LegId and Fecha with up to three time pairs,
 * a nullable hour total and a record count.
 */
using System;

namespace WinClient.Models
{
    public class ResumenDiario
    {
        /// <summary>
        /// Copies every argument unchanged, with no check of order between the times or of
        /// registros against the non-null times.
        /// </summary>
        public ResumenDiario(int legId, DateTime fecha, DateTime? entra, DateTime? sale, DateTime? entra1, DateTime? sale1, DateTime? entra2, DateTime? sale2, double? horas, int registros)
        {
            LegId = legId;
            Fecha = fecha;
            Entra = entra;
            Sale = sale;
            Entra1 = entra1;
            Sale1 = sale1;
            Entra2 = entra2;
            Sale2 = sale2;
            Horas = horas;
            Registros = registros;
        }

        public int LegId { get; set; }
        public DateTime Fecha { get; set; }
        public DateTime? Entra { get; set; }
        public DateTime? Sale { get; set; }
        public DateTime? Entra1 { get; set; }
        public DateTime? Sale1 { get; set; }
        public DateTime? Entra2 { get; set; }
        public DateTime? Sale2 { get; set; }
        public double? Horas { get; set; }
        public int Registros { get; set; }

    }
}
