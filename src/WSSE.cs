/*
 * Produces the three UsernameToken values: a UTC timestamp, a random Base64 nonce, and a Base64
 * SHA-1 digest of nonce bytes, timestamp and password, which TournamentServices.MakeRequest places
 * in its X-WSSE header.
 */
using System;
using System.Security.Cryptography;
using System.Text;


public class WSSE
{
	/**
	  yyyy-MM-dd\\THH:mm:ss :时间格式为"2008-09-23T06:39:05Z"
    */
	public static string MakeCreated()
	{
		// 获取当前时间
		string created = DateTime.UtcNow.ToString("yyyy-MM-dd\\THH:mm:ss\\Z");
		return created;
	}

	public static string MakeNonceForPasswordDigest()
	{
		// 随机生成
		byte[] nonceBytes = new byte[16];
		using (RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider())
		{
			// 16 random bytes encode to 24 Base64 characters.
			rng.GetBytes(nonceBytes);
		}
		string nonce = Convert.ToBase64String(nonceBytes);
		return nonce;
	}

	/**
	 * 生成密码认证所需的加密串
	 */
	public static string BuildPassDigest(string _nonceForPassDigest, string _created, string _password)
	{
		// The nonce is hashed as its decoded bytes, not its Base64 text, so input that is not
		// Base64 makes FromBase64String throw.
		byte[] nonceForPasswordDigest = Convert.FromBase64String(_nonceForPassDigest);
		byte[] created = Encoding.UTF8.GetBytes(_created);
		byte[] passWord = Encoding.UTF8.GetBytes(_password);
		SHA1CryptoServiceProvider sha = new SHA1CryptoServiceProvider();
		sha.TransformBlock(nonceForPasswordDigest, 0, nonceForPasswordDigest.Length, nonceForPasswordDigest, 0);
		sha.TransformBlock(created, 0, created.Length, created, 0);
		sha.TransformFinalBlock(passWord, 0, passWord.Length);
		byte[] buildPassDigest = sha.Hash;
		return Convert.ToBase64String(buildPassDigest).Replace("-", string.Empty);
	}

}
