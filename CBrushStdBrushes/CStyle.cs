/*
 * Static scanning helpers that the brushes use to read C-style text held in a line body. Every
 * scanner walks the string one character at a time and treats text from CStyle.ignoreToken to
 * CStyle.viewToken as a hidden span. While such a span is open, each printable character is read
 * as ignoreToken, so words, brackets and operators inside it never match. Positions are indexes
 * into the given string, and -1 means not found. GetToken moves a ref index forward and returns a
 * character code, a packed operator code or a Token constant.
 */
using System;

namespace Melnovan.CBrush
{
	////////////////////////////////////////////////////////////////
	/// <summary>
	/// C言語スタイル
	/// </summary>
	partial class CStyle
	{
		////////////////////////////////////////////////////////////
		/// <summary>
		///  頭識別子取得
		/// </summary>
		public static string GetHead(string s)
		{
			// The loop stops at the first character that is not a letter, digit or underscore. For
			// example, "foo_1(x)" gives "foo_1", and a body that starts with a space gives the
			// empty string.
			int i = 0;
			for (; i < s.Length; i++) {
				char c = s[i];
				if (!(char.IsLetterOrDigit(c) || c == '_')) {
					break;
				}
			}
			return s.Substring(0, i);
		}

		////////////////////////////////////////////////////////////
		/// <summary>
		/// 単語探し
		/// </summary>
		/// <returns>単語位置</returns>
		public static int SearchWord(string s, string word)
		{
			int b, e;
			// A result of 0 is a valid match at the start of the string, so callers test for -1
			// and not for a false value.
			if (SearchWord(s, new string[] { word }, out b, out e)) {
				return b;
			}
			return -1;
		}

		////////////////////////////////////////////////////////////
		/// <summary>
		/// 単語探し
		/// </summary>
		/// <returns>単語位置</returns>
		public static int SearchWord(string s, string[] word)
		{
			int b, e;
			if (SearchWord(s, word, out b, out e)) {
				return b;
			}
			return -1;
		}

		////////////////////////////////////////////////////////////
		/// <summary>
		/// 単語探し
		/// </summary>
		/// <returns>単語位置</returns>
		public static bool SearchWord(string s, string word, out int begin, out int end)
		{
			return SearchWord(s, new string[] { word }, out begin, out end);
		}

		////////////////////////////////////////////////////////////
		/// <summary>
		/// 単語探し
		/// </summary>
		public static bool SearchWord(string s, string[] word, out int begin, out int end)
		{
			// The appended newline works as a sentinel: a word that ends on the last real
			// character is still compared in the non-word branch.
			s = s + '\n';
			int bx = -1;
			// kg counts the square brackets that are open, and a word is matched only while kg is
			// 0. So "else" inside "a[else]" is never found.
			int kg = 0;
			bool ignore = false;
			for (int i = 0; i < s.Length; i++) {
				char c0 = s[i];
				// While ignore is set, every character at or above space is read as ignoreToken,
				// so nothing inside a hidden span can form or extend a word.
				char c = (ignore && c0 >= ' ') ? CStyle.ignoreToken : c0;
				if (char.IsLetterOrDigit(c) || c == '_') {
					if (bx < 0) bx = i;
				}
				else {
					// A finished word must equal a candidate exactly. For "} else {" with "else",
					// bx is 2 and the word ends at i = 6, so begin is 2 and end is 6.
					if (kg == 0 && bx >= 0) {
						string wx = s.Substring(bx, i - bx);
						foreach (string t in word) {
							if (wx == t) {
								begin = bx;
								end = i;
								return true;
							}
						}
					}
					bx = -1;
					switch (c) {
					case '\\': break;

					case '[':
						kg++;
						break;

					case ']':
						kg--;
						// The depth is clamped at zero, so an unmatched ']' does not stop later
						// words from matching.
						if (kg < 0) kg = 0;
						break;

					case CStyle.ignoreToken:
						ignore = true;
						break;

					case CStyle.viewToken:
						ignore = false;
						break;
					}
				}
			}
			// On failure both out values are 0, which a caller cannot tell apart from a real match
			// at 0 without the bool.
			begin = end = 0;
			return false;
		}

		////////////////////////////////////////////////////////////
		/// <summary>
		///  「(」から「)」まで探す
		/// </summary>
		public static int SearchRight(string s, int i, char left, char right)
		{
			// s[i] must be the opening bracket itself. The result is the index just past its
			// matching closer: for "(a(b))x" with i = 0, the depth goes 1, 2, 1, 0 and the method
			// returns 6.
			if (i >= s.Length || s[i] != left) {
				return -1;
			}

			int kg = 1;
			bool ignore = false;
			i++;
			for (; i < s.Length; i++) {
				char c0 = s[i];
				char c = (ignore && c0 >= ' ') ? CStyle.ignoreToken : c0;
				if (c == left) {
					kg++;
				}
				else if (c == right) {
					kg--;
					if (kg <= 0) {
						return i + 1;
					}
				}
				else if (c == CStyle.ignoreToken) {
					// Brackets inside a hidden span are read as ignoreToken, so they do not change
					// the depth.
					ignore = true;
				}
				else if (c == CStyle.viewToken) {
					ignore = false;
				}
			}
			// The method returns -1 if the string ends before the depth falls back to 0.
			return -1;
		}

