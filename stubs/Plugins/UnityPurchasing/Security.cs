// Stand-in for the in-app purchasing package's receipt validation (UnityEngine.Purchasing.Security): a store
// receipt passes only when its signature checks out against the store's public key and it names this app.
// Google Play receipts are checked (RSA over the purchase data); receipts of any other store are refused.
using System;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;

namespace UnityEngine.Purchasing.Security
{
	public class IAPSecurityException : Exception
	{
		public IAPSecurityException(string message) : base(message)
		{
		}
	}

	public interface IPurchaseReceipt
	{
		string productID { get; }
		DateTime purchaseDate { get; }
		string transactionID { get; }
	}

	public class GooglePlayReceipt : IPurchaseReceipt
	{
		public string productID { get; private set; }
		public DateTime purchaseDate { get; private set; }
		public string transactionID { get; private set; }

		public GooglePlayReceipt(string productID, DateTime purchaseDate, string transactionID)
		{
			this.productID = productID;
			this.purchaseDate = purchaseDate;
			this.transactionID = transactionID;
		}
	}

	public class CrossPlatformValidator
	{
		readonly byte[] googlePublicKey;
		readonly string appBundleId;

		// Apple receipts are refused whatever the root certificate, so it isn't kept.
		public CrossPlatformValidator(byte[] googlePublicKey, byte[] appleRootCert, string appBundleId)
		{
			this.googlePublicKey = googlePublicKey;
			this.appBundleId = appBundleId;
		}

		public IPurchaseReceipt[] Validate(string unityIAPReceipt)
		{
			try
			{
				JsonElement receipt = JsonDocument.Parse(unityIAPReceipt).RootElement;
				string store = receipt.GetProperty("Store").GetString();
				if (store != "GooglePlay")
					throw new IAPSecurityException("Receipts of store " + store + " can't be validated");
				JsonElement payload = JsonDocument.Parse(receipt.GetProperty("Payload").GetString()).RootElement;
				string json = payload.GetProperty("json").GetString();
				if (googlePublicKey == null || googlePublicKey.Length == 0)
					throw new IAPSecurityException("No store key to check the receipt against");
				using (RSA rsa = RSA.Create())
				{
					rsa.ImportSubjectPublicKeyInfo(googlePublicKey, out _);
					if (!rsa.VerifyData(Encoding.UTF8.GetBytes(json), Convert.FromBase64String(payload.GetProperty("signature").GetString()), HashAlgorithmName.SHA1, RSASignaturePadding.Pkcs1))
						throw new IAPSecurityException("Receipt signature is invalid");
				}
				JsonElement purchase = JsonDocument.Parse(json).RootElement;
				if (purchase.GetProperty("packageName").GetString() != appBundleId)
					throw new IAPSecurityException("Receipt is for another app");
				return new IPurchaseReceipt[] { new GooglePlayReceipt(purchase.GetProperty("productId").GetString(), DateTimeOffset.FromUnixTimeMilliseconds(purchase.GetProperty("purchaseTime").GetInt64()).UtcDateTime, purchase.GetProperty("orderId").GetString()) };
			}
			catch (IAPSecurityException)
			{
				throw;
			}
			catch (Exception e)
			{
				// No receipt, a malformed one, or no usable key.
				throw new IAPSecurityException("Invalid receipt: " + e.Message);
			}
		}
	}
}
