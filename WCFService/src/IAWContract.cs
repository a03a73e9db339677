/*
 * Declares a WCF contract that returns a product's name and its price, both as strings.
 */
using System;
using System.ServiceModel;

namespace WCFContracts
{
    [ServiceContract]
    public interface IAWContract
    {
        [OperationContract]
        String GetProductName(int ProductID);

        [OperationContract]
        String GetPrice(int ProductID);
    }
}
