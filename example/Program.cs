// The start: builds the scene, runs its frames and reads the player's typed commands, one a line, printing what the player sees after each.
using System;

namespace Example {
	public static class Program {
		public static void Main(string[] args) {
			Session session = new Session(args.Length > 0 ? int.Parse(args[0]) : Environment.TickCount);
			session.Wait(0.5);
			Console.WriteLine(session.Print());
			string line;
			while ((line = Console.ReadLine()) != null && line.Trim() != "quit") {
				Console.WriteLine("> " + line.Trim());
				Console.WriteLine(session.Run(line));
			}
		}
	}
}
