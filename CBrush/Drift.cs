/*
 * Advances a position by speeds given in units per second, measuring the time between Tick calls
 * with Environment.TickCount and returning whole-unit steps while carrying the fractions over. The
 * vertical speed can also be reshaped by a caller-supplied potential array sampled every 10 units
 * of y. A friction rate keeps that speed from growing past its starting magnitude.
 */
using System;
using System.Drawing;

namespace Melnovan.CBrush
{
    class Drift
    {
        private int speedX;
        private int speedY;
        private int time;
        private int dx;
        private int dy;
        private int max;
        private int fric;
        private char mode;

        public Drift(Point speed, char mode)
        {
            this.mode = mode;
            speedX = speed.X;
            speedY = speed.Y;
            // max is the starting vertical magnitude; fric, a loss of speed per second, starts at
            // one percent of max and only ever rises.
            max = speedY < 0 ? -speedY : speedY;
            fric = max / 100;
            time = System.Environment.TickCount;
        }

        public void StopX()
        {
            speedX = 0;
        }

        public void StopY()
        {
            speedY = 0;
        }

        public void Tick(out int dx, out int dy, int y, float[] potential)
        {
            dx = dy = 0;
            int newTime = System.Environment.TickCount;
            int gap = newTime - this.time;
            // Gaps under 10 ms leave time unchanged, so they add up until a step is taken; gaps
            // over 200 ms stop both axes.
            if (gap < 10) return;
            if (gap > 200)
            {
                speedX = speedY = 0;
                return;
            }
            this.time = newTime;
            if (speedX != 0)
            {
                // A speed of 150 over 15 ms adds 2250 thousandths, giving a step of 2 and keeping
                // 250 for the next call.
                this.dx += speedX * gap;
                dx = this.dx / 1000;
                this.dx -= dx * 1000;
            }
            if (speedY != 0)
            {
                this.dy += speedY * gap;
                dy = this.dy / 1000;
                this.dy -= dy * 1000;
                int p0 = y / 10;
                int p1 = (y - dy) / 10;
                if (p0 >= potential.Length) p0 = potential.Length - 1;
                if (p0 < 0) p0 = 0;
                if (p1 >= potential.Length) p1 = potential.Length - 1;
                if (p1 < 0) p1 = 0;
                float p = potential[p1] - potential[p0];
                // 'U' lasts until the potential at y - dy stops rising above the current bucket,
                // then 'D' stays.
                if (mode == 'U' && p <= 0)
                {
                    mode = 'D';
                }
                if (mode == 'D')
                {
                    // Speed squared acts as energy less p times a million; when it runs out the
                    // axis stops, otherwise the magnitude is recomputed and the sign kept.
                    p = speedY * speedY - p * 1000000;
                    if (p <= 0)
                    {
                        speedY = 0;
                    }
                    else if (speedY < 0)
                    {
                        speedY = -(int)Math.Sqrt(p);
                        // A rise to -509 with max 500 over 20 ms gives f = 9*1000/20 = 450, so s
                        // is 9 and speedY drops back to -500.
                        int f = (-speedY - max) * 1000 / gap;
                        if (fric < f) fric = f;
                    }
                    else
                    {
                        speedY = (int)Math.Sqrt(p);
                        int f = (speedY - max) * 1000 / gap;
                        if (fric < f) fric = f;
                    }
                    int s = fric * gap / 1000;
                    if (speedY < 0)
                    {
                        speedY += s;
                        if (speedY > 0)
                        {
                            speedY = 0;
                        }
                    }
                    else
                    {
                        speedY -= s;
                        if (speedY < 0)
                        {
                            speedY = 0;
                        }
                    }
                }
            }
        }
    }
}
