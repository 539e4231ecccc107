// Stand-in for Unity IAP's set-up and store: a plain, offline stand-in; purchases are declined unless a test approves them.
using System;
using System.Collections.Generic;
using UnityEngine.Purchasing.Extension;

namespace UnityEngine.Purchasing
{
	public class StandardPurchasingModule : IPurchasingModule
	{
		public static StandardPurchasingModule Instance()
		{
			return new StandardPurchasingModule();
		}
	}

	public class ConfigurationBuilder
	{
		internal readonly List<Product> products = new List<Product>();

		public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
		{
			return new ConfigurationBuilder();
		}

		/// <summary>
		/// The store-specific id is the GooglePlay entry of storeIDs, else id.
		/// </summary>
		public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
		{
			string storeSpecificId = storeIDs != null ? storeIDs.ForStore(GooglePlay.Name) : null;
			products.Add(new Product(new ProductDefinition(id, storeSpecificId ?? id, type), true));
			return this;
		}
	}

	public static class UnityPurchasing
	{
		private static bool paymentsApproved;

		static UnityPurchasing()
		{
			Engine.Unloaded += () => paymentsApproved = false;
		}

		/// <summary>
		/// Test hook: while false (the default) every purchase is declined.
		/// </summary>
		public static void StandInApprovePayments(bool approved)
		{
			paymentsApproved = approved;
		}

		/// <summary>
		/// Answers listener.OnInitialized at once.
		/// </summary>
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			listener.OnInitialized(new StoreController(listener, new ProductCollection(builder.products)), new ExtensionProvider());
		}

		private class StoreController : IStoreController
		{
			private readonly IStoreListener listener;

			public ProductCollection products { get; private set; }

			public StoreController(IStoreListener listener, ProductCollection products)
			{
				this.listener = listener;
				this.products = products;
			}

			public void InitiatePurchase(Product product)
			{
				if (paymentsApproved) {
					listener.ProcessPurchase(new PurchaseEventArgs(product));
				} else {
					listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
				}
			}
		}

		private class ExtensionProvider : IExtensionProvider
		{
			private readonly AppleExtensions apple = new AppleExtensions();

			public T GetExtension<T>() where T : IStoreExtension
			{
				return apple is T ? (T)(IStoreExtension)apple : default(T);
			}
		}

		/// <summary>
		/// Nothing to restore here: answers true.
		/// </summary>
		private class AppleExtensions : IAppleExtensions
		{
			public void RestoreTransactions(Action<bool> callback)
			{
				callback(true);
			}
		}
	}
}
