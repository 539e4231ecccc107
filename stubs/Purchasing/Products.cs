// Stand-in for Unity IAP's products, store ids and purchase event: a plain, offline stand-in.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
	public class ProductDefinition
	{
		public string id { get; private set; }
		public string storeSpecificId { get; private set; }
		public ProductType type { get; private set; }

		public ProductDefinition(string id, string storeSpecificId, ProductType type)
		{
			this.id = id;
			this.storeSpecificId = storeSpecificId;
			this.type = type;
		}
	}

	/// <summary>
	/// Only the definition and availability are kept here; Unity IAP's Product also carries
	/// metadata such as the price and, after a purchase, a receipt and transaction id.
	/// </summary>
	public class Product
	{
		public ProductDefinition definition { get; private set; }
		public bool availableToPurchase { get; private set; }

		internal Product(ProductDefinition definition, bool availableToPurchase)
		{
			this.definition = definition;
			this.availableToPurchase = availableToPurchase;
		}
	}

	public class ProductCollection
	{
		private readonly List<Product> products;

		internal ProductCollection(List<Product> products)
		{
			this.products = products;
		}

		/// <summary>
		/// Null if no product has this id.
		/// </summary>
		public Product WithID(string id)
		{
			foreach (Product product in products) {
				if (product.definition.id == id) {
					return product;
				}
			}
			return null;
		}
	}

	public class PurchaseEventArgs
	{
		public Product purchasedProduct { get; private set; }

		internal PurchaseEventArgs(Product purchasedProduct)
		{
			this.purchasedProduct = purchasedProduct;
		}
	}

	/// <summary>
	/// Store-specific ids of one product, keyed by store name.
	/// </summary>
	public class IDs : IEnumerable
	{
		private readonly Dictionary<string, string> byStore = new Dictionary<string, string>();

		public void Add(string id, params string[] stores)
		{
			foreach (string store in stores) {
				byStore[store] = id;
			}
		}

		internal string ForStore(string store)
		{
			string id;
			return byStore.TryGetValue(store, out id) ? id : null;
		}

		public IEnumerator GetEnumerator()
		{
			return byStore.GetEnumerator();
		}
	}

	public static class AppleAppStore
	{
		public const string Name = "AppleAppStore";
	}

	public static class GooglePlay
	{
		public const string Name = "GooglePlay";
	}
}
