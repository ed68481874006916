using System;
using System.IO;
using System.Windows.Input;
using System.Windows.Media;

namespace LAEngine {
	// Запуск игры: окно, уровни из файла данных, клавиши
	static class Program {
		// Состояние игры
		static gameInfo game;

		// Точка входа
		[STAThread]
		static void Main() {
			// Картинки и данные открываются по относительному пути от папки программы
			Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
			GraphWPFBase.GraphWPFBase.Run(1296, 768, "LAEngine", Start);
		}

		// Создает игру и переходит на первый уровень
		static void Start() {
			game.transPic = new TransitionPic();
			GraphWPFBase.GraphWPFBase.MainWindow.KeyDown += OnKeyDown;
			// Каждый кадр анимации добавляет картинку сверху, поэтому экран перехода поднимается каждый кадр
			CompositionTarget.Rendering += (s, e) => game.transPic.ToFront();
			LAEngine.ChangeLevel(ref game, new LALoader(LAEngine.LevelsPath).GetValue<string>("start"));
		}

		// Обрабатывает нажатие клавиши
		static void OnKeyDown(object sender, KeyEventArgs e) {
			if (e.Key == Key.Space) {
				if (game.transPic.CanHide) game.transPic.Hide(ref game.player);
				return;
			}
			var p = game.player;
			if (p == null || p.isBlocked) return;

			if (e.Key == Key.E) {
				var o = game.levelGrid[p.GetY].NullBasedArray[p.GetX].GridObject;
				if (o != null && o.objType == "nextLevel") LAEngine.ChangeLevel(ref game, o.NextLevelName);
				else p.UseGrid(game.levelGrid);
			}
			else if (e.Key == Key.Left) p.MoveOn(-1, 0, "left", ref game.levelGrid);
			else if (e.Key == Key.Right) p.MoveOn(1, 0, "right", ref game.levelGrid);
			else if (e.Key == Key.Up) p.MoveOn(0, -1, "up", ref game.levelGrid);
			else if (e.Key == Key.Down) p.MoveOn(0, 1, "down", ref game.levelGrid);
		}
	}
}
