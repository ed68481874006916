using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using GraphWPF;

namespace WPFObjects {
	// Делегаты для вызова через GraphWPFBase.Invoke
	public delegate void FillColorInvoker(Color value);
	public delegate void StrokeColorInvoker(Color value);
	public delegate void StrokeThicknessInvoker(double value);
	public delegate void RectangleInitializer(double x, double y, double w, double h, Color c);
	public delegate void BorderedRectangleInitializer(double x, double y, double w, double h, Color c);
	public delegate void PointRectangleInitializer(double x, double y, double w, double h, Color c);
	public delegate void PointBorderedRectangleInitializer(double x, double y, double w, double h, Color c);
	public delegate void PictureInitializer(double x, double y, string fname);
	public delegate void PointPictureInitializer(double x, double y, string fname);
	public delegate void HiddenPictureInitializer(double x, double y, string fname);
	public delegate void SizedPictureInitializer(double x, double y, double w, double h, string fname);
	public delegate void PointSizedPictureInitializer(double x, double y, double w, double h, string fname);

	// Вспомогательные функции WPF-объектов
	public static class WPFObjects {
		// Создает кисть цвета
		public static SolidColorBrush ColorBrush(Color c) { return new SolidColorBrush(c); }
		// Создает прямоугольник
		public static Rect Rect(double x, double y, double w, double h) { return new Rect(x, y, w, h); }
	}

	// Class графического объекта на холсте окна
	public class ObjectWPF {
		// Размещает объект с текстом на холсте окна
		internal void InitOb(double x, double y, double w, double h, FrameworkElement o, bool SetWH, bool hidden) {
			ob = o;
			if (SetWH) {
				o.Width = w;
				o.Height = h;
			}
			rot = new RotateTransform();
			sca = new ScaleTransform();
			var tg = new TransformGroup();
			tg.Children.Add(sca);
			tg.Children.Add(rot);
			o.RenderTransform = tg;
			t = new TextBlock();
			box = new Grid();
			box.Children.Add(o);
			box.Children.Add(t);
			Canvas.SetLeft(box, x);
			Canvas.SetTop(box, y);
			// Скрытый объект не попадает в окно
			if (!hidden) GraphWPFBase.GraphWPFBase.MainCanvas.Children.Add(box);
		}

		// Получает ширину объекта
		public double Width { get { return GraphWPFBase.GraphWPFBase.InvokeReal(() => ob.Width); } }
		// Получает высоту объекта
		public double Height { get { return GraphWPFBase.GraphWPFBase.InvokeReal(() => ob.Height); } }

		// Цвет объекта; у картинки своего цвета нет
		public virtual Color Color { get { return Colors.Transparent; } set { } }

		// Получает геометрию объекта
		internal virtual Geometry GetInternalGeometry() { return Geometry.Empty; }

		// Перемещает объект, прерывая плавное движение
		public void MoveTo(double x, double y) {
			GraphWPFBase.GraphWPFBase.Invoke((Action)(() => {
				box.BeginAnimation(Canvas.LeftProperty, null);
				box.BeginAnimation(Canvas.TopProperty, null);
				Canvas.SetLeft(box, x);
				Canvas.SetTop(box, y);
			}));
		}
		// Плавно перемещает объект за seconds секунд
		public void AnimMoveTo(double x, double y, double seconds) {
			GraphWPFBase.GraphWPFBase.Invoke((Action)(() => {
				var d = new Duration(TimeSpan.FromSeconds(seconds));
				box.BeginAnimation(Canvas.LeftProperty, new DoubleAnimation(x, d));
				box.BeginAnimation(Canvas.TopProperty, new DoubleAnimation(y, d));
			}));
		}
		// Получает текущую позицию, в том числе во время движения
		public Point LeftTop { get { return GraphWPFBase.GraphWPFBase.Invoke(() => new Point(Canvas.GetLeft(box), Canvas.GetTop(box))); } }

		// Получает/изменяет видимость объекта
		public bool Visible {
			get { return GraphWPFBase.GraphWPFBase.Invoke(() => box.Visibility == Visibility.Visible); }
			set { GraphWPFBase.GraphWPFBase.Invoke((Action)(() => box.Visibility = value ? Visibility.Visible : Visibility.Hidden)); }
		}
		// Получает/изменяет текст объекта
		public string Text {
			get { return GraphWPFBase.GraphWPFBase.Invoke(() => t.Text); }
			set { GraphWPFBase.GraphWPFBase.Invoke((Action)(() => t.Text = value)); }
		}
		// Изменяет размер шрифта
		public double FontSize { set { GraphWPFBase.GraphWPFBase.Invoke((Action)(() => t.FontSize = value)); } }
		// Изменяет цвет шрифта
		public Color FontColor { set { GraphWPFBase.GraphWPFBase.Invoke((Action)(() => new ForegroundColorBinding(value) { Target = this }.Apply())); } }
		// Изменяет выравнивание текста
		public Alignment TextAlignment {
			set {
				GraphWPFBase.GraphWPFBase.Invoke((Action)(() => {
					var c = value == Alignment.Center;
					t.HorizontalAlignment = c ? HorizontalAlignment.Center : HorizontalAlignment.Stretch;
					t.VerticalAlignment = c ? VerticalAlignment.Center : VerticalAlignment.Stretch;
				}));
			}
		}

		// Убирает объект из окна
		public void Destroy() {
			GraphWPFBase.GraphWPFBase.Invoke((Action)(() => GraphWPFBase.GraphWPFBase.MainCanvas.Children.Remove(box)));
		}
		// Рисует объект поверх всех остальных
		public void ToFront() {
			GraphWPFBase.GraphWPFBase.Invoke((Action)(() => {
				var c = GraphWPFBase.GraphWPFBase.MainCanvas.Children;
				c.Remove(box);
				c.Add(box);
			}));
		}

		// WPF-объект: фигура или картинка
		internal FrameworkElement ob;
		// Текст поверх объекта
		internal TextBlock t;
		// Поворот объекта
		internal RotateTransform rot;
		// Масштаб объекта
		internal ScaleTransform sca;
		// Контейнер объекта и текста на холсте
		internal Grid box;
	}
}
