/*
 * Wraps WPF shapes and images in ObjectWPF subclasses. Their public constructors and property
 * setters send the real work through GraphWPFBase.Invoke, passing a typed delegate and an object
 * array of arguments. A constructor creates its WPF element inside that call and hands it, with
 * position and size, to the base InitOb. Getters likewise read element state inside an Invoke call
 * and return plain Color or double values. The three binding classes hold a value and push it onto
 * a target's foreground, rotation or scale when Apply is called.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace WPFObjects {
	// Class для цвета
	public class ForegroundColorBinding {
		// Инициализирует поля
		public void Init() { }

		// Конструкторы класса ForegroundColorBinding
		public ForegroundColorBinding(Color _value) { Init(); value = _value; }

		// Изменяет цвет WPF-объекта
		public void Apply() {
			// Target must be set before Apply. Unlike the OnUi setters below, this writes the
			// element directly without going through GraphWPFBase.Invoke.
			Target.t.Foreground = WPFObjects.ColorBrush(value);
		}
		protected internal ForegroundColorBinding() { Init(); }

		public Color value;
		public ObjectWPF Target;
	}
	// Class для поворота
	public class RotationBinding {
		// Инициализирует поля
		public void Init() { }

		// Конструкторы класса RotationBinding
		public RotationBinding(double _value) { Init(); value = _value; }

		// Изменяет поворот WPF-объекта
		public void Apply() {
			// Setting the rotation center to half the size turns the object about its middle; a
			// 100 by 40 object rotates around (50, 20).
			Target.rot.CenterX = Target.Width / 2;
			Target.rot.CenterY = Target.Height / 2;
			Target.rot.Angle = value;
		}
		protected internal RotationBinding() { Init(); }

		public double value;
		public ObjectWPF Target;
	}
	// Class для масштабирования
	public class ScaleBinding {
		// Инициализирует поля
		public void Init() { }

		// Конструкторы класса ScaleBinding
		public ScaleBinding(double _value) { Init(); value = _value; }

		// Изменяет масштабирование WPF-объекта
		public void Apply() {
			// One value sets both axes, so scaling keeps the aspect ratio.
			Target.sca.ScaleX = value;
			Target.sca.ScaleY = value;
		}
		protected internal ScaleBinding() { Init(); }

		public double value;
		public ObjectWPF Target;
	}

	#region WPF-объекты
	// Class графического объекта с границами и т.д.
	public class BoundedObjectWPF : ObjectWPF {
		// Инициализирует поля
		public void Init() { }

		// Конструктор класса
		public BoundedObjectWPF() : base() { Init(); }

		// Получает выделение WPF-объекта
		internal Shape Element() { return ob as Shape; }

		// Изменяет заливку WPF-объекта
		internal void SetFill(Color value) {
			// Writes the element on the calling thread. SetFillOnUi is the path that goes through
			// GraphWPFBase.Invoke.
			Element().Fill = WPFObjects.ColorBrush(value);
		}

		// Изменяет заливку WPF-объекта в потоке интерфейса
		internal void SetFillOnUi(Color value) {
			// The value travels in an object array and must match the delegate's Color parameter.
			var d = new FillColorInvoker(SetFill);
			GraphWPFBase.GraphWPFBase.Invoke(d, new object[] { value });
		}

		// Инициализирует внутренний объект
		internal void InitOb1(double x, double y, double w, double h, Color c, FrameworkElement o, bool SetWH = true) {
			InitOb(x, y, w, h, o, SetWH, false);
			// The fill is set through the Color property, so it takes the same SetFillOnUi path as
			// any later color change.
			Color = c;
		}

		// Изменяет границу WPF-объекта
		internal void SetStroke(Color value) {
			Element().Stroke = WPFObjects.ColorBrush(value);
		}

		// Изменяет границу WPF-объекта в потоке интерфейса
		internal void SetStrokeOnUi(Color value) {
			var d = new StrokeColorInvoker(SetStroke);
			GraphWPFBase.GraphWPFBase.Invoke(d, new object[] { value });
		}

		// Изменяет толщину границы WPF-объекта
		internal void SetStrokeThickness(double value) {
			Element().StrokeThickness = value;

			// A shape with no stroke brush draws no outline, so black is supplied only when no
			// stroke exists yet. An existing stroke color is kept.
			if (Element().Stroke == null) Element().Stroke = WPFObjects.ColorBrush(Colors.Black);
		}

		// Изменяет толщину границы WPF-объекта в потоке интерфейса
		internal void SetStrokeThicknessOnUi(double value) {
			var d = new StrokeThicknessInvoker(SetStrokeThickness);
			GraphWPFBase.GraphWPFBase.Invoke(d, new object[] { value });
		}

		// Задает границу объекта и ее цвет
		public BoundedObjectWPF SetBorder(double w, Color c) {
			// Color goes first, so the stroke already exists when the width is set and the black
			// default in SetStrokeThickness is not used. Returns this for chaining.
			BorderColor = c;
			BorderWidth = w;
			return this;
		}

		// Получает заливку фигуры
		internal Color GetFill() {
			return GraphWPFBase.GraphWPFBase.Invoke<Color>(() => {
				return (Element().Fill as SolidColorBrush).Color;
			});
		}
		// Изменяет цвет фигуры
		public override Color Color {
			get {
				return GetFill();
			}
			set {
				SetFillOnUi(value);
			}
		}
		// Получает границу фигуры
		internal Color GetStroke() {
			return GraphWPFBase.GraphWPFBase.Invoke<Color>(() => {
				var t = Element().Stroke as SolidColorBrush;
				// A missing or non-solid stroke brush reads as black, the same color
				// SetStrokeThickness supplies.
				return t == null ? Colors.Black : t.Color;
			});
		}
		// Изменяет цвет границы фигуры
		public Color BorderColor {
			get {
				return GetStroke();
			}
			set {
				SetStrokeOnUi(value);
			}
		}
		// Получает ширину границы фигуры
		internal double GetStrokeThickness() {
			return GraphWPFBase.GraphWPFBase.InvokeReal(() => {
				return Element().StrokeThickness;
			});
		}
		// Изменяет ширину границы фигуры
		public double BorderWidth {
			get {
				return GetStrokeThickness();
			}
			set {
				SetStrokeThicknessOnUi(value);
			}
		}
	}

	// Class прямоугольника
	public class RectangleWPF : BoundedObjectWPF {
		// Инициализирует поля
		public void Init2() { }

		// Вызывает InitOb1
		internal void InitOb2(double x, double y, double w, double h, Color c) {
			// Called from the constructors through GraphWPFBase.Invoke, so the Rectangle is built
			// inside that call.
			var o = new Rectangle();
			InitOb1(x, y, w, h, c, o);
		}

		// Конструкторы прямоугольника
		public RectangleWPF(double x, double y, double w, double h, Color c) : base() {
			Init2();
			var d = new RectangleInitializer(InitOb2);
			// x, y, w, h and c are boxed in this order to match InitOb2's parameters.
			GraphWPFBase.GraphWPFBase.Invoke(d, new object[] { x, y, w, h, c });
		}
		public new RectangleWPF SetBorder([Optional, DefaultParameterValue(1d)] double w, Color c) {
			// Returns the same object typed as RectangleWPF so chained calls keep the derived
			// type.
			return base.SetBorder(w, c) as RectangleWPF;
		}
		public RectangleWPF(double x, double y, double w, double h, Color c, double borderWidth, Color borderColor) : base() {
			Init2();
			var d = new BorderedRectangleInitializer(InitOb2);
			GraphWPFBase.GraphWPFBase.Invoke(d, new object[] { x, y, w, h, c });
			// The border is applied after the rectangle exists, through the setters that go
			// through GraphWPFBase.Invoke.
			SetBorder(borderWidth, borderColor);
		}
		/// <summary>
		/// Leaving out the border color gives a black border.
		/// </summary>
		public RectangleWPF(double x, double y, double w, double h, Color c, double borderWidth) : this(x, y, w, h, c, borderWidth, Colors.Black) { }
		public RectangleWPF(Point p, double w, double h, Color c) : base() {
			Init2();
			var d = new PointRectangleInitializer(InitOb2);
			GraphWPFBase.GraphWPFBase.Invoke(d, new object[] { p.X, p.Y, w, h, c });
		}
		public RectangleWPF(Point p, double w, double h, Color c, double borderWidth, Color borderColor) : base() {
			Init2();
			var d = new PointBorderedRectangleInitializer(InitOb2);
			GraphWPFBase.GraphWPFBase.Invoke(d, new object[] { p.X, p.Y, w, h, c });
			SetBorder(borderWidth, borderColor);
		}
		public RectangleWPF(Point p, double w, double h, Color c, double borderWidth) : this(p, w, h, c, borderWidth, Colors.Black) { }

		// Получает геометрию прямоугольника
		internal override Geometry GetInternalGeometry() {
			// Uses the geometry WPF has rendered for the shape, so it reflects the rectangle as
			// laid out.
			return (ob as Shape).RenderedGeometry;
		}

		// Конструктор класса
		protected internal RectangleWPF() : base() { Init2(); }
	}

	// Class изображения
	public class PictureWPF : ObjectWPF {
		// Инициализирует поля
		public void Init() { }

		// Создает объект BitmapImage
		internal BitmapImage CreateBitmapImage(string fname) {
			// The file name is taken as a relative URI, not an absolute path.
			return new BitmapImage(new Uri(fname, UriKind.Relative));
		}

		// Генерирует изображение и необходимые размеры
		internal void InitImage(double x, double y, double w, double h, BitmapImage b) {
			var i = new Image();

			i.Source = b;
			i.Width = w;
			i.Height = h;

			// The Image element gets the same size that is passed on to InitOb.
			InitOb(x, y, w, h, i, true, false);
		}

		// Инициализирует внутренний объект
		internal void InitOb2(double x, double y, string fname) {
			var bi = CreateBitmapImage(fname);
			// Without an explicit size, the picture takes the bitmap's pixel width and height.
			InitImage(x, y, bi.PixelWidth, bi.PixelHeight, bi);
		}
		// Конструкторы класса PictureWPF
		public PictureWPF(double x, double y, string fname) : base() {
			Init();
			var d = new PictureInitializer(InitOb2);
			GraphWPFBase.GraphWPFBase.Invoke(d, new object[] { x, y, fname });
		}

		// Инициализирует внутренний объект
		internal void InitOb3(double x, double y, double w, double h, string fname) {
			var bi = CreateBitmapImage(fname);
			// The given w and h replace the bitmap's own size.
			InitImage(x, y, w, h, bi);
		}
		public PictureWPF(double x, double y, double w, double h, string fname) : base() {
			Init();
			var d = new SizedPictureInitializer(InitOb3);
			GraphWPFBase.GraphWPFBase.Invoke(d, new object[] { x, y, w, h, fname });
		}
		public PictureWPF(Point p, string fname) : base() {
			Init();
			var d = new PointPictureInitializer(InitOb2);
			GraphWPFBase.GraphWPFBase.Invoke(d, new object[] { p.X, p.Y, fname });
		}
		public PictureWPF(Point p, double w, double h, string fname) : base() {
			Init();
			var d = new PointSizedPictureInitializer(InitOb3);
			GraphWPFBase.GraphWPFBase.Invoke(d, new object[] { p.X, p.Y, w, h, fname });
		}

		// Получает геометрию картинки
		internal override Geometry GetInternalGeometry() {
			// The geometry is a rectangle from the origin to the picture's Width and Height,
			// regardless of the image contents.
			return new RectangleGeometry(WPFObjects.Rect(0, 0, Width, Height));
		}

		// Инициализирует внутренний объект
		internal void InitObHidden(double x, double y, string fname) {
			var bi = CreateBitmapImage(fname);

			var i = new Image();

			i.Source = bi;
			i.Width = bi.PixelWidth;
			i.Height = bi.PixelHeight;

			// Sizing matches InitOb2. Only the last InitOb argument differs, set to true here.
			InitOb(x, y, bi.PixelWidth, bi.PixelHeight, i, true, true);
		}
		// Вспомогательный конструктор
		internal PictureWPF(bool Hidden, double x, double y, string fname) : base() {
			// Hidden is never read. The parameter only selects this overload, which always builds
			// through InitObHidden.
			Init();
			var d = new HiddenPictureInitializer(InitObHidden);
			GraphWPFBase.GraphWPFBase.Invoke(d, new object[] { x, y, fname });
		}

		// Конструктор класса
		protected internal PictureWPF() : base() { Init(); }
	}
	#endregion
}
