using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using VELNOLOR.Core.Contracts.Services;
using VELNOLOR.Core.Models;

namespace VELNOLOR.Core.Services
{
    /// <summary>
    /// Plain sample orders for the MasterDetail template page.
    /// </summary>
    public class SampleDataService : ISampleDataService
    {
        public async Task<IEnumerable<SampleOrder>> GetMasterDetailDataAsync()
        {
            // The await completes at once, so the orders are built synchronously on the caller's
            // thread.
            await Task.CompletedTask;
            return GetOrders();
        }

        private static IEnumerable<SampleOrder> GetOrders()
        {
            var products = new[]
            {
                new SampleOrderDetail { ProductID = 1, ProductName = "Return air sensor", Quantity = 2, UnitPrice = 18.50, CategoryName = "Sensors", CategoryDescription = "Temperature sensors", QuantityPerUnit = "1 piece" },
                new SampleOrderDetail { ProductID = 2, ProductName = "Fan belt", Quantity = 1, UnitPrice = 24.00, CategoryName = "Engine", CategoryDescription = "Engine parts", QuantityPerUnit = "1 piece" },
                new SampleOrderDetail { ProductID = 3, ProductName = "Oil filter", Quantity = 4, UnitPrice = 9.75, Discount = 0.1, CategoryName = "Engine", CategoryDescription = "Engine parts", QuantityPerUnit = "1 piece" }
            };
            foreach (var product in products)
            {
                // For the oil filter, 4 × 9.75 × (1 − 0.1) gives 35.1. Details that set no
                // Discount use its default.
                product.Total = product.Quantity * product.UnitPrice * (1 - product.Discount);
            }

            // The orders share the same detail objects: 10001 has details 1 and 2, 10002 has 2 and
            // 3, and 10003 has all three. Changing a detail changes it in every order that holds
            // it.
            return new List<SampleOrder>
            {
                new SampleOrder { OrderId = 10001, ShipTo = "Depot North", OrderDetails = products.Take(2).ToList() },
                new SampleOrder { OrderId = 10002, ShipTo = "Depot South", OrderDetails = products.Skip(1).ToList() },
                new SampleOrder { OrderId = 10003, ShipTo = "Depot East", OrderDetails = products.ToList() }
            };
        }
    }
}
