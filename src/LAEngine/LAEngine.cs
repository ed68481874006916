/*
 * Runs a tile-based player on a 48-pixel grid. LSprite holds named frame animations and redraws
 * its picture on a timer. UseObject acts either as a level exit marker or as a typewriter dialog
 * banner. PlayerWorld moves across a levelGridArr whose records say which cells block movement and
 * which can be used. PlayerWorld animates a hidden point rectangle to each new cell, and a
 * 10-interval timer makes the sprite and the use prompt follow that point. An open dialog sets
 * isUsing, which freezes movement until NextMessage reports the banner closed.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Threading;
using WPFObjects;
using GraphWPF;

namespace LAEngine {
	public struct spriteInfo {
		// Инициализирует поля
		public void InitDefaults() { }
		// Очищает поля
		public void Clear() { }

		/// <summary>
		/// Frames are compared as array references, so two animations with equal but separate frame
		/// arrays count as different.
		/// </summary>
		public static bool operator ==(spriteInfo a, spriteInfo b) {
			if (a.frames != b.frames) return false;
			if (a.speed != b.speed) return false;
			if (a.isLoop != b.isLoop) return false;
			return true;
		}
		public static bool operator !=(spriteInfo a, spriteInfo b) {
			if (a.frames != b.frames) return true;
			if (a.speed != b.speed) return true;
			if (a.isLoop != b.isLoop) return true;
			return false;
		}

		public string[] frames;
		public int speed;
		public bool isLoop;
	}
	/// <summary>
	/// Keeps one PictureWPF on screen for the current frame. Every frame change replaces that
	/// picture with a new one rather than changing its image.
	/// </summary>
	public class LSprite {
		// Конструкторы класса LSprite
		public LSprite(int x, int y, string aname, string[] frames) : base() {
			EnsureDefaults();
			// Grid cells are 48 pixels, so cell (2, 3) starts at pixel (96, 144).
			x *= 48;
			y *= 48;
			// ChangeSprite redraws at position, so it starts at the given cell.
			position = new Point(x, y);
			anims = new Dictionary<string, spriteInfo>();
			defaultAnim = aname;
			AddAnim(aname, frames, 160, true);
			// Only the picture is created here. curAnim stays unset and no timer runs until
			// PlayAnim is called.
			sprite = new PictureWPF(x, y, anims[defaultAnim].frames[0]);
		}
		public LSprite(int x, int y, string aname, string[] frames, int speed, bool looped) : base() {
			EnsureDefaults();
			x *= 48;
			y *= 48;
			// ChangeSprite redraws at position, so it starts at the given cell.
			position = new Point(x, y);
			anims = new Dictionary<string, spriteInfo>();
			defaultAnim = aname;
			AddAnim(aname, frames, speed, looped);
			sprite = new PictureWPF(x, y, anims[defaultAnim].frames[0]);
		}

		// Добавляет анимацию
		public void AddAnim(string aname, string[] frames, int speed, bool looped) {
			var s = new spriteInfo();
			s.frames = frames;
			s.speed = speed;
			s.isLoop = looped;
			// Dictionary.Add throws if the name is already registered, so each animation name can
			// be added only once.
			anims.Add(aname, s);
		}

		// Проигрывает анимацию
		public void PlayAnim(string aname) {
			// The name must have been added with AddAnim. An unknown name throws before the old
			// timer is touched.
			curAnim = anims[aname];

			// Stops the previous animation's timer so the old animation no longer advances frames.
			if (updater != null) updater.Stop();

			frameNum = 0;

			// A single-frame animation gets no timer and just stays on its one frame. With more
			// frames, UpdateFrame runs on a timer with curAnim.speed as its interval.
			if (curAnim.frames.Length > 1) {
				updater = new Timers.Timer(curAnim.speed, UpdateFrame);
				updater.Start();
			}

			// Draws frame 0 at once instead of waiting for the first tick.
			ChangeSprite();
		}

		// Удаляет спрайт
		public void Destroy() {
			sprite.Destroy();
            sprite = null;
            if (updater != null) updater.Stop();
		}

		// Конструктор класса
		protected internal LSprite() : base() { EnsureDefaults(); }

		// Устанавливает позицию спрайта
		internal void SetPos(Point pos) {
			// The picture is drawn 24 pixels, half a cell, above the given point. That raised
			// point is stored, so later frames from ChangeSprite appear at the same spot; a point
			// at (96, 144) puts the picture at (96, 120).
			pos.Y -= 24;
			sprite.MoveTo(pos.X, pos.Y);
			position = pos;
		}
		// Устанавливает позицию спрайта
		public Point Pos { set { SetPos(value); } }

		// Инициализирует поля
		public void EnsureDefaults() {
			if (defaultAnim == null) defaultAnim = "";
			curAnim.InitDefaults();
		}

		// Переключает на следующий кадр
		internal void ChangeSprite() {
			// The old picture is kept in tsprite and destroyed only after the new one for the
			// current frame exists at position.
			tsprite = sprite;
			sprite = new PictureWPF(position, curAnim.frames[frameNum]);
			tsprite.Destroy();
		}

		// Обновляет кадры
		internal void UpdateFrame() {
			// With 4 frames the index goes 0, 1, 2, 3. At 3, a looping animation wraps to 0, while
			// a one-shot animation stops its timer and keeps showing frame 3 without a redraw.
			if (frameNum < curAnim.frames.Length - 1) frameNum++;
			else if (curAnim.isLoop) frameNum = 0;
			else {
				updater.Stop();
				return;
			}
			ChangeSprite();
		}

		// Все анимации обьекта
		internal Dictionary<string, spriteInfo> anims;
		// Анимация по умолчанию
		internal string defaultAnim;
		// Текущая анимация
		internal spriteInfo curAnim;
		// Основной спрайт
		internal PictureWPF sprite;
		// Временный спрайт
		internal PictureWPF tsprite;
		// Позиция спрайта
		internal Point position;
		// Тайм-менеджер, обновляющий кадры
		internal Timers.Timer updater;
		// Текущий номер кадра
		internal int frameNum;
	}

	/// <summary>
	/// Acts as one of two kinds chosen by typeObject. "nextLevel" carries a level name. "message"
	/// carries strings shown one at a time in a banner at y 640, typed out character by character.
	/// </summary>
	public class UseObject {
		// Конструктор класса
		public UseObject() : base() {
			EnsureDefaults();
		}

		// Инициализирует поля
		public void EnsureDefaults() {
			if (typeObject == null) typeObject = "";
			if (levelName == null) levelName = "";
		}

		// Создает следующий уровень
		public void CreateNextLevel(string levelName) {
			typeObject = "nextLevel";
			this.levelName = levelName;
		}
		// Создает диалоговое сообщение
		public void CreateMessage(string[] messages) {
			typeObject = "message";
			this.messages = messages;
			// The banner is created hidden. NextMessage shows it on the first use and hides it
			// after the last message.
			dialogBanner = new RectangleWPF(0, 640, 1296, 128, Colors.Blue);
			dialogBanner.FontSize = 24;
			dialogBanner.FontColor = Colors.Yellow;
			dialogBanner.Visible = false;
		}

		public void NextChar() {
		}

		// Получает тип объекта
		public string objType { get { return typeObject; } }

		// Получает/изменяет Timers.Timer сообщения
		public Timers.Timer MessageTimer { get { return messageTimer; } set { messageTimer = value; } }

		// Получает/изменяет RectangleWPF сообщения
		public RectangleWPF DialogBanner { get { return dialogBanner; } set { dialogBanner = value; } }

		// Получает/изменяет массив сообщений
		public string[] Messages { get { return messages; } set { messages = value; } }

		// Получает/изменяет номер сообщения
		public int MessageNum { get { return messageNum; } set { messageNum = value; } }

		// Получает/изменяет номер символа сообщения
		public int MessageCount { get { return messageCount; } set { messageCount = value; } }

		// Получает название следующего уровня
		public string NextLevelName { get { return levelName; } }

		// Получает следующее сообщение
		public bool NextMessage() {
			// Each call is one use from PlayerWorld.UseGrid. With two messages, the first call
			// opens the banner and types message 0, the next types message 1, and the third hides
			// the banner, resets messageNum and returns false. CreateMessage must have run first,
			// since the banner is used without a check.
			var r = false;

			// A press while the text is still typing shows the whole message at once and keeps the
			// dialog open.
			if (messageTimer != null && messageTimer.Enabled) {
				messageTimer.Stop();
				dialogBanner.Text = messages[messageNum];
				r = true;
			}
			else {
				// A visible banner means the current message was fully shown, so the call moves
				// on. A hidden one starts over at message 0.
				if (dialogBanner.Visible) {
					messageNum++;
				}
				else {
					messageNum = 0;
					dialogBanner.Visible = true;
				}

				// Past the last index the dialog closes. An empty messages array closes on the
				// very first call.
				if (messageNum == messages.Length) {
					dialogBanner.Visible = false;
					messageNum = 0;
					r = false;
				}
				else {
					// Typing restarts from empty text, with the 1-based messageCount at the first
					// character and a new 32-interval timer driving AdvanceTypewriter.
					messageCount = 1;
					dialogBanner.Text = "";
					messageTimer = new Timers.Timer(32, AdvanceTypewriter);
					messageTimer.Start();
                    r = true;
				}
			}

			// True while the banner stays open.
			return r;
		}
		// Добавляет очередной символ сообщения
		public void AdvanceTypewriter() {
			// messageCount is 1-based, hence the - 1. For "Hi", the first tick appends 'H' and
			// moves the count to 2. The second appends 'i', sees 2 equal the length, stops the
			// timer and leaves the count at 3.
			dialogBanner.Text += messages[messageNum][messageCount - 1];
			if (messageCount == messages[messageNum].Length) messageTimer.Stop();
			messageCount++;
		}

		// Тип объекта
		internal string typeObject;
		// Диалоговая плашка
		internal RectangleWPF dialogBanner;
		// Массив строк сообщений
		internal string[] messages;
		// Номер текущего сообщения
		internal int messageNum;
		// Номер текущего символа
		internal int messageCount;
		// Название следующего уровня
		internal string levelName;
		// Тайм-менеджер обновления сообщения
		internal Timers.Timer messageTimer;
	}

	/// <summary>
	/// Describes one grid cell. CantGet blocks stepping onto it, CanUse lets the player use it
	/// while facing it, and GridObject holds what using it does.
	/// </summary>
	public struct levelGridRecord {
		// Инициализирует поля
		public void InitDefaults() { }
		// Очищает поля
		public void Clear() { }

		/// <summary>
		/// UseObject defines no == of its own, so GridObject is compared by reference.
		/// </summary>
		public static bool operator ==(levelGridRecord a, levelGridRecord b) {
			if (a.CantGet != b.CantGet) return false;
			if (a.CanUse != b.CanUse) return false;
			if (a.GridObject != b.GridObject) return false;
			return true;
		}
		public static bool operator !=(levelGridRecord a, levelGridRecord b) {
			if (a.CantGet != b.CantGet) return true;
			if (a.CanUse != b.CanUse) return true;
			if (a.GridObject != b.GridObject) return true;
			return false;
		}

		public bool CantGet;
		public bool CanUse;
		public UseObject GridObject;
	}
	public sealed partial class levelGridArr {
		public const int LowerIndex = 0;
		public const int UpperIndex = 15;

		/// <summary>
		/// Allocates all 16 rows up front, from LowerIndex 0 through UpperIndex 15, so every row
		/// exists before use.
		/// </summary>
		public levelGridArr() {
			int i;
			
			NullBasedArray = new GridCell[16];
			for (i = 0; i < 16; ++i) {
				NullBasedArray[i] = new GridCell();
			} 
		}
		/// <summary>
		/// Copies row by row through GridCell.Clone, so the copy does not share row objects with
		/// this grid.
		/// </summary>
		public levelGridArr Clone() {
			var A = new levelGridArr();
			for (int i = 0; i < NullBasedArray.Length; i++)
				A.NullBasedArray[i] = NullBasedArray[i].Clone();
			return A;
		}
		[System.Runtime.CompilerServices.IndexerName("index")]
		internal GridCell this[int param] {
			// The getter hands back the stored row itself, so changes through it reach this grid.
			// The setter stores a clone, so later changes to the assigned row do not.
			get { return NullBasedArray[param - LowerIndex]; }
			set { NullBasedArray[param - LowerIndex] = value.Clone(); }
		}

		/// <summary>
		/// Compares rows pairwise through clones with GridCell's own ==. Both grids must be
		/// non-null, because their row arrays are read directly.
		/// </summary>
		public static bool operator ==(levelGridArr a, levelGridArr b) {
			int i;
			
			for (i = 0; i < 16; ++i) {
				if (a.NullBasedArray[i].Clone() != b.NullBasedArray[i].Clone()) return false;
			}
			return true;
		}
		public static bool operator !=(levelGridArr a, levelGridArr b) {
			int i;
			
			for (i = 0; i < 16; ++i) {
				if (a.NullBasedArray[i].Clone() != b.NullBasedArray[i].Clone()) return true;
			}
			return false;
		}
	}
	/// <summary>
	/// Holds a cell position in grid units, with x as column and y as row, as PlayerWorld indexes
	/// gridData[y].NullBasedArray[x].
	/// </summary>
	public struct GridPosition {
		// Сбрасывает поля
		public void Reset() { }
		// Очищает поля
		public void Clear() { }

		public static bool operator ==(GridPosition a, GridPosition b) {
			if (a.x != b.x) return false;
			if (a.y != b.y) return false;
			return true;
		}
		public static bool operator !=(GridPosition a, GridPosition b) {
			if (a.x != b.x) return true;
			if (a.y != b.y) return true;
			return false;
		}

		public int x, y;
	}
	/// <summary>
	/// The grid position changes at once when a step starts, while the visible point catches up by
	/// animation. The collision and use checks in MoveOn and UseGrid read the grid position.
	/// </summary>
	public class PlayerWorld {
		// Конструкторы класса PlayerWorld
		public PlayerWorld(int x, int y) : base() {
			InitDefaults();
			position.x = x;
			position.y = y;
			// The point is an invisible pixel marker. SyncVisuals places the sprite and the use
			// prompt relative to it, not relative to position.
			point = new RectangleWPF(x * 48, y * 48, 4, 4, Colors.Black);
			point.Visible = false;
			// The "E" prompt is 24 pixels wide at offset 12, which centers it across the 48-pixel
			// cell.
			useRect = new RectangleWPF(x * 48 + 12, y * 48, 24, 24, Colors.Blue);
			useRect.TextAlignment = Alignment.Center;
			useRect.FontColor = Colors.Yellow;
			useRect.FontSize = 18;
			useRect.Text = "E";
			useRect.Visible = false;

			// LSprite scales by 48 itself, so grid coordinates are passed here. MoveOn builds
			// names as "rotate" or "walk" plus dir, so these entries cover left, right, up and
			// down; any other dir makes PlayAnim throw.
			sprite = new LSprite(x, y, "idledown", LAEngine.LoadSprite("player/down2"), 160, false);
			sprite.AddAnim("rotateleft", LAEngine.LoadSprite("player/left4"), 100, false);
			sprite.AddAnim("rotateright", LAEngine.LoadSprite("player/right4"), 100, false);
			sprite.AddAnim("rotateup", LAEngine.LoadSprite("player/up2"), 100, false);
			sprite.AddAnim("rotatedown", LAEngine.LoadSprite("player/down2"), 100, false);
			sprite.AddAnim("walkleft", LAEngine.LoadSprites("player/left", 4), 160, false);
			sprite.AddAnim("walkright", LAEngine.LoadSprites("player/right", 4), 160, false);
			sprite.AddAnim("walkup", LAEngine.LoadSprites("player/up", 4), 160, false);
			sprite.AddAnim("walkdown", LAEngine.LoadSprites("player/down", 4), 160, false);
			sprite.PlayAnim("idledown");

			// SyncVisuals copies the point's animated position to the sprite and prompt on each
			// tick, so they follow the point as it slides.
			updateSprite = new Timers.Timer(10, SyncVisuals);
			updateSprite.Start();
		}

		// Получает координату X на сетке
		internal int ReadPositionX() { return position.x; }
		// Получает координату Y на сетке
		internal int ReadPositionY() { return position.y; }

		// Устанавливает позицию на определенной точке
		public void SetPos(int x, int y) {
			// Jumps the grid position with a 0.2 slide of the point and resets the sprite to
			// facing down. Unlike MoveOn, it checks no bounds or blocked cells.
			position.x = x;
			position.y = y;
			point.AnimMoveTo(x * 48, y * 48, 0.2);
			sprite.PlayAnim("idledown");
		}

		// Перемещает объект на определенную точку
		public void MoveOn(int x, int y, string dir, ref levelGridArr gridData) {
			// While a dialog is open, no move or turn happens.
			if (isUsing) return;

			// dir is stored before the move-in-progress check, so a direction pressed mid-step
			// still changes what UseGrid will act on, though nothing is redrawn.
			this.dir = dir;

			if (moveTimer != null && moveTimer.Enabled) return;
			// x and y are steps, not coordinates. Columns run 0 to 26 and rows 0 to UpperIndex. A
			// step off the grid or onto a CantGet cell only turns the sprite; pressing right at
			// column 26 plays rotateright and stays.
			if (GetX + x < 0 || GetX + x > 26 || GetY + y < 0 || GetY + y > levelGridArr.UpperIndex || gridData[GetY + y].NullBasedArray[GetX + x].CantGet) {
				sprite.PlayAnim("rotate" + dir);
			}
			else {
				sprite.PlayAnim("walk" + dir);
				// The grid position updates at once. The point slides there over 0.64, and a 640
				// timer blocks further steps until StopMove runs.
				position.x += x;
				position.y += y;
				point.AnimMoveTo(GetX * 48, GetY * 48, 0.64);
				moveTimer = new Timers.Timer(640, StopMove);
				moveTimer.Start();
			}
			// Works out the cell now in front of the player to decide whether the use prompt
			// shows.
			int dx, dy;
			dx = 0;
			dy = 0;
			if (dir == "left") dx = -1;
			else if (dir == "right") dx = 1;
			else if (dir == "up") dy = -1;
			else if (dir == "down") dy = 1;

			// When facing off the grid, the prompt follows the CanUse of the player's own cell.
			if (GetX + dx < 0 || GetX + dx > 26 || GetY + dy < 0 || GetY + dy > levelGridArr.UpperIndex) useRect.Visible = gridData[GetY].NullBasedArray[GetX].CanUse;
			else {
				// A level exit in front leaves the prompt as it was.
				if (gridData[GetY + dy].NullBasedArray[GetX + dx].GridObject != null && gridData[GetY + dy].NullBasedArray[GetX + dx].GridObject.typeObject == "nextLevel") return;
				useRect.Visible = gridData[GetY + dy].NullBasedArray[GetX + dx].CanUse;
			}
		}

		// Использует действие
		public void UseGrid(levelGridArr gridData) {
			// Acts on the cell in front by dir. Nothing happens when facing off the grid, when
			// that cell is not usable, or when its object is not a message.
			int a, b;
			a = 0;
			b = 0;
			if (dir == "left") a = -1;
			else if (dir == "right") a = 1;
			else if (dir == "up") b = -1;
			else if (dir == "down") b = 1;

			if (GetX + a < 0 || GetX + a > 26 || GetY + b < 0 || GetY + b > levelGridArr.UpperIndex) return;
			if (!gridData[GetY + b].NullBasedArray[GetX + a].CanUse) return;
			// A usable cell must carry a GridObject, since its type is read without a null check.
			var gObj = gridData[GetY + b].NullBasedArray[GetX + a].GridObject;
			if (gObj.typeObject == "message") {
				// NextMessage returns true while the banner stays open, so isUsing holds MoveOn
				// still until the last message is dismissed.
				isUsing = gObj.NextMessage();
			}
		}

		// Удаляет игрока
		public void Destroy() {
			if (moveTimer != null) moveTimer.Stop();
			// updateSprite stops before sprite.Destroy, because SyncVisuals sets sprite.Pos, which
			// moves the picture that LSprite.Destroy sets to null.
			updateSprite.Stop();
			point.Destroy();
			useRect.Destroy();
			sprite.Destroy();
		}

		// Получает X позицию объекта на сетке
		public int GetX { get { return ReadPositionX(); } }
		// Получает Y позицию объекта на сетке
		public int GetY { get { return ReadPositionY(); } }

		// Конструктор класса
		protected internal PlayerWorld() : base() {
			InitDefaults();
		}

		// Инициализирует поля
		public void InitDefaults() {
			position.Reset();
			if (dir == null) dir = "";
		}

		// Получает/изменяет прямоугольник точки игрока
		protected internal RectangleWPF PointRectangle { get { return point; } set { point = value; } }

		// Получает/изменяет прямоугольник действия игрока
		protected internal RectangleWPF UseRectangle { get { return useRect; } set { useRect = value; } }

		// Обновляет позицию спрайта
		protected internal void SyncVisuals() {
			// With the point at (96, 144), the sprite goes to (96, 120) after LSprite's 24-pixel
			// lift, and the prompt goes to (108, 96), one cell above the point.
			sprite.Pos = point.LeftTop;
			useRect.MoveTo(point.LeftTop.X + 12, point.LeftTop.Y - 48);
		}

		// Получает/изменяет прямоугольник точки игрока
		protected internal RectangleWPF PointRectangleCopy { get { return point; } set { point = value; } }

		// Получает/изменяет прямоугольник действия игрока
		protected internal RectangleWPF UseRectangleCopy { get { return useRect; } set { useRect = value; } }

		// Заканчивает движение
		protected internal void StopMove() {
			// Stopping the timer clears Enabled, which is what MoveOn checks before accepting the
			// next step.
			moveTimer.Stop();
		}

		public GridPosition position;
		internal RectangleWPF point;
		internal RectangleWPF useRect;
		public LSprite sprite;
		public Timers.Timer moveTimer;
		public Timers.Timer updateSprite;
		public string dir;
		public bool isUsing;
		public bool isBlocked;
	}
}
