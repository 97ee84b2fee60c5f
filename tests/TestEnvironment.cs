using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Acolhe_bioregistration.Biometrics.Hardware;
using Newtonsoft.Json.Linq;
using SourceAFIS.Simple;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Acolhe_bioregistration.Tests {
/// <summary>
/// Runs the program's code as start.sh does, in a folder of its own: settings, records and the
/// database under it, the event log and the reader stand-in there, and the stub server that
/// tests/run.sh started (ACOLHE_SERVER, ACOLHE_SERVER_DATA).
/// </summary>
public abstract class TestEnvironment {
	protected const string Tecnico = "9001";
	protected const string Senha = "senha9001";
	/// <summary>
	/// The técnico's password as the login dialog sends it.
	/// </summary>
	protected static readonly string Hash = (string) typeof(Login).GetMethod("HashPassword", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] {Senha});
	protected static readonly string Folder = Path.Combine(Path.GetTempPath(), "acolhe-tests-" + Guid.NewGuid().ToString("N"));
	protected static readonly string Reader = Path.Combine(Folder, "finger.pgm");
	private static int _nextId = 1000;
	private static readonly BlockingCollection<Action> UiWork = new BlockingCollection<Action>();

	static TestEnvironment() {
		Directory.CreateDirectory(Folder);
		new Thread(() => {
			foreach(Action work in UiWork.GetConsumingEnumerable())
				work();
		}) {IsBackground = true, Name = "UI"}.Start();
		Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Folder, "config"));
		Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(Folder, "data"));
		Environment.SetEnvironmentVariable("MONO_EVENTLOG_TYPE", "local:" + Path.Combine(Folder, "eventlog"));
		Environment.SetEnvironmentVariable("FTRSCAN_IMAGE", Reader);
		Directory.SetCurrentDirectory(Folder);
		Server("tecnico", Tecnico, Senha);
	}

	protected TestEnvironment() {
		Properties.Settings.Default["hostname"] = Environment.GetEnvironmentVariable("ACOLHE_SERVER");
		SettingsReader.InitializeDefaults();
	}

	/// <summary>
	/// Runs a test's body on the one thread that holds every window, as the program's UI thread
	/// does (Mono's WindowsFormsSynchronizationContext posts to the first such thread).
	/// </summary>
	protected static void OnUiThread(Action body) {
		Exception error = null;
		using(var done = new ManualResetEventSlim()) {
			UiWork.Add(() => {
				try {
					body();
				} catch(Exception e) {
					error = e;
				} finally {
					done.Set();
				}
			});
			done.Wait();
		}
		if(error != null)
			ExceptionDispatchInfo.Capture(error).Throw();
	}

	protected static int NewId() {
		return Interlocked.Increment(ref _nextId);
	}

	protected static readonly string Stubs = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../stubs");

	protected static void Server(params object[] args) {
		Run("python3", new object[] {Path.Combine(Stubs, "server/server.py"), "--data", Environment.GetEnvironmentVariable("ACOLHE_SERVER_DATA")}.Concat(args).ToArray());
	}

	protected static void Run(string program, params object[] args) {
		var info = new ProcessStartInfo(program, string.Join(" ", args.Select(a => $"\"{a}\""))) {UseShellExecute = false};
		using(Process process = Process.Start(info)) {
			process.WaitForExit();
			Assert.Equal(0, process.ExitCode);
		}
	}

	protected static JToken Received(string kind) {
		return JObject.Parse(File.ReadAllText(Environment.GetEnvironmentVariable("ACOLHE_SERVER_DATA")))["recebidos"][kind];
	}

	/// <summary>
	/// Enrols a resident on the server with one synthetic finger image a seed, fingers 1, 2, ...
	/// </summary>
	protected static void Enrol(int id, string name, int threshold, params int[] seeds) {
		for(var i = 0; i < seeds.Length; i++)
			Server("enrol", id, name, i + 1, Finger(seeds[i]), "--threshold", threshold);
	}

	/// <summary>
	/// A grey PGM finger image: smooth noise a seed, blended with the image of other when
	/// alpha is below 1 (a finger read badly).
	/// </summary>
	protected static string Finger(int seed, int other = 0, double alpha = 1) {
		string path = Path.Combine(Folder, $"f{seed}_{other}_{alpha:F3}.pgm");
		double[] a = Pattern(seed), b = Pattern(other);
		var pgm = new MemoryStream();
		byte[] header = Encoding.ASCII.GetBytes("P5 128 160 255\n");
		pgm.Write(header, 0, header.Length);
		for(var i = 0; i < a.Length; i++)
			pgm.WriteByte((byte) (255 * (alpha * a[i] + (1 - alpha) * b[i])));
		File.WriteAllBytes(path, pgm.ToArray());
		return path;
	}

	private static double[] Pattern(int seed) {
		var random = new System.Random(seed);
		double[,] lattice = new double[17, 17];
		for(var y = 0; y < 17; y++)
			for(var x = 0; x < 17; x++)
				lattice[y, x] = random.NextDouble();
		var pixels = new double[128 * 160];
		for(var y = 0; y < 160; y++)
			for(var x = 0; x < 128; x++) {
				double fy = y / 10.0, fx = x / 8.0, ty = fy - (int) fy, tx = fx - (int) fx;
				int iy = (int) fy, ix = (int) fx;
				double v = lattice[iy, ix] * (1 - tx) * (1 - ty) + lattice[iy, ix + 1] * tx * (1 - ty) + lattice[iy + 1, ix] * (1 - tx) * ty + lattice[iy + 1, ix + 1] * tx * ty;
				pixels[y * 128 + x] = 0.15 + 0.7 * v + 0.1 * Math.Sin(0.7 * (x + 0.5 * y));
			}
		return pixels;
	}

	/// <summary>
	/// Puts the finger of a PGM file on the reader stand-in (written aside, then moved in place).
	/// </summary>
	protected static void Put(string pgm) {
		File.Copy(pgm, Reader + ".tmp", true);
		File.Delete(Reader);
		File.Move(Reader + ".tmp", Reader);
	}

	/// <summary>
	/// The image of a PGM file as the program reads it from the reader.
	/// </summary>
	protected static Bitmap Scan(string pgm) {
		Put(pgm);
		using(var device = new BiometricDeviceServiceImpl())
			return device.ExportBitMap(out _);
	}

	/// <summary>
	/// A badly read image of the finger of seed, whose score against it is about target.
	/// </summary>
	protected static string Partial(int seed, float target) {
		var afis = new AfisEngine();
		var enrolled = new Person();
		enrolled.Fingerprints.Add(new Fingerprint {AsBitmap = Scan(Finger(seed))});
		afis.Extract(enrolled);
		double low = 0, high = 1;
		for(var i = 0; i < 12; i++) {
			var scan = new Person();
			scan.Fingerprints.Add(new Fingerprint {AsBitmap = Scan(Finger(seed, 999, (low + high) / 2))});
			afis.Extract(scan);
			if(afis.Verify(scan, enrolled) < target)
				low = (low + high) / 2;
			else
				high = (low + high) / 2;
		}
		return Finger(seed, 999, high);
	}

	/// <summary>
	/// While the returned timer runs, each window that opens is given to the first handler that
	/// takes it (returns true). It ticks in the calling thread's message loop, modal ones included.
	/// </summary>
	protected static IDisposable Answer(params Func<Form, bool>[] handlers) {
		var handled = new HashSet<Form>();
		var timer = new System.Windows.Forms.Timer {Interval = 100};
		timer.Tick += (sender, e) => {
			foreach(Form form in Application.OpenForms.Cast<Form>().Where(f => f.Visible && !handled.Contains(f)).ToList())
				if(handlers.Any(handler => handler(form)))
					handled.Add(form);
		};
		timer.Start();
		return timer;
	}

	/// <summary>
	/// Answers a message box with result, keeping its text.
	/// </summary>
	protected static Func<Form, bool> MessageBoxAnswer(DialogResult result, List<string> texts = null) {
		return form => {
			if(form.GetType().Name != "MessageBoxForm")
				return false;
			texts?.Add(Field<string>(form, "msgbox_text"));
			form.DialogResult = result;
			return true;
		};
	}

	protected static void PumpUntil(Func<bool> condition, int seconds = 30) {
		DateTime end = DateTime.Now.AddSeconds(seconds);
		while(!condition()) {
			Assert.True(DateTime.Now < end, "Timed out; open: " + string.Join(", ", Application.OpenForms.Cast<Form>().Select(f => f.Text)));
			Application.DoEvents();
			Thread.Sleep(20);
		}
	}

	protected static T Field<T>(object target, string name) {
		return (T) target.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(target);
	}

	protected static void SetField(object target, string name, object value) {
		target.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(target, value);
	}

	protected static void Call(object target, string name, params object[] args) {
		target.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public).Invoke(target, args);
	}
}
}
