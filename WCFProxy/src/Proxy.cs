/*
 * Forwards product name and price lookups by ID to the IAWContract service over WCF.
 */
using System;
using WCFContracts;
using System.ServiceModel;

namespace WCFProxy
{
    /// <summary>
    /// With only the implicit parameterless constructor, the endpoint comes from the application's
    /// configuration.
    /// </summary>
    public class Proxy:ClientBase<IAWContract>
    {

       
        public String GetProductName(int ProductID)
        {
            return Channel.GetProductName(ProductID); 
        }
        public String GetPrice(int ProductID)
        {
            return Channel.GetPrice(ProductID); 
        }        
    }
}
