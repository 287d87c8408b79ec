// Stand-in for the class the purchasing package generates from the store's root certificate (its receipt
// obfuscator): none was generated for this project, so it holds no certificate and every receipt is refused.
namespace UnityEngine.Purchasing.Security
{
	public static class AppleTangle
	{
		public static byte[] Data()
		{
			return new byte[0];
		}
	}
}
