using System;
using System.Drawing;
using SourceAFIS.Simple;

namespace Acolhe_bioregistration.Biometrics {
/// <summary>
/// The outcome of matching one scanned finger: the resident (Person) when IsMatch.
/// </summary>
public class AfisScanEvent : EventArgs {
	public Bitmap Image { get; }
	public bool IsMatch { get; }
	public Person Person { get; }
	public float Fitness { get; }

	public AfisScanEvent(Bitmap image, bool isMatch, Person person, float fitness) {
		Image = image;
		IsMatch = isMatch;
		Person = person;
		Fitness = fitness;
	}
}
}
