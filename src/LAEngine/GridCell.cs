namespace LAEngine {
	// Class строки сетки уровня
	public class GridCell {
		// Конструктор класса
		public GridCell() {
			NullBasedArray = new levelGridRecord[27];
		}

		// Копирует строку вместе с клетками
		public GridCell Clone() {
			var c = new GridCell();
			NullBasedArray.CopyTo(c.NullBasedArray, 0);
			return c;
		}

		public static bool operator ==(GridCell a, GridCell b) {
			for (int i = 0; i < 27; ++i) {
				if (a.NullBasedArray[i] != b.NullBasedArray[i]) return false;
			}
			return true;
		}
		public static bool operator !=(GridCell a, GridCell b) {
			return !(a == b);
		}

		// Клетки строки, x от 0 до 26
		public levelGridRecord[] NullBasedArray;
	}
	public sealed partial class levelGridArr {
		// Строки сетки, y от 0 до 15
		public GridCell[] NullBasedArray;
	}
}
