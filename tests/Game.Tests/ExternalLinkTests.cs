using UnityEngine;
using Xunit;

// J22: tapping a visible link opens its URL; a faded-out one does nothing.
public class ExternalLinkTests : EngineTest
{
	[Fact]
	public void TapOnVisibleLinkOpensUrlAndHiddenLinkDoesNot()
	{
		GoUrl link = null;
		MenuScene.Load(m => link = MenuScene.Put(m.screens[0], "Link", 3, -2).AddComponent<GoUrl>());
		link.url = "https://example.com/game";
		SpriteRenderer icon = link.gameObject.AddComponent<SpriteRenderer>();
		Tap(link.gameObject);
		Assert.Equal(new[] { "https://example.com/game" }, Host.OpenedUrls);

		icon.color = new Color(1, 1, 1, 0);
		Tap(link.gameObject);
		Assert.Single(Host.OpenedUrls);
	}
}
