/*
 * Inserts one row into the FICHADA table for three table layouts. Each class packs its constructor
 * arguments into an object array whose order must match the column list that its Alta passes. Alta
 * picks the connection type and hands both to the static FICHADA.Insertar. Insertar opens the
 * connection, adds one parameter per value and runs a single INSERT. Success or failure comes back
 * as a message string rather than an exception.
 */
using System;
using System.Data.Common;
using System.Data.Odbc;
using System.Data.SqlClient;

namespace WinClient
{
    /// <summary>
    /// Fichada de las bases versión 50, 60 y 61 (SQL Server).
    /// </summary>
    public class FICHADA
    {
        /// <summary>
        /// Held in column order; position i is bound to the i-th name in the column list given to
        /// Insertar.
        /// </summary>
        private readonly object[] valores;
        private readonly string connectionString;

        public FICHADA(int ficId, int legId, decimal ficTarjeta, DateTime? ficFechora, DateTime ficFecha, string ficHora,
            string ficEntsal, int ficReloj, string ficOrigen, int? ficNovedad, string ficEquipo, string ficNotas,
            double? ficLatitud, double? ficLongitud, string ficLugar, decimal? ficPrecio, decimal? ficCosto,
            string ficTxtnov, int? ficTicket, string connectionString)
        {
            valores = new object[] { ficId, legId, ficTarjeta, ficFechora, ficFecha, ficHora, ficEntsal, ficReloj, ficOrigen,
                ficNovedad, ficEquipo, ficNotas, ficLatitud, ficLongitud, ficLugar, ficPrecio, ficCosto, ficTxtnov, ficTicket };
            this.connectionString = connectionString;
        }

        public string Alta()
        {
            // The new connection is handed off; Insertar's using block disposes it whether the
            // insert succeeds or fails.
            return Insertar(new SqlConnection(connectionString), "FIC_ID, LEG_ID, FIC_TARJETA, FIC_FECHORA, FIC_FECHA, FIC_HORA, " +
                "FIC_ENTSAL, FIC_RELOJ, FIC_ORIGEN, FIC_NOVEDAD, FIC_EQUIPO, FIC_NOTAS, FIC_LATITUD, FIC_LONGITUD, FIC_LUGAR, " +
                "FIC_PRECIO, FIC_COSTO, FIC_TXTNOV, FIC_TICKET", valores);
        }

        /// <summary>
        /// Inserta una fila en FICHADA con un parámetro por valor. Devuelve el mensaje de éxito,
        /// o el error con "ERROR" adelante.
        /// </summary>
        internal static string Insertar(DbConnection connection, string columnas, object[] valores)
        {
            try
            {
                // Disposes the caller's connection, so a connection passed here cannot be reused
                // afterwards.
                using (connection)
                {
                    connection.Open();
                    DbCommand command = connection.CreateCommand();
                    string parametros = "";
                    for (int i = 0; i < valores.Length; i++)
                    {
                        DbParameter parametro = command.CreateParameter();
                        // Parameters are named by position, @P0, @P1 and so on, matching the value
                        // index.
                        parametro.ParameterName = "@P" + i.ToString();
                        // ADO.NET needs DBNull.Value to send SQL NULL, so null nullable fields
                        // such as ficNovedad map to it.
                        parametro.Value = valores[i] ?? DBNull.Value;
                        command.Parameters.Add(parametro);
                        // ODBC toma los parámetros por posición.
                        parametros += (i > 0 ? ", " : "") + (connection is OdbcConnection ? "?" : parametro.ParameterName);
                    }
                    command.CommandText = "INSERT INTO FICHADA (" + columnas + ") VALUES (" + parametros + ")";
                    // The affected row count is not checked; reaching the next line only means no
                    // exception was thrown.
                    command.ExecuteNonQuery();
                }
                return "La fichada fué creada correctamente";
            }
            catch (Exception ex)
            {
                // Any failure, from Open, from parameter binding or from the INSERT, is turned
                // into this prefixed message, so callers must test for "ERROR".
                return "ERROR: " + ex.Message;
            }
        }
    }

    /// <summary>
    /// Fichada de las bases versión 45 (SQL Server).
    /// </summary>
    public class FICHADA45
    {
        private readonly object[] valores;
        private readonly string connectionString;

        public FICHADA45(int ficId, int legId, decimal ficTarjeta, DateTime? ficFechora, DateTime ficFecha, string ficHora,
            string ficEntsal, int ficReloj, string ficOrigen, int? ficNovedad, string ficEquipo, string ficNotas, string connectionString)
        {
            // Twelve values for the twelve columns named in Alta below; the coordinate, place,
            // price, cost, note-text and ticket fields are not stored.
            valores = new object[] { ficId, legId, ficTarjeta, ficFechora, ficFecha, ficHora, ficEntsal, ficReloj, ficOrigen,
                ficNovedad, ficEquipo, ficNotas };
            this.connectionString = connectionString;
        }

        public string Alta()
        {
            return FICHADA.Insertar(new SqlConnection(connectionString), "FIC_ID, LEG_ID, FIC_TARJETA, FIC_FECHORA, FIC_FECHA, FIC_HORA, " +
                "FIC_ENTSAL, FIC_RELOJ, FIC_ORIGEN, FIC_NOVEDAD, FIC_EQUIPO, FIC_NOTAS", valores);
        }
    }

    /// <summary>
    /// Fichada de las bases anteriores, con el legajo por LEG_LEGAJO: Access (por ODBC) o SQL Server.
    /// </summary>
    public class FICHADA39
    {
        private readonly object[] valores;
        private readonly string connectionString;

        public FICHADA39(int ficId, int legLegajo, int ficTarjeta, DateTime ficFecha, string ficHora, string ficEntsal,
            int ficReloj, string ficOrigen, int? ficNovedad, string ficEquipo, string ficTxtnov, string connectionString)
        {
            // The legajo value goes into LEG_LEGAJO, and the card number is an int here rather
            // than a decimal.
            valores = new object[] { ficId, legLegajo, ficTarjeta, ficFecha, ficHora, ficEntsal, ficReloj, ficOrigen,
                ficNovedad, ficEquipo, ficTxtnov };
            this.connectionString = connectionString;
        }

        public string Alta()
        {
            // La misma prueba que BtnImportar_Click: "ACCESS" en la cadena de conexión va por ODBC.
            DbConnection connection = connectionString.ToUpper().IndexOf("ACCESS") == -1
                ? (DbConnection)new SqlConnection(connectionString)
                : new OdbcConnection(connectionString);
            // The column order here must stay aligned with the eleven values built in the
            // constructor.
            return FICHADA.Insertar(connection, "FIC_ID, LEG_LEGAJO, FIC_TARJETA, FIC_FECHA, FIC_HORA, FIC_ENTSAL, FIC_RELOJ, " +
                "FIC_ORIGEN, FIC_NOVEDAD, FIC_EQUIPO, FIC_TXTNOV", valores);
        }
    }
}
