/*
 * Runs the game inside an Android activity and wires it to in-app billing. OnCreate builds Game1
 * and shows its view, then creates the BillingService and starts Connect. Once the connection
 * succeeds, it asks for owned purchases and for details of the four store SKUs. The static myself,
 * m_service and purchaseList give game code a way to reach billing without holding the activity.
 * Every request takes a fresh id from m_requestId. Each request's result is handled in a
 * continuation that uses RunOnUiThread to show toasts and update shared state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;
using Microsoft.Xna.Framework;
using play.billing.v3;

namespace DorsaRio
{
    /// <summary>
    /// The listed ConfigurationChanges tell Android not to recreate the activity on rotation or
    /// keyboard changes, so the running game and billing connection survive them.
    /// </summary>
    [Activity(
        Label = "VELMENEX Tiles",
        MainLauncher = true,
        Icon = "@drawable/icon",
        Theme = "@style/Theme.Splash",
        AlwaysRetainTaskState = true,
        LaunchMode = LaunchMode.SingleInstance,
        ScreenOrientation = ScreenOrientation.UserLandscape,
        ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.KeyboardHidden | ConfigChanges.Keyboard | ConfigChanges.ScreenSize
        )]
    public class Activity1 : AndroidGameActivity, IPlayListener
    {
        /// <summary>
        /// Post-incremented on every send, so each request made by this activity gets a distinct
        /// id.
        /// </summary>
        private int m_requestId = 1;

        //Get this from your http://play.google.com/apps/publish account
        private String m_sig = "YOUR_PLAY_LICENSE_KEY";

        /// <summary>
        /// Set in OnCreate and disposed in OnDestroy.
        /// </summary>
        public static BillingService m_service { get; set; }
        public static Activity1 myself { get; set; }
        /// <summary>
        /// IsPurchased reads this list and GetPurchases replaces it.
        /// </summary>
        public static List<Purchase> purchaseList { get; set; }

        private bool m_dlc01_isPurchased = false;

        /// <summary>
        /// Filled by loadSKUList. Index positions here are the skuIndex values used by BuyItem(int)
        /// and Consume.
        /// </summary>
        public List<string> storeItems;

        protected override void OnCreate(Bundle bundle)
        {
            myself = this;

            // These handlers are attached before any billing task is started, so faults from those
            // tasks are caught.
            System.Threading.Tasks.TaskScheduler.UnobservedTaskException += TaskScheduler_UnobservedTaskException;
            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;

            
            // Created before any billing call, so IsPurchased works on an empty list from the
            // start.
            purchaseList = new List<Purchase>(); 

            base.OnCreate(bundle);

            Game1 g = new Game1();
            // MonoGame exposes the view it renders into through the game's services, and that view
            // becomes the activity content.
            SetContentView((View)g.Services.GetService(typeof(View)));

            Security.ExpectSignature = true;
            // The activity is passed twice: once as the Android context and once as the
            // IPlayListener that gets Connected and Disconnected.
            m_service = new BillingService(this, this, m_sig);
            var firstTask = m_service.Connect();

            // storeItems has to be filled before the continuation below passes it to
            // GetSkuDetails.
            loadSKUList();

            firstTask.ContinueWith((t) =>
            {
                // If the connection fails, the result is false and no purchase or SKU request is
                // sent.
                if (t.Result)
                {
                    //Get Purchases since you may have something pre-purchased in testing.
                    m_service.SendRequest(new GetPurchases("inapp", m_requestId++));

                    //Go ahead and request the item list.
                    m_service.SendRequest(new GetSkuDetails("inapp", m_requestId++, storeItems));
                }
            });

            // Last: on the desktop Run() returns only when the game window closes.
            g.Run();
        }

        /// <summary>
        /// Every SKU is "dorsario_dlc_" plus a lowercase category name. The list order is what
        /// skuIndex means in BuyItem(int) and Consume.
        /// </summary>
        private void loadSKUList()
        {
            // A new list on each call, so calling it again does not add duplicates.
            storeItems = new List<string>();
            storeItems.Add("dorsario_dlc_animals");
            storeItems.Add("dorsario_dlc_food");
            storeItems.Add("dorsario_dlc_nature");
            storeItems.Add("dorsario_dlc_seasonal");
        }

        protected override void OnDestroy()
        {
            Log.Debug(GetType().Name, "OnDestroy.");
            if (m_service != null)
                m_service.Dispose();

            base.OnDestroy();
        }

        public bool IsPurchased(string categoryName)
        {
            bool result = false;
            // The category is trimmed and lowercased, so " Animals " becomes
            // "dorsario_dlc_animals". An unknown name or an empty purchase list gives false.
            string sku = "dorsario_dlc_" + categoryName.Trim().ToLower();

            // This is a linear, exact, case-sensitive scan that stops at the first matching SKU.
            int purchasesCount = purchaseList.Count;
            for (int i = 0; i < purchasesCount; i++)
            {
                if (purchaseList[i].Sku == sku)
                {
                    result = true;
                    break;
                }
            }
            return result;
        }

        public string GetPurchases()
        {
            // The list is emptied at once, so IsPurchased returns false until the request
            // succeeds. On failure the list stays empty.
            purchaseList.Clear();

            StringBuilder sb = new StringBuilder();
            m_service.SendRequest(new GetPurchases("inapp", m_requestId++)).ContinueWith((t) => {
            RunOnUiThread(() => {
                if (t.Result.Success) {
                    sb = new StringBuilder();
                    sb.Append("Purchases: ");
                    // For the owned SKUs animals and food this builds "Purchases:
                    // dorsario_dlc_animals,dorsario_dlc_food," and the next line drops the
                    // trailing comma.
                    t.Result.PurchasedItems.Select(x => x.Sku).ToList().ForEach(x => sb.AppendFormat("{0},", x));
                    sb.Remove(sb.Length - 1, 1);

                    // The shared list is replaced by the service's result list, not copied into.
                    purchaseList = t.Result.PurchasedItems;
                } else {
                    Toast.MakeText(this, "Get Purchases request failure. Error: " + t.Result.Message, ToastLength.Short).Show();
                }
            });
            });

            return sb.ToString();
        }

        //
        // categoryName can either be one of these: animals, food, nature, seasonal
        //
        public bool BuyItem(string categoryName)
        {

            // Same SKU rule as IsPurchased: "Food" becomes "dorsario_dlc_food".
            string sku = "dorsario_dlc_" + categoryName.Trim().ToLower();
            bool result = SendBuyRequest(sku);
            if (result)
            {
                // Refreshes purchaseList when SendBuyRequest reports true.
                GetPurchases();
            }

            return result;
        }

        public bool BuyItem(int skuIndex = 0)
        {
            // Index 0 is animals and 3 is seasonal. Any index outside 0 to 3 throws
            // ArgumentOutOfRangeException.
            return SendBuyRequest(storeItems[skuIndex]);
            
        }

        public bool CancelItem(int skuIndex = 0)
        {
            // Buys the reserved Android test product that always comes back cancelled. skuIndex is
            // not used here or in ItemUnavailable.
            return SendBuyRequest("android.test.canceled");
        }

        public bool ItemUnavailable(int skuIndex = 0)
        {
            return SendBuyRequest("android.test.item_unavailable");
        }

        public void GetSKUDetails()
        {
            m_service.SendRequest(new GetSkuDetails("inapp", m_requestId++, storeItems)).ContinueWith((t) => {
                RunOnUiThread(() => {
                    // Only failure is reported. A successful result is not stored here.
                    if (!t.Result.Success) {
                        Toast.MakeText(this, "GetSkuDetail failure. Error: " + t.Result.Message, ToastLength.Short).Show();
                    }
                });
            });
        }

        public void Consume(int skuIndex = 0) {
            // Searches the service's CurrentInventory, not purchaseList, for the first purchase
            // whose SKU is storeItems[skuIndex].
            var sku = m_service.CurrentInventory.Purchases.Where(x => x.Sku == storeItems[skuIndex]).FirstOrDefault();
            if (sku == null) {
                Toast.MakeText(this, "There are no purchases to consume.", ToastLength.Short).Show();
            } else {
                m_service.SendRequest(new ConsumePurchase(sku, m_requestId++)).ContinueWith((t) => {
                    RunOnUiThread(() => {
                        if (t.Result.Success) {
                            // Once the consume succeeds, the purchase is removed from the
                            // inventory, so a second Consume finds nothing.
                            m_service.CurrentInventory.ErasePurchase(sku.Sku);
                        } else {
                            Toast.MakeText(this, "Consume failure. Error: " + t.Result.Message, ToastLength.Short).Show();
                        }
                    });
                });
            }
        }

        void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            var exception = e.ExceptionObject;
        }

        void TaskScheduler_UnobservedTaskException(object sender, System.Threading.Tasks.UnobservedTaskExceptionEventArgs e)
        {
            // Marking the exception observed stops the runtime from escalating it when the faulted
            // task is collected.
            e.SetObserved();
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            // The service returns false for results that are not its own, and those go on to the
            // base class.
            if (!m_service.HandleActivityResult(requestCode, (int)resultCode, data))
            {
                base.OnActivityResult(requestCode, resultCode, data);
            }
        }

        public void Connected()
        {
        }

        public void Disconnected()
        {
        }

        public bool SendBuyRequest(String sku)
        {
            bool functionResult = false;
            Buy buy = new Buy(sku, m_requestId++, "inapp", "");
            m_service.SendRequest(buy).ContinueWith((t) => {
                RunOnUiThread(() => {
                    if (t.Result.Success) {
                        functionResult = true;
                        Toast.MakeText(this, "Thank you for your purchase!", ToastLength.Short).Show();
                    } else {
                        functionResult = false;
                        // A failure message that contains "user cancelled" (any case, after
                        // trimming) produces no toast. IndexOf gives -1 when the text is not
                        // found.
                        if (t.Result.Message.Trim().ToLower().IndexOf("user cancelled") <= -1)
                        {
                            Toast.MakeText(this, "Purchase failure. Error: " + t.Result.Message, ToastLength.Short).Show();
                        }
                    }
                });
            });
            return functionResult;
        }

        public static void openURL(string targetURL)
        {
        }


    }
}
