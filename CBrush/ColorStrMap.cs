/*
 * Lays out a list of source lines as coloured display rows for drawing. The constructor walks each
 * line's body and splits it at control characters into ColorStr pieces placed by column, and it
 * starts a new row at each embedded newline. NewRow records each row's source line number, and Put
 * places a piece and tracks the widest right edge. Callers then read the rows by index, get each
 * row's line number from GetNo, and use Count and Width for sizing.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;

namespace Melnovan.CBrush
{
    // 色の付いた文字列の一片
    class ColorStr
    {
        public readonly string Str;
        public readonly int Left;
        public readonly int Right;
        public readonly Brush Brush;
        public readonly Brush Back;

        /// <summary>
        /// Right is one past the last column: "ab" at left 4 gives 6, and a single two-column
        /// character at 0 gives 2.
        /// </summary>
        public ColorStr(string str, int left, Brush brush, Brush back)
        {
            Str = str;
            Left = left;
            Right = left + CharWidth.Get(str);
            Brush = brush;
            Back = back;
        }
    }

    // 行リストを TextLineConverter.LinesToText と同じ表示行に並べたもの
    class ColorStrMap
    {
        private static readonly Brush codeBrush = Brushes.Black;
        private static readonly Brush literalBrush = Brushes.Maroon;
        private static readonly Brush commentBrush = Brushes.Green;
        private static readonly Brush markBrush = Brushes.Yellow;

        /// <summary>
        /// rows and numbers always stay the same length, because NewRow adds one entry to each.
        /// </summary>
        private readonly List<List<ColorStr>> rows = new List<List<ColorStr>>();
        private readonly List<int> numbers = new List<int>();
        private int width;

        public ColorStrMap(List<Line> lines, int index)
        {
            for (int i = 0; i < lines.Count; i++)
            {
                Line line = lines[i];
                // Every piece of a line whose Mark equals index gets the highlight background;
                // other lines get no background.
                Brush back = line.Mark == index ? markBrush : null;
                List<ColorStr> row = NewRow(i + 1);
                int x = 0;
                if (line.Body != null)
                {
                    x = line.Indent;
                    StringBuilder piece = new StringBuilder();
                    Brush brush = codeBrush;
                    foreach (char c in line.Body)
                    {
                        // Printable characters build up the current piece. Any control character
                        // first flushes that piece in the colour in force.
                        if (c >= 32)
                        {
                            piece.Append(c);
                            continue;
                        }
                        x = Put(row, piece, x, brush, back);
                        // These values are the CStyle.ignoreToken and viewToken markers, which
                        // switch to the literal colour and back. Any other control character is
                        // dropped.
                        if (c == '\u000F')
                        {
                            brush = literalBrush;
                        }
                        else if (c == '\u000E')
                        {
                            brush = codeBrush;
                        }
                        else if (c == '\n')
                        {
                            if (line.IsPreprocess)
                            {
                                // Put has just emptied piece, so this draws only " \" at the end
                                // of the row, showing that the preprocessor line continues.
                                Put(row, piece.Append(" \\"), x, brush, back);
                            }
                            row = NewRow(0);
                            x = line.Indent;
                        }
                    }
                    x = Put(row, piece, x, brush, back);
                    if (line.Comment != null)
                    {
                        x++;
                    }
                }
                if (line.Comment != null)
                {
                    // The comment sits at CommentPos unless the code reaches past it. For example,
                    // code ending at 9 makes x = 10, so with CommentPos 6 the text "//c" spans
                    // columns 10 to 13.
                    x = Math.Max(x, line.CommentPos);
                    Put(row, new StringBuilder("//" + line.Comment), x, commentBrush, back);
                }
            }
        }

        private List<ColorStr> NewRow(int no)
        {
            List<ColorStr> row = new List<ColorStr>();
            rows.Add(row);
            numbers.Add(no);
            return row;
        }

        /// <summary>
        /// An empty piece adds nothing and returns x unchanged. Otherwise the piece is placed,
        /// piece is cleared for reuse, Width grows to cover it, and its right edge is returned as
        /// the next x.
        /// </summary>
        private int Put(List<ColorStr> row, StringBuilder piece, int x, Brush brush, Brush back)
        {
            if (piece.Length == 0) return x;
            ColorStr p = new ColorStr(piece.ToString(), x, brush, back);
            piece.Length = 0;
            row.Add(p);
            if (width < p.Right) width = p.Right;
            return p.Right;
        }

        public int Count
        {
            get { return rows.Count; }
        }

        public int Width
        {
            get { return width; }
        }

        public IList<ColorStr> this[int row]
        {
            get { return rows[row]; }
        }

        /// <summary>
        /// Returns the 1-based source line of a row, or 0 for a continuation row.
        /// </summary>
        public int GetNo(int row)
        {
            return numbers[row];
        }
    }
}
