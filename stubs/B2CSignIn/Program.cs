// Stand-in for the Azure AD B2C sign-in, which cannot be reached here. It writes into WinClient's
// MSAL token cache what a sign-in of the given user would leave there (account, id token, access
// token valid for 8 hours, refresh token), protected as TokenCacheHelper reads it, so that
// WinClient's AcquireTokenSilent answers from the cache.
// Use: mono B2CSignIn.exe <WinClient's folder> <user>
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace B2CSignIn
{
    public class Program
    {
        public static void Main(string[] args)
        {
            string carpeta = Path.GetFullPath(args[0]);
            string usuario = args[1];
            var config = XDocument.Load(Path.Combine(carpeta, "WinClient.exe.config")).Descendants("add")
                .ToDictionary(a => (string)a.Attribute("key"), a => (string)a.Attribute("value"));

            string env = config["ida:AzureAdB2CHostname"].Split(':')[0];
            string realm = config["ida:TenantB2C"];
            string clientId = config["ida:ClientIdB2C"];
            string policy = config["ida:PolicySignUpSignIn"];
            string tid = Guid.NewGuid().ToString();
            string oid = Guid.NewGuid().ToString();
            string uid = oid + "-" + policy.ToLower();
            string hid = uid + "." + tid;
            long ahora = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            long vence = ahora + 8 * 3600;

            // This token has no signature ("alg":"none" and an empty third part), unlike the
            // tokens Azure AD B2C issues, which are signed.
            string token = Base64Url("{\"alg\":\"none\",\"typ\":\"JWT\"}") + "." + Base64Url(JsonConvert.SerializeObject(new
            {
                oid, sub = oid, tid, name = usuario, emails = new[] { usuario }, tfp = policy,
                aud = clientId, iss = "https://" + env + "/" + tid + "/v2.0/", iat = ahora, exp = vence
            })) + ".";

            // The same token string serves as both the id token and the access token.
            var cache = new JObject
            {
                ["Account"] = new JObject { [hid + "-" + env + "-" + realm] = JObject.FromObject(new
                {
                    home_account_id = hid, environment = env, realm, local_account_id = oid, username = usuario, name = usuario,
                    authority_type = "MSSTS", client_info = Base64Url(JsonConvert.SerializeObject(new { uid, utid = tid }))
                }) },
                ["IdToken"] = new JObject { [hid + "-" + env + "-idtoken-" + clientId + "-" + realm + "-"] = JObject.FromObject(new
                {
                    credential_type = "IdToken", home_account_id = hid, environment = env, client_id = clientId, realm, secret = token
                }) },
                ["AccessToken"] = new JObject { [hid + "-" + env + "-accesstoken-" + clientId + "-" + realm + "-" + config["bfj:ApiScopes"].ToLower()] = JObject.FromObject(new
                {
                    credential_type = "AccessToken", home_account_id = hid, environment = env, client_id = clientId, realm,
                    target = config["bfj:ApiScopes"], secret = token, cached_at = ahora.ToString(), expires_on = vence.ToString(), extended_expires_on = vence.ToString()
                }) },
                ["RefreshToken"] = new JObject { [hid + "-" + env + "-refreshtoken-" + clientId + "--"] = JObject.FromObject(new
                {
                    credential_type = "RefreshToken", home_account_id = hid, environment = env, client_id = clientId, secret = Guid.NewGuid().ToString()
                }) },
                ["AppMetadata"] = new JObject { ["appmetadata-" + env + "-" + clientId] = JObject.FromObject(new { environment = env, client_id = clientId }) }
            };

            // The same file that WinClient's TokenCacheHelper reads, in this user's folders.
            string archivo = (string)Assembly.LoadFrom(Path.Combine(carpeta, "WinClient.exe")).GetType("WinClient.TokenCacheHelper")
                .GetField("CacheFilePath").GetValue(null);
            Directory.CreateDirectory(Path.GetDirectoryName(archivo));
            File.WriteAllBytes(archivo,
                ProtectedData.Protect(Encoding.UTF8.GetBytes(cache.ToString()), null, DataProtectionScope.CurrentUser));
            Console.WriteLine("Sesión iniciada para " + usuario + " en " + archivo);
        }

        private static string Base64Url(string texto)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(texto)).TrimEnd('=').Replace('+', '-').Replace('/', '_');
        }
    }
}
