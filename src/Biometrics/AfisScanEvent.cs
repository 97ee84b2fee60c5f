using System;
using System.Drawing;
using SourceAFIS.Simple;

namespace Acolhe_bioregistration.Biometrics {
/// <summary>
/// The outcome of matching one scanned finger: the resident (Person) when IsMatch; IsRecent when
/// that resident was already recognised in this run.
/// </summary>
public class AfisScanEvent : EventArgs {
	public Bitmap Image { get; }
	public bool IsMatch { get; }
	public Person Person { get; }
	public float Fitness { get; }
	public bool IsRecent { get; }

	public AfisScanEvent(Bitmap image, bool isMatch, Person person, float fitness, bool isRecent) {
		Image = image;
		IsMatch = isMatch;
		Person = person;
		Fitness = fitness;
		IsRecent = isRecent;
	}
}
}
