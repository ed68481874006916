/*
 * Checks that LoadSprite builds img/name.png paths and that the frames from LoadSprites exist
 * beside the program.
 */
using System;
using System.IO;
using Xunit;

public class SpriteTests {
	[Fact]
	public void LoadSpriteAndLoadSpritesGivePicturesShippedWithTheProgram() {
		Assert.Equal(new[] { "img/player/left4.png" }, LAEngine.LAEngine.LoadSprite("player/left4"));
		// Frames are numbered from 1, so count 4 gives up1 to up4.
		var walk = LAEngine.LAEngine.LoadSprites("player/up", 4);
		Assert.Equal(new[] { "img/player/up1.png", "img/player/up2.png", "img/player/up3.png", "img/player/up4.png" }, walk);
		foreach (var frame in walk) Assert.True(File.Exists(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, frame)));
	}
}
