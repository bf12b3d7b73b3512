/*
 * A scrolling control that shows a white paper rectangle with a left gutter and top margin, moved
 * by keys, scroll bars, wheel or mouse drag. A drag stores the screen point and scroll offsets in
 * a Grab, moves the view relative to them on each mouse move, then on release hands the recorded
 * motion to a Drift stepped by a 50 ms timer until an axis stops moving. Every key, wheel,
 * scroll-bar or new press stops the timer and clears the grab first. Subclasses size the paper
 * with SetPaper and use the pitches measured in OnFontChange.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace Melnovan.CBrush {
   public class ScrollPanel: UserControl {
      /// <summary>
      /// Top offset of the paper in content coordinates; the left offset is leftMargin instead.
      /// </summary>
      protected const int margin = 6;

      /// <summary>
      /// Non-null only between a mouse press on the paper and its release; OnMouseMove uses that to
      /// tell dragging from hovering.
      /// </summary>
      private Grab grab;
      protected Font SmallFont;

      protected float linePitch;
      // 	１行の高さ

      protected float charPitch;
      // 	１文字の幅

      protected int leftMargin;
      // 	左余白の大きさ

      private Motion mouseMotion;
      // 	マウスカーソルの対位運動

      protected int paperWidth;
      // 	紙の幅

      protected int paperHeight;
      // 	紙の高さ

      private Drift drift;
      // 	内容物の慣性運動

      protected float[] weight;
      // 	ドリフトダウンの重み

      private System.ComponentModel.IContainer components;
      /// <summary>
      /// A small label kept at the paper's bottom-right corner, so the AutoScroll extent, which
      /// follows child controls, covers the whole paper.
      /// </summary>
      private System.Windows.Forms.Label flag;
      private System.Windows.Forms.Timer timer;

      public ScrollPanel() {
         InitializeComponent();
         MouseWheel += new MouseEventHandler(OnMouseWheel);
      }

      /// <summary>
      /// Resets any drag or drift, then places the flag at the paper corner so the scroll range
      /// matches the new size.
      /// </summary>
      public void SetPaper(int width, int height) {
         timer.Stop();
         grab = null;
         paperWidth = width;
         paperHeight = height;
         // One slot per 10 pixels of paper height, e.g. a height of 995 gives 100 slots; the array
         // is handed to Drift.Tick.
         weight = new float[height/10+1];
         flag.Width = flag.Height = 6;
         flag.Visible = true;
         // flag.Left is in display coordinates, so it is shifted by the current scroll; if the
         // control readjusts the scroll position, the corner lands wrong and the loop rescrolls
         // and retries until flag.Left minus the scroll offset equals leftMargin+paperWidth.
         for (;;) {
            flag.Left = leftMargin+paperWidth+AutoScrollPosition.X;
            if (flag.Left-AutoScrollPosition.X == leftMargin+paperWidth) { break; }
            AutoScrollPosition = new Point(flag.Left-AutoScrollPosition.X, -AutoScrollPosition.Y);
         }
         for (;;) {
            flag.Top = margin+paperHeight+AutoScrollPosition.Y;
            if (flag.Top-AutoScrollPosition.Y == margin+paperHeight) { break; }
            AutoScrollPosition = new Point(-AutoScrollPosition.X, flag.Top-AutoScrollPosition.Y);
         }
         Invalidate();
      }

      // 	ロード時およびフォントの変更時に各種の測定を行う
      private void OnFontChange(Object sender, EventArgs arg) {
         // Runs on Load and on every FontChanged, so the gutter, flag and pitches always follow
         // the current font.
         Graphics g = CreateGraphics();
         if (SmallFont != null) { SmallFont.Dispose(); }
         SmallFont = new Font(Font.FontFamily, Font.Size*0.8f, Font.Unit);
         // 	行番号の表示に使われるフォント
         leftMargin = (int)Math.Ceiling(g.MeasureString("00000", SmallFont).Width);
         // 	左余白の大きさ
         flag.Left = leftMargin+paperWidth+AutoScrollPosition.X;
         flag.Top = margin+paperHeight+AutoScrollPosition.Y;
         flag.Width = flag.Height = 6;
         Invalidate();
         // 	再描画

         g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
         linePitch = Font.GetHeight(g)+2;
         // 	linePitch は文字高＋2ピクセル
         charPitch = g.MeasureString("##", Font).Width-g.MeasureString("#", Font).Width;
         // 	charPitch は半角文字の幅
         g.Dispose();
      }

      // 	仮想キーイベントへの対応
      private void OnKeyPreview(Object sender, PreviewKeyDownEventArgs arg) {
         // Arrows move one line or character, Ctrl+Left/Right four characters, Page Up/Down two
         // thirds of the height, Home/End jump to an edge; Ctrl+Up/Down start a drift instead of a
         // direct move.
         timer.Stop();
         grab = null;
         switch( arg.KeyData) {
            case Keys.Up:
               ChangeVScroll(-AutoScrollPosition.Y, -(int)linePitch);
               break;
            case Keys.Down:
               ChangeVScroll(-AutoScrollPosition.Y, (int)linePitch);
               break;
            case Keys.Up|Keys.Control:
               drift = new Drift(new Point(1000, ClientSize.Height*2), 'U');
               timer.Start();
               break;
            case Keys.Down|Keys.Control:
               drift = new Drift(new Point(1000, -ClientSize.Height*2), 'U');
               timer.Start();
               break;
            case Keys.Left:
            case Keys.Back:
               ChangeHScroll(-AutoScrollPosition.X, -(int)charPitch);
               break;
            case Keys.Right:
               ChangeHScroll(-AutoScrollPosition.X, (int)charPitch);
               break;
            case Keys.Left|Keys.Control:
               ChangeHScroll(-AutoScrollPosition.X, -(int)(charPitch*4));
               break;
            case Keys.Right|Keys.Control:
               ChangeHScroll(-AutoScrollPosition.X, (int)(charPitch*4));
               break;
            case Keys.Prior:
               ChangeVScroll(-AutoScrollPosition.Y, -Height*2/3);
               break;
            case Keys.Next:
               ChangeVScroll(-AutoScrollPosition.Y, Height*2/3);
               break;
            case Keys.Home:
               SetHScroll(0);
               break;
            case Keys.End:
               // Maximum minus LargeChange is the farthest value the scroll position can actually
               // take.
               SetHScroll(HorizontalScroll.Maximum-HorizontalScroll.LargeChange);
               break;
            case Keys.Home|Keys.Control:
               SetVScroll(0);
               break;
            case Keys.End|Keys.Control:
               SetVScroll(VerticalScroll.Maximum-VerticalScroll.LargeChange);
               break;
         }
      }

      // 	スクロールが終った時、フォーカスを発行する
      private void OnScroll(Object sender, ScrollEventArgs arg) {
         timer.Stop();
         grab = null;
         Focus();
      }

      // 	ホイール回転の時、drift を停止させる
      private void OnMouseWheel(Object sender, MouseEventArgs arg) {
         timer.Stop();
         grab = null;
      }

      // 	捕捉モードに入り、drift を停止させる
      private void OnMouseDown(Object sender, MouseEventArgs arg) {
         timer.Stop();
         grab = null;
         // The Hand cursor is set by OnMouseMove only while the pointer is over the paper, so only
         // a left press on the paper starts a drag.
         if (Cursor == Cursors.Hand && arg.Button == MouseButtons.Left) {
            // Screen coordinates stay fixed while the content scrolls under the pointer, which
            // client coordinates would not.
            Point point = PointToScreen(arg.Location);
            grab = new Grab();
            grab.Point = point;
            grab.VScroll = -AutoScrollPosition.Y;
            grab.HScroll = -AutoScrollPosition.X;
            mouseMotion = new Motion();
            mouseMotion.Put(point);
         }
      }

      // 	捕捉モードでは、AutoScrollPositionを対応して変位させる
      private void OnMouseMove(Object sender, MouseEventArgs arg) {
         int px, py;

         if (grab == null) {
            // 通常状態のマウスカーソル
            // 原点からのスキャン座標の計算
            px = arg.Location.X-AutoScrollPosition.X-leftMargin;
            py = arg.Location.Y-AutoScrollPosition.Y-margin;
            if (0 < px && px < paperWidth && 0 < py && py < paperHeight) {
               Cursor = Cursors.Hand;
            }
            else {
               Cursor = Cursors.Default;
            }
            return;
         }

         Point point = PointToScreen(arg.Location);
         mouseMotion.Put(point);
         // 	運動記録

         ChangeVScroll(grab.VScroll, grab.Point.Y-point.Y);
         ChangeHScroll(grab.HScroll, grab.Point.X-point.X);
      }

      // 	捕捉モードの解除とドリフト開始
      private void OnMouseUp(Object sender, MouseEventArgs arg) {
         if (grab == null) { return; }
         Point point = PointToScreen(arg.Location);
         mouseMotion.Put(point);
         // 	運動記録

         ChangeVScroll(grab.VScroll, grab.Point.Y-point.Y);
         ChangeHScroll(grab.HScroll, grab.Point.X-point.X);

         grab = null;
         // 	ドリフト開始
         drift = new Drift(mouseMotion.GetSpeed(), ' ');
         timer.Start();
         mouseMotion = null;
      }

      private void OnMouseLeave(Object sender, EventArgs arg) {
         Cursor = Cursors.Default;
      }

      // 	タイマによるドリフト処理
      private void OnTick(Object sender, EventArgs arg) {
         // The timer is stopped while the step runs and restarted at the end, so a slow step
         // cannot overlap the next tick.
         timer.Stop();
         // Content y of the middle of the visible area, measured from the paper top.
         int vfloor = ClientSize.Height/2 - AutoScrollPosition.Y - margin;
         int dx, dy;
         drift.Tick(out dx, out dy, vfloor, weight);
         if (dx != 0) {
            // Drift values are negated, so a positive dy scrolls toward the top, matching
            // Ctrl+Up's positive speed; a false return means the edge was reached or nothing
            // moved, which halts that axis.
            if (!ChangeHScroll(-AutoScrollPosition.X, -dx)) {
               drift.StopX();
            }
         }
         if (dy != 0) {
            if (!ChangeVScroll(-AutoScrollPosition.Y, -dy)) {
               drift.StopY();
            }
         }
         timer.Start();
      }

      // 紙と余白を描画する下準備
      protected override void OnPaintBackground(PaintEventArgs arg) {
         Graphics g = arg.Graphics;
         // Drawing in content coordinates lets the paper rectangle be filled at fixed positions
         // whatever the scroll.
         g.TranslateTransform(AutoScrollPosition.X, AutoScrollPosition.Y);
         // 	原点移動

         g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighSpeed;
         // 	非AntiAlias で塗ること

         Brush brush = new SolidBrush(this.BackColor);
         // Before SetPaper gives a size the whole area is filled; otherwise the four strips around
         // the paper get BackColor and the paper itself white, with the large fixed extents
         // covering any scroll range.
         if (paperWidth <= 0 || paperHeight <= 0) {
            // 	本体ソースがロードされていなければ
            g.FillRectangle(brush, 0, 0, 10000, 1000000);
         }
         else {
            g.FillRectangle(brush, 0, 0, 10000, margin);
            g.FillRectangle(brush, 0, margin+paperHeight, 10000, 1000000);
            g.FillRectangle(brush, 0, margin, leftMargin, paperHeight);
            g.FillRectangle(brush, leftMargin+paperWidth, margin, 10000, paperHeight);
            g.FillRectangle(Brushes.White, leftMargin, margin, paperWidth, paperHeight);
         }
         brush.Dispose();
      }

      // AutoScrollPosition への波状的な変化
      protected bool ChangeVScroll(int origin, int delta) {
         int max = VerticalScroll.Maximum-VerticalScroll.LargeChange;
         // 	実際の Maximum

         if (max < origin) {
            max = origin;
            // 	原点が実際の Maximum以上の時に原点を優先
         }

         int v = origin+delta;
         // 	目的の値

         if (v > max) {
            v = max;
            // 	Maximum-LargeChange を限度とする
         }
         if (v < 0) {
            v = 0;
            // 	Minimum (0) を下限とする
         }
         if (-AutoScrollPosition.Y == v) { return false; }
         AutoScrollPosition = new Point(-AutoScrollPosition.X, v);
         return true;
      }

      /// <summary>
      /// Same as ChangeVScroll for the horizontal axis and the X scroll position.
      /// </summary>
      protected bool ChangeHScroll(int origin, int delta) {
         int max = HorizontalScroll.Maximum-HorizontalScroll.LargeChange;
         // 	実際の Maximum

         if (max < origin) {
            max = origin;
            // 	原点が実際の Maximum以上の時に原点を優先
         }

         int h = origin+delta;
         // 	目的の値

         if (h > max) {
            h = max;
            // 	Maximum-LargeChange を限度とする
         }
         if (h < 0) {
            h = 0;
            // 	Minimum (0) を下限とする
         }
         if (-AutoScrollPosition.X == h) { return false; }
         AutoScrollPosition = new Point(h, -AutoScrollPosition.Y);
         return true;
      }

      /// <summary>
      /// Absolute form of ChangeVScroll: the value is clamped to 0 and Maximum-LargeChange with no
      /// origin exception.
      /// </summary>
      protected bool SetVScroll(int v) {
         int max = VerticalScroll.Maximum-VerticalScroll.LargeChange;
         // 	実際の Maximum

         if (v > max) {
            v = max;
            // 	Maximum-LargeChange を限度とする
         }
         if (v < 0) {
            v = 0;
            // 	Minimum (0) を下限とする
         }
         if (-AutoScrollPosition.Y == v) { return false; }
         AutoScrollPosition = new Point(-AutoScrollPosition.X, v);
         return true;
      }

      /// <summary>
      /// Absolute horizontal counterpart of SetVScroll, with the same clamping and the same false
      /// return when nothing moves.
      /// </summary>
      protected bool SetHScroll(int h) {
         int max = HorizontalScroll.Maximum-HorizontalScroll.LargeChange;
         // 	実際の Maximum

         if (h > max) {
            h = max;
            // 	Maximum-LargeChange を限度とする
         }
         if (h < 0) {
            h = 0;
            // 	Minimum (0) を下限とする
         }
         if (-AutoScrollPosition.X == h) { return false; }
         AutoScrollPosition = new Point(h, -AutoScrollPosition.Y);
         return true;
      }

      protected override void Dispose(bool disposing) {
         if (disposing && components != null) {
            components.Dispose();
         }
         base.Dispose(disposing);
      }

      #region コード エディタで生成されたコード 

      /// <summary> 
      /// デザイナ サポートに必要なメソッドです。
      /// このメソッドの内容をコード エディタで変更しないでください。
      /// </summary>
      private void InitializeComponent() {
         this.components = new System.ComponentModel.Container();
         this.flag = new System.Windows.Forms.Label();
         this.timer = new System.Windows.Forms.Timer(this.components);
         this.SuspendLayout();
         // 
         // flag
         // 
         this.flag.Location = new System.Drawing.Point(0, 0);
         this.flag.Name = "flag";
         this.flag.Size = new System.Drawing.Size(1, 1);
         this.flag.TabIndex = 0;
         this.flag.Visible = false;
         // 
         // timer
         // 
         this.timer.Interval = 50;
         this.timer.Tick += new System.EventHandler(this.OnTick);
         // 
         // ScrollPanel
         // 
         this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
         this.AutoScroll = true;
         this.Controls.Add(this.flag);
         this.Font = new System.Drawing.Font("ＭＳ ゴシック", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
         this.Name = "ScrollPanel";
         this.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.OnKeyPreview);
         this.Load += new System.EventHandler(this.OnFontChange);
         this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnMouseDown);
         this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.OnMouseMove);
         this.FontChanged += new System.EventHandler(this.OnFontChange);
         this.Scroll += new System.Windows.Forms.ScrollEventHandler(this.OnScroll);
         this.MouseLeave += new System.EventHandler(this.OnMouseLeave);
         this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.OnMouseUp);
         this.ResumeLayout(false);
      }
      #endregion

      /// <summary>
      /// Snapshot taken at mouse-down: the screen point and both scroll offsets that each later
      /// move is measured against.
      /// </summary>
      private class Grab {
         public Point Point;
         public int VScroll;
         public int HScroll;
      }
   }
}
