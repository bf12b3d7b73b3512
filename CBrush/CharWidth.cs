/*
 * Measures display width in columns, one for narrow and two for wide characters, over the text
 * after the last newline.
 */
namespace Melnovan.CBrush {
	internal class CharWidth {
		public static int Get(string s) {
			int width = 0;
			for(int i = s.Length - 1;i >= 0;i--) {
				char c = s[i];
				if(c == '\n') break;
				width += Get(c);
			}
			return width;
		}
		public static int Get(char c) {
			if(c < 0x20) return 0;
			if(c < 0x80) return 1;
			if(c < 0xff61) return 2;
			if(c < 0xffa0) return 1;
			if(c < 0xffe8) return 2;
			return 1;
		}
	}
}