		////////////////////////////////////////////////////////////
		/// <summary>
		///  「/*」から「*/」まで探す
		/// </summary>
		public static int SkipComment(string s, int i)
		{
			if (i + 2 > s.Length || s[i] != '/' || s[i + 1] != '*') {
				return -1;
			}
			i += 2;
			while (true) {
				if (i + 2 > s.Length) {
					return -1;
				}
				if (s[i] == '*' && s[i + 1] == '/') {
					return i + 2;
				}
				if (s[i] == CStyle.ignoreToken) {
					i ++;
					while (true) {
						if (i >= s.Length) {
							return -1;
						}
						if (s[i] == CStyle.viewToken) {
							i ++;
							break;
						}
						i ++;
					}
					continue;
				}
				i ++;
			}
		}

		////////////////////////////////////////////////////////////
		/// <summary>
		///  空白を飛ばして読む
		/// </summary>
		public static int SkipSpace(string s, int i)
		{
			// Only ' ' and '\n' count as space, not tabs. The result is s.Length when the rest of
			// the string is all space.
			for (; i < s.Length; i++) {
				char c = s[i];
				if (c != ' ' && c != '\n') {
					break;
				}
			}
			return i;
		}

		////////////////////////////////////////////////////////////
		/// <summary>
		///  トークンを読む
		/// </summary>
		public static int GetToken(string body, ref int i)
		{
			// When the method returns, i points just past the token it read. Callers can cut the
			// token text from the old index up to i.
			if (i >= body.Length) {
				return Token.end;
			}
			int token = body[i];
			i ++;
			// A hidden span is consumed up to and including its viewToken and is reported as one
			// Token.comment.
			if (token == CStyle.ignoreToken) {
				while (i < body.Length) {
					if (body[i] == CStyle.viewToken) {
						i ++;
						break;
					}
					i ++;
				}
				return Token.comment;
			}
			// A character on its own at the end of the body is returned as its own code.
			if (i >= body.Length) {
				return token;
			}
			char c = body[i];
			// Only the prefix and the opening quote are consumed here. The characters of the
			// string are left for later calls.
			if (token == 'L' && c == '"') {
				i ++;
				return Token.stringConst;
			}
			// For an identifier, the code of its first character is returned, so callers need the
			// consumed range to know the word.
			if (char.IsLetter((char)token) ||
					token == '_') {
				while (i < body.Length) {
					c = body[i];
					if (!char.IsLetterOrDigit(c) && c != '_') {
						break;
					}
					i ++;
				}
				return token;
			}
			// Letters are accepted among the digits, so hex digits and suffixes stay in the token.
			// A letter also stops the fraction check below.
			if (char.IsDigit((char)token)) {
				bool alpha = false;
				while (i < body.Length) {
					c = body[i];
					if (char.IsLetter(c)) {
						alpha = true;
					}
					else if (!char.IsDigit(c)) {
						break;
					}
					i ++;
				}
				// With no letter and a '.' next, a fraction, an exponent and trailing letters are
				// read. For example, "3.14f" is consumed whole and '3' is returned.
				if (alpha || c != '.') {
					return token;
				}
				i ++;
				while (i < body.Length) {
					c = body[i];
					if (!char.IsDigit(c)) {
						break;
					}
					i ++;
				}
				if (c == 'e' || c == 'E') {
					i ++;
					if (i < body.Length) {
						c = body[i];
						if (c == '+' || c == '-') {
							i ++;
						}
						while (i < body.Length) {
							c = body[i];
							if (!char.IsDigit(c)) {
								break;
							}
							i ++;
						}
					}
					return token;
				}
				while (i < body.Length) {
					c = body[i];
					if (!char.IsLetter(c)) {
						break;
					}
					i ++;
				}
				return token;
			}
			// A dot followed by a digit starts a number such as ".5", and "..." gives
			// Token.varParameter. Otherwise the lone '.' is returned.
			if (token == '.') {
				if (char.IsDigit(c)) {
					while (i < body.Length) {
						c = body[i];
						if (!char.IsDigit(c)) {
							break;
						}
						i ++;
					}
					if (c == 'e' || c == 'E') {
						i ++;
						if (i < body.Length) {
							c = body[i];
							if (c == '+' || c == '-') {
								i ++;
							}
							while (i < body.Length) {
								c = body[i];
								if (!char.IsDigit(c)) {
									break;
								}
								i ++;
							}
						}
						return Token.numberConst;
					}
					while (i < body.Length) {
						c = body[i];
						if (!char.IsLetter(c)) {
							break;
						}
						i ++;
					}
					return Token.numberConst;
				}
				if (c == '.' && i + 1 < body.Length && body[i + 1] == '.') {
					i += 2;
					return Token.varParameter;
				}
				return token;
			}
			// A doubled operator is packed as (first << 8) | second; for example, "++" gives ('+'
			// << 8) | '+'. For "<<" and ">>", a third '<', '>' or '=' is packed as a further byte,
			// as in "<<=".
			if (c == token && "+-&|<>:=".IndexOf(c) >= 0) {
				i ++;
				token = (token << 8) | c;
				if (i >= body.Length) {
					return token;
				}
				if (c == '<' || c == '>') {
					char c1 = body[i];
					if (c1 == c) {
						i ++;
						return (token << 8) | c1;
					}
					if (c1 == '=') {
						i ++;
						return (token << 8) | '=';
					}
				}
				return token;
			}
			// Compound assignment and comparison, such as "+=" or "!=", is packed as (operator <<
			// 8) | '='.
			if (c == '=' && "+-*/%&|^!<>=".IndexOf((char)token) >= 0) {
				i ++;
				return (token << 8) | '=';
			}
			if (token == '-' && c == '>') {
				i ++;
				return Token.rarrow;
			}
			if (token == '/' && c == '*') {
				i ++;
				return Token.lblockComment;
			}
			if (token == '*' && c == '/') {
				i ++;
				return Token.rblockComment;
			}
			return token;
		}
	}
}
