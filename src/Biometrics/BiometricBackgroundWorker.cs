using System;
using System.Drawing;
using System.Threading;
using Acolhe_bioregistration.Biometrics.Hardware;
using log4net;

namespace Acolhe_bioregistration.Biometrics {
/// <summary>
/// Reads the fingerprint reader every interval on a thread of its own and raises OnScanComplete
/// there: with the image of each finger put on it, with a message when a reading failed, and
/// with Strings.ReaderNotConnected every few seconds while no reader is found.
/// </summary>
public class BiometricBackgroundWorker : IDisposable {
	private static readonly ILog Logger = LogManager.GetLogger(typeof(BiometricBackgroundWorker));
	private readonly int _intervalMs;
	private volatile bool _disposed;

	public event EventHandler OnScanComplete;

	public BiometricBackgroundWorker(int intervalMs) {
		_intervalMs = intervalMs;
		new Thread(Run) {IsBackground = true, Name = "Leitor"}.Start();
	}

	public void Dispose() {
		_disposed = true;
	}

	private void Run() {
		while(!_disposed) {
			using(IBiometricDeviceService device = new BiometricDeviceServiceImpl()) {
				if(!device.IsEnabled()) {
					Raise(new ImageScanEvent(null, Strings.ReaderNotConnected));
					Thread.Sleep(10 * _intervalMs);
					continue;
				}
				Logger.Info("Leitor biometrico conectado");
				while(!_disposed) {
					// Null while no finger is on the reader; a failed reading comes with its message.
					Bitmap image = device.ExportBitMap(out string error);
					if(image != null)
						Raise(new ImageScanEvent(image, error));
					Thread.Sleep(_intervalMs);
				}
			}
		}
	}

	private void Raise(ImageScanEvent scan) {
		if(!_disposed)
			OnScanComplete?.Invoke(this, scan);
	}
}
}
