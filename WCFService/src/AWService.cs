/*
 * Implements IAWContract by naming products from their ID and returning a randomly scaled price
 * string.
 */
using System;
using WCFContracts;
namespace WCFService {
  public class AWService : IAWContract {
    public string GetProductName(int ProductID) {
      return $"Product{ProductID}";
    }

    public string GetPrice(int ProductID) {
      var Random = new Random();
      // Next(10) gives 0 to 9, so ID 5 yields a multiple of 5 from 0 to 45.
      return (ProductID * Random.Next(10)).ToString();
    }
  }
}
