// Stand-in for the Google Play Games plug-in's BasicApi types: a plain, offline stand-in.
namespace GooglePlayGames.BasicApi
{
	public enum DataSource
	{
		ReadCacheOrNetwork,
		ReadNetworkOnly
	}
}
