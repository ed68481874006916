/*
 * Tests LALoader on JSON written to temporary files: reading by a dotted path with array indexes,
 * the default value for a missing key, and that SetValue changes only keys already present, which
 * SaveFile writes back.
 */
using System;
using System.IO;
using LAEngine;
using Xunit;

public class LALoaderTests {
	// Пишет JSON во временный файл и возвращает его путь
	static string WriteJson(string text) {
		var path = Path.GetTempFileName();
		File.WriteAllText(path, text);
		return path;
	}

	[Fact]
	public void GetValueReadsByPathAndGivesDefaultForMissingKey() {
		var loader = new LALoader(WriteJson("{ \"a\": { \"b\": [5, 7] }, \"s\": \"x\" }"));
		// a.b[1] goes to object a, then key b, then index 1 of [5, 7], which gives 7.
		Assert.Equal(7, loader.GetValue<int>("a.b[1]"));
		Assert.Equal("x", loader.GetValue<string>("s"));

		// Output is captured because a missing key is reported on the console rather than thrown.
		var output = new StringWriter();
		Console.SetOut(output);
		Assert.Equal(0, loader.GetValue<int>("a.c"));
		Assert.Null(loader.GetValue<string>("missing"));
		Assert.Contains("Такого ключа не существует!", output.ToString());
	}

	[Fact]
	public void SetValueChangesOnlyExistingKeysAndSaveFileKeepsThem() {
		var path = WriteJson("{ \"start\": \"level1\", \"n\": 1 }");
		var loader = new LALoader(path);
		loader.SetValue("start", "level2");
		// The key added is not in the file, so the file must still lack it after SaveFile.
		loader.SetValue("added", 5);
		loader.SaveFile();

		var reread = new LALoader(path);
		Assert.Equal("level2", reread.GetValue<string>("start"));
		Assert.Equal(1, reread.GetValue<int>("n"));
		Assert.DoesNotContain("added", File.ReadAllText(path));
	}
}
