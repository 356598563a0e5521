using System;
using UnityEngine;

namespace Example {

	static class Program {
		static void Main(string[] args) {
			Console.WriteLine(Host.Start(args.Length > 0 ? args[0] : "Loading"));
			string line;
			while(!Host.quit && (line = Console.ReadLine()) != null) {
				if(line.Trim().Length == 0) {
					continue;
				}
				Console.WriteLine("> " + line.Trim());
				Console.WriteLine(Host.Do(line));
			}
			// As the engine does when the player leaves, the preferences are written out.
			PlayerPrefs.Save();
		}
	}
}
