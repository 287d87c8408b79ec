// Stand-in for the in-app purchasing package's receipt validation (UnityEngine.Purchasing.Security): a receipt's
// signature is checked against the store's public key, and the project holds none (GooglePlayTangle), so every receipt
// is refused.
using System;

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

	public class CrossPlatformValidator
	{
		readonly byte[] googlePublicKey;

		public CrossPlatformValidator(byte[] googlePublicKey, byte[] appleRootCert, string appBundleId)
		{
			this.googlePublicKey = googlePublicKey;
		}

		public IPurchaseReceipt[] Validate(string unityIAPReceipt)
		{
			if (googlePublicKey == null || googlePublicKey.Length == 0)
				throw new IAPSecurityException("No store key to check the receipt against");
			throw new IAPSecurityException("Receipt signatures are not checked by this stand-in");
		}
	}
}
