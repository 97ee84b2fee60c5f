using System;
using System.Drawing;

namespace Acolhe_bioregistration.Biometrics {
/// <summary>
/// A finger read by the reader (Image, no Label), or a message to show (Label).
/// </summary>
public class ImageScanEvent : EventArgs {
	public Bitmap Image { get; }
	public string Label { get; }

	public ImageScanEvent(Bitmap image, string label) {
		Image = image;
		Label = label;
	}
}
}
