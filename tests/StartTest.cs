/*
 * Checks that premenu moves on to menu after one frame and that pregame moves on to game only
 * after about one second.
 */
using UnityEngine;
using Xunit;

public class StartTest : GameTest {
	[Fact]
	public void PreMenuLoadsTheMenuAndPreGameTheGameAfterOneSecond() {
		Host.Load("premenu", () => make<preMenu>("preMenu"));
		Host.Step();
		Assert.Equal("menu", Application.loadedLevelName);

		Host.Load("pregame", () => make<preGame>("preGame"));
		Host.Run(0.9f);
		Assert.Equal("pregame", Application.loadedLevelName);
		Host.Run(0.2f);
		Assert.Equal("game", Application.loadedLevelName);
	}
}
