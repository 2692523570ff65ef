/*
 * An order whose OrderId setter goes through the inherited SetProperty helper, while ShipTo and
 * OrderDetails are plain auto-properties that bypass it.
 */
using System.Collections.Generic;

namespace VELNOLOR.Core.Models
{
    public class SampleOrder : ObservableBase
    {
        private long _orderId;

        public long OrderId
        {
            get { return _orderId; }
            set { SetProperty(ref _orderId, value); }
        }

        public string ShipTo { get; set; }

        public List<SampleOrderDetail> OrderDetails { get; set; }
    }
}
