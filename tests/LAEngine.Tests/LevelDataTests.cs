/*
 * Reads the shipped levels file with the same keys ChangeLevel uses and checks the start level's
 * picture, spawn, walls, first message and first exit target.
 */
using System;
using System.IO;
using LAEngine;
using Newtonsoft.Json.Linq;
using Xunit;

public class LevelDataTests {
	[Fact]
	public void StartLevelAndItsExitAreReadAsChangeLevelReadsThem() {
		// The path starts from the program folder, where Main also sets the current directory.
		var dir = AppDomain.CurrentDomain.BaseDirectory;
		var data = new LALoader(Path.Combine(dir, LAEngine.LAEngine.LevelsPath));
		var level = "levels." + data.GetValue<string>("start") + ".";
		Assert.True(File.Exists(Path.Combine(dir, data.GetValue<string>(level + "picture"))));
		Assert.Equal(2, data.GetValue<int[]>(level + "spawn").Length);
		Assert.NotEmpty(data.GetValue<int[][]>(level + "walls"));
		Assert.Equal(2, data.GetValue<JObject[]>(level + "messages")[0]["lines"].ToObject<string[]>().Length);

		var next = (string)data.GetValue<JObject[]>(level + "exits")[0]["level"];
		Assert.True(File.Exists(Path.Combine(dir, data.GetValue<string>("levels." + next + ".picture"))));
	}
}
