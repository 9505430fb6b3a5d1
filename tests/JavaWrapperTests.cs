/*
 * Checks both constructors of a Java wrapper: one wraps an existing pointer as RawObject, and the
 * other records the Java class name and the client as its one creation argument. Tests in this
 * assembly run one at a time because they share static engine state.
 */
using System;
using Com.Google.Android.Gms.Common.Api;
using Com.Google.Android.Gms.Games;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class JavaWrapperTests
{
	class GamesResult : Result { }

	[Fact]
	public void WrapsAPointerOrCreatesItsJavaClassWithTheClient()
	{
		// The pointer value passes through unchanged.
		var wrapped = new Games_BaseGamesApiMethodImpl<GamesResult>(new IntPtr(42));
		Assert.Equal(new IntPtr(42), wrapped.RawObject);

		var client = new GoogleApiClient(new IntPtr(7));
		// Only the class name and the client are recorded. No pointer is supplied.
		var created = new Games_BaseGamesApiMethodImpl<GamesResult>(client);
		Assert.Equal("com/google/android/gms/games/Games$BaseGamesApiMethodImpl", created.ClassName);
		Assert.Same(client, Assert.Single(created.Arguments));
	}
}
