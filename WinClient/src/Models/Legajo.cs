/*
 * Flat record of settable properties with no logic. LegId is the value Fichada.LegId points to,
 * and CatCodigo, SecCodigo and EmpCodigo hold the codes used by Categor, Sector and Empresa.
 */
using System;

namespace WinClient.Models
{
    public class Legajo
    {
        public Legajo() { }

        public int LegId { get; set; }
        public int LegLegajo { get; set; }
        /// <summary>
        /// Nullable here, while Fichada.FicTarjeta has the same decimal type but cannot be null, so
        /// matching the two needs a null check on this side.
        /// </summary>
        public decimal? LegTarjeta { get; set; }
        public int LegCopia { get; set; }
        public string LegApynom { get; set; }
        public int? LegDocum { get; set; }
        public string LegCuil { get; set; }
        /// <summary>
        /// Non-nullable, so an unset value is DateTime.MinValue rather than null; the nullable
        /// dates below stay null until assigned.
        /// </summary>
        public DateTime LegUltproc { get; set; }
        /// <summary>
        /// Flags such as LegActivo, LegInhabil and LegHabtodos are strings, not bool, so code
        /// testing them compares text.
        /// </summary>
        public string LegActivo { get; set; }
        public string LegAlter { get; set; }
        public DateTime? LegFeching { get; set; }
        public DateTime? LegFechegr { get; set; }
        public string LegInhabil { get; set; }
        public string LegHabtodos { get; set; }
        public string LegDireccion { get; set; }
        public string LegLocalidad { get; set; }
        public string LegTelefono { get; set; }
        public string LegArt { get; set; }
        public string LegObserv { get; set; }
        public string LegSexo { get; set; }
        public string LegFoto { get; set; }
        public int? CatCodigo { get; set; }
        public int? TurCodigo { get; set; }
        public int? SecCodigo { get; set; }
        /// <summary>
        /// EmpCodigo is the only non-nullable code among the ...Codigo properties; CatCodigo,
        /// TurCodigo, SecCodigo, GrpCodigo, Ge1Codigo to Ge6Codigo, RemCodigo and GraCodigo may all
        /// be null.
        /// </summary>
        public int EmpCodigo { get; set; }
        public int? GrpCodigo { get; set; }
        public int? Ge1Codigo { get; set; }
        public int? Ge2Codigo { get; set; }
        public int? Ge3Codigo { get; set; }
        public int? RemCodigo { get; set; }
        public string LegGrabar { get; set; }
        public string LegImprimir { get; set; }
        public string LegCtrlnov { get; set; }
        public int? Ge4Codigo { get; set; }
        public int? Ge5Codigo { get; set; }
        public int? Ge6Codigo { get; set; }
        public int? TarNivel { get; set; }
        /// <summary>
        /// Non-nullable int, so an unset PIN reads as 0, unlike TarNivel, TarAcceso and the other
        /// nullable Tar fields.
        /// </summary>
        public int TarPin { get; set; }
        public int? FraNumero { get; set; }
        public string TarVisita { get; set; }
        public int? GraCodigo { get; set; }
        public string TarCtrmax { get; set; }
        public string TarCantmax { get; set; }
        public DateTime? TarUltingr { get; set; }
        public string TarNotas { get; set; }
        public decimal? TarProvi { get; set; }
        public decimal? TarEmerg { get; set; }
        public string TarTipo { get; set; }
        public string TarEmail { get; set; }
        public int? TarAcceso { get; set; }
        public string MobileID { get; set; }
        public string MobileFlags { get; set; }
        public int? TarNivelexi { get; set; }
        public int? TarResetpin { get; set; }
        public int? TarTipograb { get; set; }
        public int? TarHuellas { get; set; }
        public DateTime? TarFecnac { get; set; }
        public int? TarEstcivil { get; set; }
        public int? TarCanthijos { get; set; }
        public DateTime? LegFecalta { get; set; }
        public string LegPasaporte { get; set; }
        public int? LegFicacc { get; set; }
        public string LegNacional { get; set; }
        public string LegMotbaja { get; set; }
        public int? LegAccvisita { get; set; }
        public int? LegHabcom { get; set; }
        public DateTime? LegFeccierre { get; set; }
        public string LegCodpostal { get; set; }
        public string LegEventual { get; set; }
        public string LegResiden { get; set; }
        public string LegDcategor { get; set; }
        public string LegProvincia { get; set; }
        public string LegRostro { get; set; }
    }
}
