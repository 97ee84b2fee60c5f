using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using log4net;
using SourceAFIS.Simple;

namespace Acolhe_bioregistration.Biometrics {
/// <summary>
/// Recognises residents by one finger: the best match among the residents' templates counts
/// when its score reaches that resident's threshold. The outcome comes through
/// OnProcessComplete for every scan; a resident already recognised since the start comes with
/// IsRecent, so a finger held on the reader is shown each time and registered once.
/// </summary>
public class AfisScanner {
	private static readonly ILog Logger = LogManager.GetLogger(typeof(AfisScanner));
	private readonly AfisEngine _afis = new AfisEngine {Threshold = 35};
	private readonly List<Person> _people;
	private readonly HashSet<int> _recent = new HashSet<int>();

	public event EventHandler OnProcessComplete;

	/// <param name="people">Synchronizer.MinuteaData, which each sync down refills.</param>
	public AfisScanner(List<Person> people) {
		_people = people;
	}

	public void HandleInput(Bitmap image, string label) {
		var person = new Person();
		person.Fingerprints.Add(new Fingerprint {AsBitmap = image});
		_afis.Extract(person);

		List<Person> matches;
		lock(_people)
			matches = _afis.Identify(person, _people).ToList();
		Person match = FindBestPersonMatch(matches, person, out float fitness);

		bool isMatch = match != null && fitness >= Database.GetThreshold(match.Id);
		bool isRecent = isMatch && !_recent.Add(match.Id);
		if(isRecent)
			Logger.Debug($"Acolhido {match.Id} ja reconhecido");
		OnProcessComplete?.Invoke(this, new AfisScanEvent(image, isMatch, match, fitness, isRecent));
	}

	private Person FindBestPersonMatch(List<Person> people, Person person, out float fitness) {
		fitness = 0;
		if(people.Count == 0)
			return null;
		// One candidate, or several records of the same resident: the first one is the match.
		if(people.All(p => p.Id == people[0].Id)) {
			fitness = _afis.Verify(person, people[0]);
			return people[0];
		}
		Person best = null;
		foreach(Person candidate in people) {
			float score = _afis.Verify(person, candidate);
			if(score > fitness) {
				fitness = score;
				best = candidate;
			}
		}
		return best;
	}
}
}
