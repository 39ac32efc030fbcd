// Stand-in for Unity IAP (UnityEngine.Purchasing): Product, ProductDefinition, ProductCollection and
// PurchaseEventArgs as the game's UnityIapCore scripts read them. Written from the game's calls only.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    /// <summary>
    /// The id and type a product was registered with.
    /// </summary>
    public class ProductDefinition
    {
        internal ProductDefinition(string id, ProductType type)
        {
            this.id = id;
            this.type = type;
        }

        public string id { get; private set; }

        /// <summary>
        /// The stand-in has no per-store ids, so this is the same as id.
        /// </summary>
        public string storeSpecificId
        {
            get { return id; }
        }

        public ProductType type { get; private set; }
    }

    /// <summary>
    /// One product of the initialised store. It is always available to purchase; it has a receipt
    /// only once StandInStore.MarkOwned was called for its id or an allowed purchase of it succeeded.
    /// </summary>
    public class Product
    {
        internal Product(ProductDefinition definition)
        {
            this.definition = definition;
        }

        public ProductDefinition definition { get; private set; }

        public bool availableToPurchase
        {
            get { return true; }
        }

        public bool hasReceipt
        {
            get { return StandInStore.IsOwned(definition.id); }
        }
    }

    /// <summary>
    /// The products of the initialised store, looked up by id.
    /// </summary>
    public class ProductCollection
    {
        private readonly Dictionary<string, Product> byId;

        internal ProductCollection(IEnumerable<Product> products)
        {
            byId = new Dictionary<string, Product>(StringComparer.Ordinal);

            foreach (var product in products)
            {
                byId[product.definition.id] = product;
            }
        }

        /// <summary>
        /// The product with this id, or null if the store has none (or id is null).
        /// </summary>
        public Product WithID(string id)
        {
            if (id == null)
            {
                return null;
            }

            Product product;
            return byId.TryGetValue(id, out product) ? product : null;
        }
    }

    /// <summary>
    /// Passed to IStoreListener.ProcessPurchase for a successful purchase.
    /// </summary>
    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product purchasedProduct)
        {
            this.purchasedProduct = purchasedProduct;
        }

        public Product purchasedProduct { get; private set; }
    }
}
