/*
 * Wraps a Java object of the Games$BaseGamesApiMethodImpl class, either adopting an existing
 * native pointer or creating a new instance bound to a GoogleApiClient.
 */
using Com.Google.Android.Gms.Common.Api;
using Google.Developers;
using System;

namespace Com.Google.Android.Gms.Games
{
	public class Games_BaseGamesApiMethodImpl<R> : JavaObjWrapper where R : Result
	{
		private const string CLASS_NAME = "com/google/android/gms/games/Games$BaseGamesApiMethodImpl";

		public Games_BaseGamesApiMethodImpl(IntPtr ptr) : base(ptr)
		{
		}

		public Games_BaseGamesApiMethodImpl(GoogleApiClient client) : base()
		{
			CreateInstance(CLASS_NAME, new object[]
			{
				client
			});
		}
	}
}
