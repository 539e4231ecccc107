/*
 * Covers ads, purchases, cloud saves and plane buying through the scene's managers. Saved data is
 * read back by calling Load on a new AndroidCloudSaveManager whose callback keeps the bytes, and
 * written with Save, so a profile can be carried from one freshly loaded scene to the next. Ad
 * results and payment approval are set on the Advertisement and UnityPurchasing classes before the
 * calls under test.
 */
using System.Text;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using Xunit;

public class ServiceTests
{
	[Fact]
	public void AnAdComesAtTheFirstChanceThenEveryThirdButNotTooSoonNorOnceRemoved()
	{
		GameScene scene = Play.Load();
		AdsManager ads = scene.adsManager;
		ads.minAdDelay = 0f;
		bool closed = false;
		// With minAdDelay 0 the first chance shows an ad whose close callback runs after a frame;
		// the next two chances are refused and the third shows again.
		Assert.True(ads.CanShowAd(() => closed = true));
		Engine.Step();
		Assert.True(closed);

		Assert.False(ads.CanShowAd(null));
		Assert.False(ads.CanShowAd(null));
		Assert.True(ads.CanShowAd(() => { }));
		Engine.Step();

		// A minAdDelay of 100 refuses three chances in a row, and removed ads refuse even with no
		// delay.
		ads.minAdDelay = 100f;
		for (int i = 0; i < 3; i++) {
			Assert.False(ads.CanShowAd(null));
		}
		ads.minAdDelay = 0f;
		scene.playerProfile.SetAdsRemoved(true);
		Assert.False(ads.CanShowAd(null));
	}

	[Fact]
	public void ARewardedVideoRewardsOnlyWhenWatchedToTheEnd()
	{
		GameScene scene = Play.Load();
		string result = null;
		Assert.True(scene.adsManager.ShowRewardedAd(() => result = "finished", () => result = "closed"));
		Assert.Equal("finished", result);

		// With a Skipped result ShowRewardedAd still returns true but calls the closed callback,
		// not the finished one.
		Advertisement.StandInResult = ShowResult.Skipped;
		Assert.True(scene.adsManager.ShowRewardedAd(() => result = "finished", () => result = "closed"));
		Assert.Equal("closed", result);
	}

	[Fact]
	public void RemoveAdsTakesAPaidPurchase()
	{
		GameScene scene = Play.Load();
		// Without approved payments the button leaves ads on; with approval it removes them and
		// logs "Ads removed".
		scene.removeAdsButton.onClick.Invoke();
		Assert.False(scene.playerProfile.AdsRemoved);

		UnityPurchasing.StandInApprovePayments(true);
		string log = Play.Log(() => scene.removeAdsButton.onClick.Invoke());
		Assert.True(scene.playerProfile.AdsRemoved);
		Assert.Contains("Ads removed", log);
	}

	[Fact]
	public void ASavedProfileLoadsBackOnANewInstall()
	{
		GameScene scene = Play.Load();
		// Price 0 lets plane 2 be bought with no points.
		scene.planes.planes[2].price = 0;
		Assert.True(scene.planes.BuyPlane(2));
		scene.playerProfile.SetAdsRemoved(true);
		byte[] saved = null;
		new AndroidCloudSaveManager(data => saved = data).Load();

		scene = Play.Load();
		Assert.False(scene.playerProfile.AdsRemoved);
		// Save on a manager with no callback writes the earlier bytes back, and the scene's own
		// manager Load restores the ads flag and the owned plane.
		new AndroidCloudSaveManager(null).Save(saved);
		scene.cloudSaveManager.Load();
		Assert.True(scene.playerProfile.AdsRemoved);
		Assert.True(scene.planes.planes[2].available);
		Assert.Equal("Owned", scene.planes.planes[2].priceText.text);
	}

	[Fact]
	public void NothingIsSavedOrDeletedWhileSignedOut()
	{
		GameScene scene = Play.Load();
		scene.playerProfile.SetAdsRemoved(true);
		byte[] before = null;
		new AndroidCloudSaveManager(data => before = data).Load();

		GameObject signedOut = new GameObject();
		signedOut.SetActive(false);
		// An inactive SocialController as the instance signs the player out, so Save and Delete
		// must leave the saved bytes unchanged.
		SocialController.instance = signedOut.AddComponent<SocialController>();
		scene.cloudSaveManager.Save(Encoding.UTF8.GetBytes("500;0;"));
		scene.cloudSaveManager.Delete();
		byte[] after = null;
		new AndroidCloudSaveManager(data => after = data).Load();
		Assert.Equal(before, after);
	}

	[Fact]
	public void APlaneIsBoughtOnceWithPointsEarnedFromARoundsStars()
	{
		GameScene scene = Play.Round();
		Planes planes = scene.planes;
		// Indices -1 and Length are out of range and refused, as are plane 0 and plane 1 at price
		// 2 with no points.
		Assert.False(planes.BuyPlane(-1));
		Assert.False(planes.BuyPlane(planes.planes.Length));
		Assert.False(planes.BuyPlane(0));
		planes.planes[1].price = 2;
		Assert.False(planes.BuyPlane(1));

		// Two stars, the second after spawnInterval, then a missile hit that ends the round leave
		// 2 points; buying plane 1 spends both, and buying it again is refused.
		Play.Hit(scene.starsManager.Stars[0], scene.player.gameObject);
		Engine.Run(scene.starsManager.spawnInterval);
		Play.Hit(scene.starsManager.Stars[0], scene.player.gameObject);
		Play.Hit(scene.missilesManager.Missiles[0], scene.player.gameObject);
		Assert.Equal(2, scene.playerProfile.Points);

		Assert.True(planes.BuyPlane(1));
		Assert.Equal(0, scene.playerProfile.Points);
		Assert.Equal("Owned", planes.planes[1].priceText.text);
		Assert.False(planes.BuyPlane(1));

		// Reset takes plane 1 back but keeps plane 0 available.
		planes.Reset();
		Assert.False(planes.planes[1].available);
		Assert.True(planes.planes[0].available);
	}
}
