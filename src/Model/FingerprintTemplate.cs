namespace Acolhe_bioregistration.Model {
/// <summary>
/// One finger of a resident, with the template that the server sent for it.
/// </summary>
public class FingerprintTemplate {
	public long Id { get; set; }
	public int Finger { get; set; }
	public byte[] Minutea { get; set; }
}
}
