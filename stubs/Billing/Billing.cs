// Stand-in for Google Play billing (play.billing.v3), which no registry serves: a store that never takes
// payment. Its inventory is empty at start; nothing in the game adds to it. Only the members the game calls.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;

namespace play.billing.v3
{
    public interface IPlayListener
    {
        void Connected();
        void Disconnected();
    }

    public static class Security
    {
        public static bool ExpectSignature { get; set; }
    }

    public class Purchase
    {
        public string Sku { get; set; }
    }

    public class Inventory
    {
        public List<Purchase> Purchases { get; } = new List<Purchase>();

        public void ErasePurchase(string sku)
        {
            Purchases.RemoveAll(p => p.Sku == sku);
        }
    }

    /// <summary>
    /// The store's reply to a request. Message is never null.
    /// </summary>
    public class Response
    {
        public bool Success { get; set; }
        public string Message { get; set; } = "";
        public List<Purchase> PurchasedItems { get; set; } = new List<Purchase>();
    }

    public abstract class Request
    {
        public int RequestId { get; }

        protected Request(int requestId)
        {
            RequestId = requestId;
        }

        internal abstract Response Answer(Inventory inventory);
    }

    public class GetPurchases : Request
    {
        public GetPurchases(string itemType, int requestId) : base(requestId)
        {
        }

        internal override Response Answer(Inventory inventory)
        {
            // A copy, so the caller's list and the inventory stay apart.
            return new Response { Success = true, PurchasedItems = inventory.Purchases.ToList() };
        }
    }

    public class GetSkuDetails : Request
    {
        public GetSkuDetails(string itemType, int requestId, List<string> skus) : base(requestId)
        {
        }

        internal override Response Answer(Inventory inventory)
        {
            return new Response { Success = true };
        }
    }

    public class Buy : Request
    {
        private readonly string sku;

        public Buy(string sku, int requestId, string itemType, string developerPayload) : base(requestId)
        {
            this.sku = sku;
        }

        /// <summary>
        /// No payment is taken here, so no purchase ever succeeds. The two reserved test SKUs
        /// answer as Play answers them.
        /// </summary>
        internal override Response Answer(Inventory inventory)
        {
            if (sku == "android.test.canceled")
            {
                return new Response { Message = "Purchase of " + sku + ": user cancelled." };
            }
            if (sku == "android.test.item_unavailable")
            {
                return new Response { Message = "Item unavailable: " + sku };
            }
            return new Response { Message = "No payment is taken for " + sku + "." };
        }
    }

    public class ConsumePurchase : Request
    {
        private readonly Purchase purchase;

        public ConsumePurchase(Purchase purchase, int requestId) : base(requestId)
        {
            this.purchase = purchase;
        }

        internal override Response Answer(Inventory inventory)
        {
            if (!inventory.Purchases.Remove(purchase))
            {
                return new Response { Message = "Not owned: " + purchase.Sku };
            }
            return new Response { Success = true };
        }
    }

    public class BillingService : IDisposable
    {
        private readonly IPlayListener listener;

        public Inventory CurrentInventory { get; } = new Inventory();

        public BillingService(Activity activity, IPlayListener listener, string publicKey)
        {
            this.listener = listener;
        }

        public Task<bool> Connect()
        {
            listener.Connected();
            return Task.FromResult(true);
        }

        public Task<Response> SendRequest(Request request)
        {
            return Task.FromResult(request.Answer(CurrentInventory));
        }

        /// <summary>
        /// No purchase screen is ever opened here, so no result is the store's.
        /// </summary>
        public bool HandleActivityResult(int requestCode, int resultCode, Intent data)
        {
            return false;
        }

        public void Dispose()
        {
            listener.Disconnected();
        }
    }
}
