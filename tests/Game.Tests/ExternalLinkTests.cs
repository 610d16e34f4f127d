using UnityEngine;
using Xunit;

// J22: tapping a visible link opens its URL; a faded-out one does nothing.
public class ExternalLinkTests : EngineTest
{
	[Fact]
	public void TapOnVisibleLinkOpensUrlAndHiddenLinkDoesNot()
	{
		GoUrl link = null;
		Host.Build(() =>
		{
			GameObject camera = new GameObject("Main Camera");
			camera.tag = "MainCamera";
			camera.AddComponent<Camera>().orthographic = true;
			camera.transform.position = new Vector3(0, 0, -10);
			GameObject icon = new GameObject("Link");
			icon.transform.position = new Vector3(3, -2, 0);
			icon.AddComponent<SpriteRenderer>();
			icon.AddComponent<BoxCollider2D>();
			link = icon.AddComponent<GoUrl>();
			link.url = "https://example.com/game";
		});
		Tap(link.gameObject);
		Assert.Equal(new[] { "https://example.com/game" }, Host.OpenedUrls);

		link.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
		Tap(link.gameObject);
		Assert.Single(Host.OpenedUrls);
	}
}
