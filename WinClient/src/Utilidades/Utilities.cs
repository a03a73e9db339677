/*
 * Picks, from the given accounts, the first one whose object id carries the given policy name.
 */
using Microsoft.Identity.Client;
using System.Collections.Generic;

namespace WinClient.Utilidades
{
    public class Utilities
    {
        // Return the account by policy in the request
        public IAccount GetAccountByPolicy(IEnumerable<IAccount> accounts, string policy)
        {
            foreach (var account in accounts)
            {
                // Keeps the part before the first dot: "abc-b2c_1_susi.t" gives "abc-b2c_1_susi",
                // which ends with policy B2C_1_SUSI once lowered. No match returns null.
                string userIdentifier = account.HomeAccountId.ObjectId.Split('.')[0];
                if (userIdentifier.EndsWith(policy.ToLower())) return account;
            }

            return null;
        }
    }
}
