// Stand-in for Unity IAP (UnityEngine.Purchasing): ConfigurationBuilder and StandardPurchasingModule,
// which the game uses to list its products before UnityPurchasing.Initialize. Written from the game's
// calls only.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    /// <summary>
    /// Collects the products to register with the store.
    /// </summary>
    public class ConfigurationBuilder
    {
        private readonly List<ProductDefinition> definitions = new List<ProductDefinition>();

        private ConfigurationBuilder()
        {
        }

        internal IEnumerable<ProductDefinition> Definitions
        {
            get { return definitions; }
        }

        /// <summary>
        /// A new, empty builder. The modules are accepted and not used.
        /// </summary>
        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
        {
            return new ConfigurationBuilder();
        }

        /// <summary>
        /// Registers a product. A second call with the same id replaces the first; storeIDs is ignored.
        /// </summary>
        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            if (id == null)
            {
                throw new ArgumentNullException("id");
            }

            definitions.RemoveAll(d => string.Equals(d.id, id, StringComparison.Ordinal));
            definitions.Add(new ProductDefinition(id, type));
            return this;
        }
    }

    /// <summary>
    /// The default purchasing module.
    /// </summary>
    public class StandardPurchasingModule : IPurchasingModule
    {
        private static readonly StandardPurchasingModule instance = new StandardPurchasingModule();

        private StandardPurchasingModule()
        {
        }

        public static StandardPurchasingModule Instance()
        {
            return instance;
        }
    }
}
