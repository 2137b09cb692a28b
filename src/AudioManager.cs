/*
 * Keeps at most one playing cue per sound name and holds play and stop requests until
 * RequestExecute runs them. Play and Stop act at once on the table of live cues. RequestPlay and
 * RequestStop only record names, so a requested sound starts or stops only when RequestExecute is
 * called.
 */
using System.Collections;
using Microsoft.Xna.Framework.Audio;

namespace SymphonyEngine {
	public class AudioManager {
		private Hashtable audio = new Hashtable();
		private Hashtable requestPlay = new Hashtable();
		private Hashtable requestStop = new Hashtable();

		public AudioManager() {
		}

		public void Initialize() {
			audio.Clear();
			requestPlay.Clear();
			requestStop.Clear();
		}

		/// <summary>
		/// Any cue already stored under this name is stopped and removed first, because
		/// Hashtable.Add throws on a key that is already present.
		/// </summary>
		public void Play(SoundBank soundBank, string name) {
			Cue cue = (Cue)audio[name];
			if (cue != null) {
				cue.Stop(AudioStopOptions.Immediate);
				audio.Remove(name);
			}
			cue = soundBank.GetCue(name);
			cue.Play();
			audio.Add(name, cue);
		}

		public void Stop(SoundBank soundBank, string name) {
			Cue cue = (Cue)audio[name];
			if (cue != null) {
				cue.Stop(AudioStopOptions.Immediate);
				audio.Remove(name);
			}
		}

		public void Stop(SoundBank soundBank) {
			foreach (DictionaryEntry entry in audio) {
				Cue cue = (Cue)entry.Value;
				cue.Stop(AudioStopOptions.Immediate);
			}
			audio.Clear();
		}

		/// <summary>
		/// The name is both key and value, so a second request for the same name in one batch is
		/// dropped.
		/// </summary>
		public void RequestPlay(string name) {
			string playName = (string)requestPlay[name];
			if (playName == null) {
				requestPlay.Add(name, name);
			}
		}

		public void RequestStop(string name) {
			string stopName = (string)requestStop[name];
			if (stopName == null) {
				requestStop.Add(name, name);
			}
		}

		/// <summary>
		/// Plays run before stops, so a name requested both ways in one batch ends up stopped. Both
		/// request tables are cleared afterwards, so each request fires only once.
		/// </summary>
		public void RequestExecute(SoundBank soundBank) {
			foreach (DictionaryEntry entry in requestPlay) {
				Play(soundBank, (string)entry.Value);
			}
			foreach (DictionaryEntry entry in requestStop) {
			    Stop(soundBank, (string)entry.Value);
			}
			requestPlay.Clear();
			requestStop.Clear();
		}
	}
}
