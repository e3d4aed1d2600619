// Stands in for the Facebook SDK for Unity (Facebook.Unity): a sign-in stand-in whose login gives the user id from the setting FB_USER_ID and a token derived from it.
using System;
using System.Collections.Generic;

namespace Facebook.Unity
{
	public delegate void InitDelegate();

	public delegate void FacebookDelegate<T>(T result);

	public interface ILoginResult
	{
		AccessToken AccessToken { get; }
		string Error { get; }
		bool Cancelled { get; }
	}

	public class AccessToken
	{
		// The token of the signed-in user, null before a login.
		public static AccessToken CurrentAccessToken { get; internal set; }

		public string TokenString { get; internal set; }
		public string UserId { get; internal set; }
		public DateTime ExpirationTime { get; internal set; }

		// The token the stand-in issues for a user id: the lower-case hex SHA-256 of the id's UTF-8 bytes.
		internal static string TokenFor(string userId)
		{
			byte[] hash = System.Security.Cryptography.SHA256.HashData(System.Text.Encoding.UTF8.GetBytes(userId));
			return Convert.ToHexString(hash).ToLowerInvariant();
		}
	}

	class LoginResult : ILoginResult
	{
		public AccessToken AccessToken { get; set; }
		public string Error { get; set; }
		public bool Cancelled { get; set; }
	}

	public static class FB
	{
		public static bool IsInitialized { get; private set; }

		public static void Init(InitDelegate onInitComplete = null)
		{
			IsInitialized = true;
			if (onInitComplete != null) onInitComplete();
		}

		// Signs in the user named by the setting FB_USER_ID (default 100000000000001); the token lasts 60 days.
		public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
		{
			string userId = Environment.GetEnvironmentVariable("FB_USER_ID");
			if (string.IsNullOrEmpty(userId)) userId = "100000000000001";
			AccessToken token = new AccessToken();
			token.UserId = userId;
			token.TokenString = AccessToken.TokenFor(userId);
			token.ExpirationTime = DateTime.Now.AddDays(60);
			AccessToken.CurrentAccessToken = token;
			LoginResult result = new LoginResult();
			result.AccessToken = token;
			if (callback != null) callback(result);
		}
	}
}
