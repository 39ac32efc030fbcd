/*
 * Describes one in-app product by id, type and store ids.
 */
using UnityEngine.Purchasing;

namespace UnityIapCore
{
    public class IapProduct
    {
        public string productID;
        public ProductType productType;
        public IDs ids;
    }

}
