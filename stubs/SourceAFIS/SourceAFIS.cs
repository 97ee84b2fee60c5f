// Stand-in for the SourceAFIS fingerprint library, which NuGet does not serve here. Only the
// members the program calls. No minutiae: a template is the image reduced to a 16x16 grid of
// grey cells, and a score is 100 times the correlation of two grids (the same image gives 100,
// unrelated images about 0). stubs/server/server.py enrols fingers by the same rule.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace SourceAFIS.Simple {
	public enum Finger {
		Any = 0,
		RightThumb = 1,
		RightIndex = 2,
		RightMiddle = 3,
		RightRing = 4,
		RightLittle = 5,
		LeftThumb = 6,
		LeftIndex = 7,
		LeftMiddle = 8,
		LeftRing = 9,
		LeftLittle = 10
	}

	public class Fingerprint {
		public Bitmap AsBitmap { get; set; }
		public byte[] Template { get; set; }
		public Finger Finger { get; set; }

		public Fingerprint Clone() {
			return new Fingerprint {AsBitmap = AsBitmap, Template = (byte[]) Template?.Clone(), Finger = Finger};
		}
	}

	public class Person {
		public int Id { get; set; }
		public List<Fingerprint> Fingerprints { get; } = new List<Fingerprint>();
	}

	public class AfisEngine {
		public const int Grid = 16;

		public float Threshold { get; set; } = 40;

		public void Extract(Person person) {
			foreach(Fingerprint fp in person.Fingerprints.Where(f => f.AsBitmap != null))
				fp.Template = MakeTemplate(fp.AsBitmap);
		}

		/// <summary>The best score between any fingerprint of one person and any of the other.</summary>
		public float Verify(Person probe, Person candidate) {
			float best = 0;
			foreach(Fingerprint a in probe.Fingerprints.Where(f => f?.Template != null))
				foreach(Fingerprint b in candidate.Fingerprints.Where(f => f?.Template != null))
					best = Math.Max(best, Score(a.Template, b.Template));
			return best;
		}

		/// <summary>The candidates that reach Threshold, best first; null candidates are skipped.</summary>
		public IEnumerable<Person> Identify(Person probe, IEnumerable<Person> candidates) {
			return candidates.Where(c => c != null)
				.Select(c => new {Person = c, Score = Verify(probe, c)})
				.Where(m => m.Score >= Threshold)
				.OrderByDescending(m => m.Score)
				.Select(m => m.Person)
				.ToList();
		}

		private static byte[] MakeTemplate(Bitmap image) {
			using(var rgb = new Bitmap(image)) {
				var template = new byte[Grid * Grid];
				for(var cy = 0; cy < Grid; cy++)
					for(var cx = 0; cx < Grid; cx++) {
						long sum = 0, count = 0;
						for(int y = cy * rgb.Height / Grid; y < (cy + 1) * rgb.Height / Grid; y++)
							for(int x = cx * rgb.Width / Grid; x < (cx + 1) * rgb.Width / Grid; x++) {
								Color c = rgb.GetPixel(x, y);
								sum += (c.R + c.G + c.B) / 3;
								count++;
							}
						template[cy * Grid + cx] = (byte) (count == 0 ? 0 : sum / count);
					}
				return template;
			}
		}

		private static float Score(byte[] a, byte[] b) {
			int n = Math.Min(a.Length, b.Length);
			if(n == 0)
				return 0;
			double ma = a.Take(n).Average(v => (double) v), mb = b.Take(n).Average(v => (double) v);
			double sab = 0, saa = 0, sbb = 0;
			for(var i = 0; i < n; i++) {
				sab += (a[i] - ma) * (b[i] - mb);
				saa += (a[i] - ma) * (a[i] - ma);
				sbb += (b[i] - mb) * (b[i] - mb);
			}
			if(saa == 0 || sbb == 0)
				return 0;
			return (float) Math.Max(0, 100 * sab / Math.Sqrt(saa * sbb));
		}
	}
}
