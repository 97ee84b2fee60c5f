/*
 * Tests the reader worker and the matching rules of AfisScanner and MultiFingerRecognition against
 * residents enrolled on the server. Each test runs its body on the shared UI thread through
 * OnUiThread. Each test first enrols residents, then calls SyncDown before building a recogniser,
 * because the recognisers are built from Synchronizer.MinuteaData.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Acolhe_bioregistration.Biometrics;
using Acolhe_bioregistration.Sync;
using SourceAFIS.Simple;
using Xunit;

namespace Acolhe_bioregistration.Tests {
/// <summary>
/// The reader worker over the reader stand-in, and the rules of recognition by one finger and by
/// several fingers.
/// </summary>
public class RecognitionTests : TestEnvironment {
	/// <summary>
	/// Deleting the database file before Initialize gives every test an empty database, and the
	/// login must succeed before any sync call.
	/// </summary>
	public RecognitionTests() {
		File.Delete("acolhe10.sdf");
		Database.Initialize();
		Assert.True(Login.VerifyLogin(Tecnico, Hash));
	}

	/// <summary>
	/// Points FTRSCAN_IMAGE at the given path, starts a worker and waits up to ten seconds for its
	/// first scan event. The BlockingCollection hands the event from whatever thread raises it to
	/// this waiting call. The finally block restores the default reader path even when the assert
	/// fails, so later Scan and Put calls still use Reader.
	/// </summary>
	private static ImageScanEvent NextScan(string reader) {
		var scans = new BlockingCollection<ImageScanEvent>();
		Environment.SetEnvironmentVariable("FTRSCAN_IMAGE", reader);
		try {
			using(var worker = new BiometricBackgroundWorker(50)) {
				worker.OnScanComplete += (sender, e) => scans.Add((ImageScanEvent) e);
				Assert.True(scans.TryTake(out ImageScanEvent scan, 10000));
				return scan;
			}
		} finally {
			Environment.SetEnvironmentVariable("FTRSCAN_IMAGE", Reader);
		}
	}

	[Fact]
	public void ReaderWorkerSendsEachFinger_OrSaysThatNoReaderIsConnected() {
		OnUiThread(() => {
			// An empty reader path must give an event whose Label reports that no reader is
			// connected, instead of an image.
			Assert.Equal(Strings.ReaderNotConnected, NextScan("").Label);

			Put(Finger(81));
			// A finger read from Reader has no label and keeps the 128-pixel width of the
			// generated PGM, and the file is expected to be gone once read.
			ImageScanEvent scan = NextScan(Reader);
			Assert.Null(scan.Label);
			Assert.Equal(128, scan.Image.Width);
			Assert.False(File.Exists(Reader));
		});
	}

	[Fact]
	public void OneFingerCountsOnceAtTheResidentsOwnThreshold() {
		OnUiThread(() => {
			// Caio's own threshold is 40 and Davi's is 70, so the same score can match one
			// resident and not the other.
			int caio = NewId(), davi = NewId();
			Enrol(caio, "Caio", 40, 82);
			Enrol(davi, "Davi", 70, 83);
				Assert.True(Synchronizer.SyncDown(out _));
			var scanner = new AfisScanner(Synchronizer.MinuteaData);
			var results = new List<AfisScanEvent>();
			scanner.OnProcessComplete += (sender, e) => results.Add((AfisScanEvent) e);

			scanner.HandleInput(Scan(Finger(82)), null);
			Assert.True(results.Single().IsMatch);
			Assert.Equal(caio, results.Single().Person.Id);
			// Once registered, the same finger is still recognised, as already recognised.
			scanner.HandleInput(Scan(Finger(82)), null);
			// The first match is not recent, and the repeat of the same finger is.
			Assert.False(results[0].IsRecent);
			Assert.True(results[1].IsMatch && results[1].IsRecent);

			// Davi's 55 is below his own threshold of 70.
			scanner.HandleInput(Scan(Partial(83, 55)), null);
			// The partial scan of Davi's finger scores between 55 and 70, under his 70, so it is
			// no match.
			Assert.False(results.Last().IsMatch);
			Assert.InRange(results.Last().Fitness, 55, 70);
			// Seed 84 was never enrolled, so nothing may match it.
			scanner.HandleInput(Scan(Finger(84)), null);
			Assert.False(results.Last().IsMatch);
		});
	}

	[Fact]
	public void SeveralFingers_OneAtTheRegularThresholdOrFiveWeakOnes() {
		OnUiThread(() => {
			int gil = NewId();
			// Seeds 91 to 100 enrol ten fingers for Gil.
			int[] seeds = Enumerable.Range(91, 10).ToArray();
			Enrol(gil, "Gil", 40, seeds);
				Assert.True(Synchronizer.SyncDown(out _));
			Person probe = Synchronizer.MinuteaData.Single(p => p.Id == gil);

			// Clicks OK on any message box that opens while the recognitions run.
			using(Answer(MessageBoxAnswer(DialogResult.OK))) {
				var weak = new MultiFingerRecognition(probe, 60);
				foreach(int seed in seeds.Take(4))
					weak.handleInput(Scan(Partial(seed, 32)));
				// Four weak fingers at about 32 must not close the recognition, and the fifth one
				// does.
				Assert.False(weak.closed);
				weak.handleInput(Scan(Partial(seeds[4], 32)));
				Assert.True(weak.closed);
				weak.getBestMatch(out int fitness, out byte[] template);
				// The best match keeps the weak score of about 32, with its template.
				Assert.InRange(fitness, 30, 35);
				Assert.NotNull(template);

				// The regular threshold is capped at 44: one finger at 50 is enough.
				var strong = new MultiFingerRecognition(probe, 60);
				// Only the tenth finger is scanned, and its score of 50 alone closes the
				// recognition and passes the score check.
				strong.handleInput(Scan(Partial(seeds[9], 50)));
				Assert.True(strong.closed && strong.checkScoreConditions());
				Assert.Equal(gil, strong.getId());
			}
		});
	}
}
}
