/*
 * Estimates pointer speed from recent positions. Put stamps each point with the tick count and
 * adds it. Put and GetSpeed both trim old samples first, so only points younger than 300 ms count,
 * and at most six are kept.
 */
using System;
using System.Drawing;
using System.Collections.Generic;

namespace Melnovan.CBrush {
	internal class Motion {
		private class Sample {
			public int Time;
			public Point Point;
			public Sample(Point point) {
				Time = System.Environment.TickCount;
				Point = point;
			}
		}
		private readonly List<Sample> samples = new List<Sample>();

		public void Put(Point point) {
			Sample sample = new Sample(point);
			Cut(sample.Time);
			samples.Add(sample);
		}
		public Point GetSpeed() {
			int time = System.Environment.TickCount;
			Cut(time);
			if(samples.Count < 2) return new Point();
			Sample firstSample = samples[0];
			Sample lastSample = samples[samples.Count - 1];
			// Time runs from the oldest kept sample to now; for example X moving from 0 to 30 with
			// 200 ms elapsed gives 30 / 0.2 = 150 pixels per second.
			float t = (time - firstSample.Time) / 1000f;
			if(t < 0.001) return new Point();
			return new Point((int)((lastSample.Point.X - firstSample.Point.X) / t),
				(int)((lastSample.Point.Y - firstSample.Point.Y) / t));
		}
		private void Cut(int time) {
			while(samples.Count > 5) samples.RemoveAt(0);
			while(samples.Count > 0) {
				if(time - samples[0].Time < 300) break;
				samples.RemoveAt(0);
			}
		}
	}
}
