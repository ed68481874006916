using Newtonsoft.Json.Linq;
using WPFObjects;

namespace LAEngine {
	// Загрузка спрайтов и уровней
	public static class LAEngine {
		// Файл данных с уровнями
		public const string LevelsPath = "data/levels.json";

		// Загружает спрайт из одного кадра
		public static string[] LoadSprite(string name) {
			return new[] { "img/" + name + ".png" };
		}
		// Загружает кадры name1 … name<count>
		public static string[] LoadSprites(string name, int count) {
			var frames = new string[count];
			for (int i = 0; i < count; ++i) frames[i] = LoadSprite(name + (i + 1))[0];
			return frames;
		}

		// Закрывает старый уровень и загружает уровень name
		public static void ChangeLevel(ref gameInfo g, string name) {
			if (g.levelPicture != null) g.levelPicture.Destroy();
			g.levelGrid = new levelGridArr();

			var data = new LALoader(LevelsPath);
			var level = "levels." + name + ".";
			g.levelPicture = new PictureWPF(0, 0, data.GetValue<string>(level + "picture"));
			foreach (var w in data.GetValue<int[][]>(level + "walls")) g.levelGrid[w[1]].NullBasedArray[w[0]].CantGet = true;

			var spawn = data.GetValue<int[]>(level + "spawn");
			if (g.player == null) g.player = new PlayerWorld(spawn[0], spawn[1]);
			else {
				// Новый кадр спрайта ложится поверх картинки уровня, метку E поднимаем сами
				g.player.SetPos(spawn[0], spawn[1]);
				g.player.useRect.ToFront();
			}

			foreach (var m in data.GetValue<JObject[]>(level + "messages")) {
				var o = new UseObject();
				o.CreateMessage(m["lines"].ToObject<string[]>());
				var at = m["at"].ToObject<int[]>();
				g.levelGrid[at[1]].NullBasedArray[at[0]] = new levelGridRecord { CanUse = true, CantGet = true, GridObject = o };
			}
			foreach (var e in data.GetValue<JObject[]>(level + "exits")) {
				var o = new UseObject();
				o.CreateNextLevel((string)e["level"]);
				var at = e["at"].ToObject<int[]>();
				g.levelGrid[at[1]].NullBasedArray[at[0]] = new levelGridRecord { CanUse = true, GridObject = o };
			}
			// Экран перехода показывается после загрузки, чтобы заблокировать и игрока первого уровня
			g.transPic.Show(ref g.player);
		}
	}
}
