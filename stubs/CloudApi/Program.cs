// Stand-in for the cloud time-and-attendance API that WinClient calls at Global.ApiEndpoint,
// which cannot be reached here. It answers from a JSON data file (--data FILE, datos.json by
// default) holding Empresas, Legajos, Categorias and Fichadas with WinClient.Models' property
// names, read again on every request. Any non-empty Bearer token is taken; none gets 401.
using System.Text.Json.Nodes;

var builder = WebApplication.CreateBuilder(args);
builder.Services.ConfigureHttpJsonOptions(o => o.SerializerOptions.PropertyNamingPolicy = null);
var app = builder.Build();
string archivo = app.Configuration["data"] ?? Path.Combine(AppContext.BaseDirectory, "datos.json");

JsonArray Tabla(string nombre) => JsonNode.Parse(File.ReadAllText(archivo))![nombre]!.AsArray();

app.Use(async (context, next) =>
{
    string auth = context.Request.Headers.Authorization.ToString();
    if (!auth.StartsWith("Bearer ") || auth.Substring(7).Trim() == "")
        context.Response.StatusCode = 401;
    else
        await next();
});

app.MapGet("/api/Empresas", () => Tabla("Empresas"));
app.MapGet("/api/Legajos", (int empCodigo) => Tabla("Legajos").Where(l => (int)l!["EmpCodigo"]! == empCodigo));
app.MapGet("/api/Categorias", (int empCodigo) => Tabla("Categorias").Where(c => (int)c!["EmpCodigo"]! == empCodigo));
app.MapGet("/api/Fichadas", (int legId, int ficId) =>
    Tabla("Fichadas").Where(f => (int?)f!["LegId"] == legId && (int)f["FicId"]! > ficId).OrderBy(f => (int)f!["FicId"]!));

// One summary per day from Desde to Hasta, built from that day's punches in time order.
app.MapGet("/api/ResumenDiario", (int LegId, string Desde, string Hasta) =>
{
    var horas = Tabla("Fichadas").Where(f => (int?)f!["LegId"] == LegId && f["FicFechora"] != null)
        .Select(f => (DateTime)f!["FicFechora"]!).OrderBy(h => h).ToList();
    var resumen = new List<object>();
    for (DateTime dia = DateTime.Parse(Desde.Trim()).Date; dia <= DateTime.Parse(Hasta.Trim()).Date; dia = dia.AddDays(1))
    {
        var del = horas.Where(h => h.Date == dia).ToList();
        DateTime? Hora(int i) => i < del.Count ? del[i] : null;
        double Par(int i) => i + 1 < del.Count ? (del[i + 1] - del[i]).TotalHours : 0;
        resumen.Add(new
        {
            LegId, Fecha = dia, Entra = Hora(0), Sale = del.Count > 0 ? del[^1] : (DateTime?)null,
            Entra1 = Hora(0), Sale1 = Hora(1), Entra2 = Hora(2), Sale2 = Hora(3), Horas = Par(0) + Par(2), Registros = del.Count
        });
    }
    return resumen;
});

app.Run();
