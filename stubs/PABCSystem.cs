// Заглушка: замена системного модуля графической среды, под которую писался код (PABCSystem).
// Только вызываемый член: Writeln пишет в консоль.
namespace PABCSystem {
	public static class PABCSystem {
		// Пишет аргументы подряд и перевод строки
		public static void Writeln(params object[] args) {
			System.Console.WriteLine(string.Concat(args));
		}
	}
}
