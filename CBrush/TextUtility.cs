/*
 * Line-based text helpers using Encoding.Default: Compare checks two line lists for equal count
 * and equal lines, treating two nulls as equal; Read loads a file into lines; Write saves lines
 * back.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;

namespace Melnovan.CBrush {
	internal static class TextUtility {
		public static bool Compare(List<string> left, List<string> right) {
			if(left == null && right == null) return true;
			if(left == null || right == null) return false;
			if(left.Count != right.Count) return false;
			for(int i = 0;i < right.Count;i++) {
				if(left[i] != right[i]) return false;
			}
			return true;
		}
		public static List<string> Read(string path) {
			List<string> buffer = new List<string>();
			using(StreamReader reader = new StreamReader(path, Encoding.Default)) {
				for(;;) {
					string line = reader.ReadLine();
					if(line == null) break;
					buffer.Add(line);
				}
			}
			return buffer;
		}
		public static void Write(List<string> text, string path) {
			// The old file stays in place until the .tmp file is complete; FileInfo.Replace then
			// swaps the new file in and keeps the previous contents as .bak.
			FileInfo file = new FileInfo(path + ".tmp");
			using(StreamWriter writer = new StreamWriter(file.FullName, false, Encoding.Default)) {
				foreach(string line in text) writer.WriteLine(line);
			}
			if(File.Exists(path)) file.Replace(path, path + ".bak");
			else file.MoveTo(path);
		}
	}
}
