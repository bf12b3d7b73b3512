/*
 * Shows a ColorStrMap as a scrollable page of colored text segments, either at full size or as a
 * compact overview where each row is 3 pixels tall and each character 2 pixels wide. Painting is
 * split in two: OnPaint draws only line numbers and guide lines, marks the visible rows dirty and
 * starts a 1 ms timer, and OnTick then draws those rows' text in slices of about 10 ms. Reset
 * recomputes the paper size, the weight table and the dirty array whenever the map, font or mode
 * changes. It has to run before painting, because OnPaint and OnTick index the dirty array it
 * allocates.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Microsoft.Win32;

namespace Melnovan.CBrush
{
    class SourcePanel : ScrollPanel
    {
        protected const int padding = 3;
        private bool overview;
        private ColorStrMap map;
        /// <summary>
        /// One flag per map row, set by OnPaint and cleared once OnTick has drawn that row's text.
        /// </summary>
        private bool[] dirty;
        /// <summary>
        /// Row after which the round-robin scan in OnTick resumes, so successive ticks spread work
        /// across rows instead of restarting at the top.
        /// </summary>
        private int index;
        private Timer timer;
        private IContainer components;
        private Brush brush;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.timer = new Timer(this.components);
            this.SuspendLayout();
            // timer
            this.timer.Interval = 1;
            this.timer.Tick += new System.EventHandler(this.OnTick);
            // SourcePanel
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.Name = "SourcePanel";
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnMouseDown);
            this.FontChanged += new System.EventHandler(this.OnFontChange);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OnKeyDown);
            this.ResumeLayout(false);
        }

        public SourcePanel()
        {
            InitializeComponent();
        }

        public void Clear()
        {
            SetPaper(0, 0);
            map = null;
        }

        /// <summary>
        /// A null map clears the view; otherwise the paper size, weights and dirty flags are
        /// rebuilt.
        /// </summary>
        public void SetMap(ColorStrMap map)
        {
            if (map == null)
            {
                Clear();
                return;
            }
            this.map = map;
            Reset();
        }

        public bool Overview
        {
            get
            {
                return overview;
            }
            set
            {
                if (overview == value) return;
                overview = value;
                // Switching mode keeps the point at the left edge and vertical middle anchored.
                if (map != null) Reset(0, Height / 2);
            }
        }

        private void Reset(int cx, int cy)
        {
            // Converts the anchor to a fraction of the current paper, then rebuilds the paper and
            // scrolls so the same fraction lands under the anchor. AutoScrollPosition is negative,
            // so subtracting it adds the offset. Example: paper height 1000, scrolled 400 and cy
            // 200 give rateY (200-6+400)/1000 = 0.594. At a new height of 2000, SetVScroll
            // receives 1188+6-200 = 994.
            float rateX = (float)(cx - leftMargin - AutoScrollPosition.X) / paperWidth;
            float rateY = (float)(cy - padding*2 - AutoScrollPosition.Y) / paperHeight;
            Reset();
            SetVScroll((int)(rateY * paperHeight) + padding*2 - cy);
            SetHScroll((int)(rateX * paperWidth) + leftMargin - cx);
        }

        private void Reset()
        {
            float lin;
            if (overview)
            {
                SetPaper(map.Width * 2 + padding*2, map.Count * 3 + padding*2);
                lin = 3;
            }
            else
            {
                SetPaper((int)Math.Ceiling(map.Width * charPitch + padding*2), 
                         (int)Math.Ceiling(map.Count * linePitch + padding*2));
                lin = linePitch;
            }

            // w is a Gaussian falloff over bucket distance i with width rad, peaking at 4; with
            // rad 10, w[0] is 4 and w[10] about 2.43.
            float[] w = new float[weight.Length];
            int rad = ClientSize.Height / 40;
            for (int i = 0; i < w.Length; i++)
            {
                w[i] = (float)Math.Exp(-(double)(i * i) / (rad * rad) / 2) * 4.0f;
            }
            for (int y = 0; y < map.Count; y++)
            {
                bool back = false;
                foreach (ColorStr p in map[y])
                {
                    if (p.Back != null)
                    {
                        back = true;
                        break;
                    }
                }
                if (!back) continue;
                // Each row with at least one background segment subtracts the kernel centred on
                // its middle pixel divided by 10; row 5 at linePitch 16 centres on (88+3)/10 =
                // bucket 9.
                int cy = (int)((y * 2 + 1) * lin / 2 + padding) / 10;
                for (int i = 0; i < cy; i++)
                {
                    weight[i] -= w[cy - i];
                }
                for (int i = cy; i < weight.Length; i++)
                {
                    weight[i] -= w[i - cy];
                }
            }
            // Every row starts clean, so OnTick draws nothing until OnPaint marks rows.
            dirty = new bool[map.Count];
        }

        private void OnFontChange(object sender, EventArgs arg)
        {
            if (map == null) return;
            Reset();
        }

        private void OnKeyDown(object sender, KeyEventArgs arg)
        {
            switch(arg.KeyData)
            {
                case Keys.Return:
                case Keys.Zoom:
                    // Return or the Zoom key toggles the mode just like the Overview setter.
                    overview = !overview;
                    if (map != null) Reset(0, Height / 2);
                    break;
            }
        }

        private void OnMouseDown(object sender, MouseEventArgs arg)
        {
            // A right click toggles the mode, anchored at the clicked height.
            if (arg.Button != MouseButtons.Right) return;
            overview = !overview;
            if (map != null) Reset(0, arg.Location.Y);
        }

        protected override void OnPaint(PaintEventArgs arg)
        {
            // Stopping the timer keeps OnTick from drawing while rows are being marked dirty.
            timer.Stop();
            if (map == null) return;

            Point pos = AutoScrollPosition;
            // py is the top of row 0 in client coordinates: the paper offset of padding*2 plus the
            // extra padding applied before rows are drawn.
            int py = pos.Y + padding*2 + padding;

            int start;
            int end;
            if (overview)
            {
                start = (int)Math.Floor((arg.ClipRectangle.Top - py - linePitch) / 3.0f);
                end = (int)Math.Ceiling((arg.ClipRectangle.Bottom - py + linePitch) / 3.0f);
            }
            else
            {
                // With linePitch 15 and a scroll of 300 (py -291), a clip from 0 to 150 gives rows
                // floor(290/15) = 19 up to ceil(442/15) = 30, exclusive. The slack of a pixel, or
                // of a linePitch in overview, takes in partly visible rows.
                start = (int)Math.Floor((float)(arg.ClipRectangle.Top - py - 1) / linePitch);
                end = (int)Math.Ceiling((float)(arg.ClipRectangle.Bottom - py + 1) / linePitch);
            }
            if (start < 0) start = 0;
            if (end > dirty.Length) end = dirty.Length;

            Graphics g = arg.Graphics;
            g.SmoothingMode = SmoothingMode.HighSpeed;
            g.TranslateTransform(AutoScrollPosition.X, AutoScrollPosition.Y + padding*2);

            // スクリーントーン
            if (overview)
            {
                // Faint vertical guides at columns 80, 100, 120 and so on, stopping before the
                // paper's right edge.
                for (int i = 80; true; i += 20)
                {
                    int x = leftMargin + i * 2 + padding*2;
                    if (x + 2 >= leftMargin + paperWidth) break;
                    g.FillRectangle(Brushes.WhiteSmoke, x, 0, 1, paperHeight);
                }
            }
            else 
            {
                for (int i = 80; true; i += 20)
                {
                    int x = (int)Math.Round(leftMargin + i * charPitch + padding*2);
                    if (x + 2 >= leftMargin + paperWidth) break;
                    g.FillRectangle(Brushes.WhiteSmoke, x, 0, 1, paperHeight);
                }
            }

            g.TranslateTransform(0, padding);
            // Line numbers are drawn from x 0, in the left margin, while OnTick shifts by
            // leftMargin for the text itself.
            brush = new SolidBrush(ForeColor);

            for (int i = start; i < end; i++)
            {
                if (overview)
                {
                    DrawNoOverview(g, i);
                }
                else
                {
                    DrawNo(g, i);
                }
                dirty[i] = true;
            }
            brush.Dispose();
            timer.Start();
        }

        private void OnTick(object sender, EventArgs arg) 
        {
            timer.Stop();
            if (map == null) return;

            Graphics g = CreateGraphics();
            g.TranslateTransform(AutoScrollPosition.X + leftMargin, AutoScrollPosition.Y + padding*2);
            g.IntersectClip(new Rectangle(0, 0, paperWidth, paperHeight));
            g.TranslateTransform(padding, padding);
            if (!overview) g.SmoothingMode = SmoothingMode.AntiAlias;

            int drawn = 0;
            int time = System.Environment.TickCount;

            // Scans at most one full cycle, starting after index, and stops once something has
            // been drawn and more than 10 ms have passed. Dirty rows without segments are cleared
            // without counting. The timer restarts only if this pass drew a segment, so a pass
            // that draws nothing ends the cycle.
            for (int i = 0; i < dirty.Length; i++)
            {
                if (++index >= dirty.Length) index = 0;
                if (dirty[index])
                {
                    if (overview)
                    {
                        drawn += DrawOverview(g, index);
                    }
                    else
                    {
                        drawn += Draw(g, index);
                    }
                    dirty[index] = false;
                    if (drawn > 0 && System.Environment.TickCount - time > 10)
                    {
                        break;
                    }
                }
            }
            g.Dispose();
            if (drawn > 0) timer.Start();
        }

        private int Draw(Graphics g, int row)
        {
            int cnt = 0;
            float y = row * linePitch + 1;

            IList<ColorStr> line = map[row];
            foreach (ColorStr p in line)
            {
                // Backgrounds go first so text is drawn over them; each fills the segment's column
                // span, inset one pixel at the top and bottom of the row.
                if (p.Back != null)
                {
                    g.FillRectangle(p.Back, p.Left * charPitch, y, 
                                    (p.Right - p.Left) * charPitch, linePitch - 2);
                }
            }
            foreach (ColorStr p in line)
            {
                g.DrawString(p.Str, Font, p.Brush, p.Left * charPitch, y); 
                cnt++;
            }
            return cnt;
        }

        private void DrawNo(Graphics g, int row)
        {
            int no = map.GetNo(row);
            // Rows whose number is not positive get no label; others show five zero-padded digits,
            // such as 00042.
            if (no <= 0) return;
            float y = row * linePitch;
            g.DrawString(no.ToString("D05"), SmallFont, brush, 0, y);
        }

        private int DrawOverview(Graphics g, int row)
        {
            int cnt = 0;
            int y = row * 3 + 1;

            IList<ColorStr> line = map[row];
            foreach (ColorStr p in line)
            {
                if (p.Back != null)
                {
                    // In overview a background becomes a 5-pixel band reaching 4 pixels past each
                    // end of the segment, and the text a 1-pixel bar 2 pixels per character.
                    g.FillRectangle(p.Back, p.Left * 2 - 4, y - 2, 
                                    (p.Right - p.Left) * 2 + 8, 5);
                }
            }
            foreach (ColorStr p in line)
            {
                g.FillRectangle(p.Brush, p.Left * 2, y, 
                                (p.Right - p.Left) * 2, 1);
                cnt++;
            }
            return cnt;
        }

        private void DrawNoOverview(Graphics g, int row)
        {
            int no = map.GetNo(row);
            if (no <= 0) return;
            // Only numbers that are multiples of 20 are labeled in overview.
            if (no % 20 != 0) return;
            float y = row * 3;
            g.DrawString(no.ToString("D05"), SmallFont, brush, 0, y);
        }
    }
}
