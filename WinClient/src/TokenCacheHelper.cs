using Microsoft.Identity.Client;
using System;
using System.IO;
using System.Security.Cryptography;

namespace WinClient
{
    /*
     * Provee la funcionalidad de escribir y leer informacion en una cache.
     * Garantiza la integridad de la informacion, encriptandola.
     * Es una forma de asegurar el estado de la sesion si el usuario
     * cierra la app aun cuando una operacion este en progreso.
     * 
     */

    internal static class TokenCacheHelper
    {
        // El sistema de cache genera un objeto al cual se le asigna una referencia (path).
        // Cada usuario de Windows tiene el suyo, en su carpeta local de datos de aplicación.
        public static readonly string CacheFilePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "WinClient.msalcache.bin");

        /// <summary>
        /// One lock guards both read and write, so a read never sees a half-written file from this
        /// process.
        /// </summary>
        private static readonly object FileLock = new object();

        public static void BeforeAccessNotification(TokenCacheNotificationArgs args)
        {
            lock (FileLock)
            {
                // With no file, null is passed and the cache starts empty. CurrentUser scope means
                // only the same Windows user can unprotect the file; otherwise Unprotect throws.
                args.TokenCache.DeserializeMsalV3(File.Exists(CacheFilePath)
                        ? ProtectedData.Unprotect(File.ReadAllBytes(CacheFilePath),
                                                  null,
                                                  DataProtectionScope.CurrentUser)
                        : null);
            }
        }

        /// <summary>
        /// Writes only when the cache changed, so plain reads do not rewrite the file.
        /// </summary>
        public static void AfterAccessNotification(TokenCacheNotificationArgs args)
        {
            // if the access operation resulted in a cache update
            if (args.HasStateChanged)
            {
                lock (FileLock)
                {
                    // reflect changes in the persistent store
                    File.WriteAllBytes(CacheFilePath,
                                       ProtectedData.Protect(args.TokenCache.SerializeMsalV3(),
                                                             null,
                                                             DataProtectionScope.CurrentUser)
                                      );
                }
            }
        }

        /// <summary>
        /// Call once per cache, before any token call.
        /// </summary>
        internal static void Bind(ITokenCache tokenCache)
        {
            tokenCache.SetBeforeAccess(BeforeAccessNotification);
            tokenCache.SetAfterAccess(AfterAccessNotification);
        }
    }
}
