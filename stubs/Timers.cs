// Заглушка: замена модуля Timers графической среды, под которую писался код.
// Таймер на DispatcherTimer: обратный вызов идет в потоке окна.
using System;
using System.Windows;
using System.Windows.Threading;

namespace Timers {
	// Обратный вызов таймера
	public delegate void TimerCallback();

	public class Timer {
		// Создает таймер, вызывающий callback каждые ms миллисекунд после Start
		public Timer(int ms, TimerCallback callback) {
			timer = new DispatcherTimer(DispatcherPriority.Normal, Application.Current.Dispatcher);
			timer.Interval = TimeSpan.FromMilliseconds(ms);
			timer.Tick += (s, e) => callback();
		}

		// Запускает таймер
		public void Start() { timer.Start(); }
		// Останавливает таймер, в том числе из обратного вызова
		public void Stop() { timer.Stop(); }
		// Работает ли таймер
		public bool Enabled { get { return timer.IsEnabled; } }

		// Таймер потока окна
		internal DispatcherTimer timer;
	}
}
