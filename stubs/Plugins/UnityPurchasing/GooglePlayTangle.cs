// Stand-in for the class the purchasing package generates from the store's public key (its receipt
// obfuscator): none was generated for this project, so it holds no key and every receipt is refused.
namespace UnityEngine.Purchasing.Security
{
	public static class GooglePlayTangle
	{
		public static byte[] Data()
		{
			return new byte[0];
		}
	}
}
