// Заглушка: замена модулей GraphWPF и GraphWPFBase графической среды, под которую писался код.
// Одно окно постоянного размера с Canvas для всех ObjectWPF и вызовы в его потоке.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace GraphWPF {
	// Выравнивание текста в объекте
	public enum Alignment { LeftTop, Center }
}

namespace GraphWPFBase {
	public static class GraphWPFBase {
		// Создает приложение и окно width×height и вызывает start, когда окно показано
		public static void Run(double width, double height, string caption, Action start) {
			var app = new Application();
			MainCanvas = new Canvas { Width = width, Height = height, Background = Brushes.White, ClipToBounds = true };
			MainWindow = new Window { Title = caption, Content = MainCanvas, SizeToContent = SizeToContent.WidthAndHeight, ResizeMode = ResizeMode.NoResize };
			MainWindow.Loaded += (s, e) => start();
			app.Run(MainWindow);
		}

		// Выполняет делегат с аргументами в потоке окна и ждет его
		public static void Invoke(Delegate d, params object[] args) {
			MainWindow.Dispatcher.Invoke(d, args);
		}
		// Выполняет функцию в потоке окна и возвращает ее результат
		public static T Invoke<T>(Func<T> f) {
			return MainWindow.Dispatcher.Invoke(f);
		}
		// Выполняет вещественную функцию в потоке окна
		public static double InvokeReal(Func<double> f) {
			return Invoke(f);
		}

		// Главное окно
		public static Window MainWindow;
		// Холст окна со всеми объектами
		public static Canvas MainCanvas;
	}
}
