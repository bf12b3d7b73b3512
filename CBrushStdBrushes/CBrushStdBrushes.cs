/*
 * Holds formatting brushes for C-style source. LeftBraceTailBrush and PreprocessBrush work on the
 * whole list of Line objects through IBrush.Exec, while WhileBrush, EqualBrush and SpaceBrush
 * override SimpleBrush.Convert to rewrite one body string. EqualBrush and SpaceBrush share a
 * literal rule: text between CStyle.ignoreToken and a later CStyle.viewToken is copied unchanged.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Melnovan.CBrush;

namespace Melnovan.CBrush {
    //          ブラシ集

    //
    //          左括弧の最後への移動
    //          「{」を行末に移します。
    //          ただし、「{」の次で改行されていない場合には、そのままにします。
    //
    class LeftBraceTailBrush : IBrush {
        /// <summary>
        /// Output of the latest Exec call, replaced on each call; k in Exec indexes into it.
        /// </summary>
        private List<Line> lines;

        public string GetDescription() { return "「{」を行末に移します。\r\nただし、「{」の次で改行されていない場合には、そのままにします。"; }

        /// <summary>
        /// A body of exactly "{" is merged into the last earlier line not ending in ';', '}', '/'
        /// or CStyle.viewToken. Body-less lines pass through without clearing that target, while a
        /// preprocessor line clears it. A comment on the brace line survives on a new body-less
        /// line.
        /// </summary>
        public List<Line> Exec(List<Line> lines, Environment env) {
            this.lines = new List<Line>();

            int k = -1;
            foreach (Line L in lines) {
                if (L.IsPreprocess) {
                    k = -1;
                    this.lines.Add(L);
                    continue;
                }
                if (L.Body == null) {
                    this.lines.Add(L);
                    continue;
                }
                string body = L.Body;
                // Example: "if (a)" stored at k followed by a "{" line becomes "if (a) {", keeping
                // the earlier line's indent and comment.
                if (k >= 0 && body == "{") {
                    Line p = this.lines[k];
                    body = p.Body + " {";
                    this.lines[k] = new Line(p.Indent, body, p.Comment, p.CommentPos);
                    if (L.Comment != null) {
                        p = new Line(L.Indent, null, L.Comment, L.CommentPos);
                        this.lines.Add(p);
                    }
                } else {
                    char last = body[body.Length - 1];
                    switch (last) {
                        case ';':
                        case '}':
                        case '/':
                        case CStyle.viewToken:
                            k = -1;
                            break;
                        default:
                            k = this.lines.Count;
                            break;
                    }
                    this.lines.Add(L);
                }
            }

            return this.lines;
        }
    }

    //
    //          while文をfor文に変えます。
    //
    public class WhileBrush : SimpleBrush {
        public override string GetDescription() { return "while文をfor文に変えます。"; }

        /// <summary>
        /// Example: "while (x &gt; 0) {" becomes "for ( ; x &gt; 0; ) {"; the text before the
        /// keyword and after ')' is kept.
        /// </summary>
        protected override string Convert(string body) {
            int j, i1, i2;
            if (!CStyle.SearchWord(body, "while", out i1, out i2))
                return null;
            j = i2;

            // while 以前の並び
            string before = body.Substring(0, i1);

            // '('...')' を取得
            j = CStyle.SkipSpace(body, j);
            int begin = j;
            j = CStyle.SearchRight(body, j, '(', ')');
            if (j < 0)
                return null;
            // The length j - begin - 2 treats j as one past ')': in "while (x > 0) {" begin is 6,
            // j is 13 and test is "x > 0".
            string test = body.Substring(begin + 1, j - begin - 2);
            test = test.Trim(new char[] { ' ', '\n' });

            // 後ろの並び
            string behind = body.Substring(j);

            // while(true) と while(true); を区別する
            j = CStyle.SkipSpace(body, j);
            if (j < body.Length && body[j] == ';')
                return null;

            return before + "for ( ; " + test + "; )" + behind;
        }
    }

    //
    //          プリプロセッサ文の字下げを無くす
    //          例:     「    #include」を「#include」にする
    //
    public class PreprocessBrush : IBrush {
        public string GetDescription() { return "プリプロセッサ文の字下げを無くします。"; }

        /// <summary>
        /// Edits the list in place and returns it; only indented preprocessor lines are replaced.
        /// </summary>
        public List<Line> Exec(List<Line> lines, Environment env) {
            for (int i = 0; i < lines.Count; i++) {
                Line L = lines[i];
                if (L.IsPreprocess && L.Indent != 0)
                    lines[i] = new Line(0, L.Body, L.Comment, L.CommentPos);
            }
            return lines;
        }
    }

    //
    //          代入演算子の左右に半角空白を入れる
    //          「=」だけでなく「+=」なども扱います。
    //          「==」、「!=」、「>=」などは関係演算子なので、そのままにします。
    //
    public class EqualBrush : SimpleBrush {

        public override string GetDescription() { return "代入や初期化の「=」の左右に空白を入れます。\r\n「+=」も代入演算子なので、空白を入れます。\r\n「==」、「!=」、「>=」などは、関係演算子なので、そのままにします。"; }

        /// <summary>
        /// Scans right to left, prepending, so the text right of a character is settled first.
        /// spaces holds pending spaces, flushed unchanged before the next non-space; tail marks the
        /// last emitted character, '\n' meaning body end or line break, '=' an assignment and '-' a
        /// relational operator.
        /// </summary>
        protected override string Convert(string body) {
            StringBuilder builder = new StringBuilder();
            bool literal = false;
            int spaces = 0;
            char tail = '\n';

            int k = body.Length;
            while (k > 0) {
                char c = body[k - 1];
                // Inside a literal, characters at or above a space become '\r' and match no case
                // below; scanning backwards, viewToken opens the literal and ignoreToken closes
                // it.
                char c2 = (literal && c >= ' ') ? '\r' : c;
                if (c2 == ' ') {
                    spaces++;
                    k--;
                    continue;
                }
                if (c2 == '\n') {
                    if (spaces > 0) {
                        builder.Insert(0, new String(' ', spaces));
                        spaces = 0;
                    }
                    builder.Insert(0, c2);
                    k--;
                    tail = c2;
                    continue;
                }
                // Example "a+=b": after 'b', Check sees '+' and returns true, so " +=" is
                // prepended; tail '=' then puts a space before 'a', giving "a += b".
                if (c2 == '=') {
                    int right = k;
                    k--;
                    if (Check(body, ref k)) {
                        if (spaces > 0) {
                            builder.Insert(0, new String(' ', spaces));
                            spaces = 0;
                        } else if (tail != '\n') {
                            builder.Insert(0, ' ');
                        }
                        builder.Insert(0, body.Substring(k, right - k));
                        tail = '=';
                    } else {
                        if (spaces > 0) {
                            builder.Insert(0, new String(' ', spaces));
                            spaces = 0;
                        }
                        builder.Insert(0, body.Substring(k, right - k));
                        tail = '-';
                    }
                    continue;
                }
                if (spaces > 0) {
                    builder.Insert(0, new String(' ', spaces));
                    spaces = 0;
                } else if (tail == '=') {
                    builder.Insert(0, ' ');
                }
                builder.Insert(0, c);
                k--;
                if (c2 == CStyle.viewToken)
                    literal = true;
                else if (c2 == CStyle.ignoreToken)
                    literal = false;
                tail = c2;
            }
            return builder.ToString();
        }

        /// <summary>
        /// Moves i to the start of the whole operator, one step for "+=", "==" or "&lt;=", two for
        /// "&lt;&lt;=" or "&gt;&gt;=". It returns true where spaces are wanted, including a plain
        /// '=' or one at the body start.
        /// </summary>
        private bool Check(string body, ref int i) {
            char y = (i > 0) ? body[i - 1] : ' ';
            switch (y) {
                case '+':
                case '-':
                case '*':
                case '/':
                case '%':
                case '&':
                case '|':
                case '^':           // 「+=」などは空白を入れる
                    i--;
                    return true;
                case '=':
                case '!':           // 「==」「!=」、「>=」などは空白を入れない
                    i--;
                    return false;
                case '<':
                case '>':			// 「>>」「<<」は空白を入れるが、「>」「<」は空白を入れない
                    i--;
                    if (i > 0 && body[i - 1] == y) {
                        i--;
                        return true;
                    }
                    return false;
            }
            return true;
        }
    }

    //              連続した半角空白を一個にする
    public class SpaceBrush : SimpleBrush {
        public override string GetDescription() { return "2字以上の空白を1字に縮めます。"; }

        /// <summary>
        /// A space run at the body start or after a line break is kept whole, any other run becomes
        /// one space, and a run before a line break or at the end is dropped.
        /// </summary>
        protected override string Convert(string body) {
            StringBuilder builder = new StringBuilder();
            int spaces = 0;
            bool literal = false;
            char tail = '\n';

            foreach (char c in body) {
                char c2 = (literal && c >= ' ') ? '\r' : c;
                if (c2 == ' ') {
                    spaces++;
                    continue;
                }
                if (c2 == '\n') {
                    builder.Append(c2);
                    tail = c2;
                    spaces = 0;
                    continue;
                }
                if (spaces > 0) {
                    if (tail != '\n')
                        spaces = 1;
                    builder.Append(' ', spaces);
                    spaces = 0;
                }
                builder.Append(c);
                tail = c2;
                if (c2 == CStyle.ignoreToken)
                    literal = true;
                else if (c2 == CStyle.viewToken)
                    literal = false;
            }
            return builder.ToString();
        }
    }
}
