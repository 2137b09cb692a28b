namespace SymphonyEngine {
	/// <summary>
	/// Keeps at most one live cue per name; requests are queued by name and applied together in
	/// RequestExecute.
	/// </summary>
	public class AudioManager {
		private System.Collections.Hashtable audio = new System.Collections.Hashtable();
		private System.Collections.Hashtable requestPlay = new System.Collections.Hashtable();
		private System.Collections.Hashtable requestStop = new System.Collections.Hashtable();

		public AudioManager() {
		}

		public void Initialize() {
			audio.Clear();
			requestPlay.Clear();
			requestStop.Clear();
		}

		/// <summary>
		/// Restarts the cue from the beginning: any cue already playing under this name is stopped
		/// and replaced, so a sound never overlaps itself.
		/// </summary>
		public void Play(Microsoft.Xna.Framework.Audio.SoundBank soundBank, string name) {
			Microsoft.Xna.Framework.Audio.Cue cue = (Microsoft.Xna.Framework.Audio.Cue)audio[name];
			if (cue != null) {
				cue.Stop(Microsoft.Xna.Framework.Audio.AudioStopOptions.Immediate);
				audio.Remove(name);
			}
			cue = soundBank.GetCue(name);
			cue.Play();
			audio.Add(name, cue);
		}

		public void Stop(Microsoft.Xna.Framework.Audio.SoundBank soundBank, string name) {
			Microsoft.Xna.Framework.Audio.Cue cue = (Microsoft.Xna.Framework.Audio.Cue)audio[name];
			if (cue != null) {
				cue.Stop(Microsoft.Xna.Framework.Audio.AudioStopOptions.Immediate);
				audio.Remove(name);
			}
		}

		public void Stop(Microsoft.Xna.Framework.Audio.SoundBank soundBank) {
			foreach (System.Collections.DictionaryEntry entry in audio) {
				Microsoft.Xna.Framework.Audio.Cue cue = (Microsoft.Xna.Framework.Audio.Cue)entry.Value;
				cue.Stop(Microsoft.Xna.Framework.Audio.AudioStopOptions.Immediate);
			}
			audio.Clear();
		}

		public void RequestPlay(string name) {
			// A name already queued is ignored, so any number of requests in one frame plays the
			// sound once.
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
		/// Plays run before stops, so a name requested both ways in the same frame ends up stopped.
		/// </summary>
		public void RequestExecute(Microsoft.Xna.Framework.Audio.SoundBank soundBank) {
			foreach (System.Collections.DictionaryEntry entry in requestPlay) {
				Play(soundBank, (string)entry.Value);
			}
			foreach (System.Collections.DictionaryEntry entry in requestStop) {
			    Stop(soundBank, (string)entry.Value);
			}
			requestPlay.Clear();
			requestStop.Clear();
		}
	}
}
