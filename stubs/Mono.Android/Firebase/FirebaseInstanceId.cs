// Stands in for Firebase.Iid.FirebaseInstanceId of the Xamarin.Firebase.Iid binding: the app instance's id and its tokens.
using System;
using System.Collections.Generic;
using System.Security.Cryptography;

namespace Firebase.Iid
{
	public sealed class FirebaseInstanceId : Java.Lang.Object
	{
		readonly string id = NewKey (8);
		readonly Dictionary<string, string> tokens = new Dictionary<string, string> ();

		FirebaseInstanceId ()
		{
		}

		public static FirebaseInstanceId Instance { get; } = new FirebaseInstanceId ();

		/// <summary>
		/// One token per sender and scope for this instance; asking again gives the same token.
		/// </summary>
		public string GetToken (string authorizedEntity, string scope)
		{
			if (authorizedEntity == null || scope == null)
				throw new Java.Lang.Exception ("java.io.IOException: INVALID_PARAMETERS");
			lock (tokens)
			{
				var key = authorizedEntity + "\n" + scope;
				if (!tokens.TryGetValue (key, out var token))
					tokens.Add (key, token = id + ":" + NewKey (105));
				return token;
			}
		}

		static string NewKey (int bytes)
		{
			var data = new byte [bytes];
			using (var rng = RandomNumberGenerator.Create ())
				rng.GetBytes (data);
			return Convert.ToBase64String (data).TrimEnd ('=').Replace ('+', '-').Replace ('/', '_');
		}
	}
}
