// Stand-in for XNA 3.1: the XACT audio engine (Microsoft.Xna.Framework.Audio).
// No sound plays. The engine and banks need their files, taken from the program's own folder,
// and the engine refuses to update once disposed; a cue knows its name and whether it is playing
// or stopped.
using System;
using System.Collections.Generic;
using System.IO;

namespace Microsoft.Xna.Framework.Audio
{
	public enum AudioStopOptions { AsAuthored, Immediate }

	/// <summary>
	/// The base of the engine and the banks: each needs its file to exist.
	/// </summary>
	public abstract class AudioFile : IDisposable
	{
		public bool IsDisposed { get; private set; }

		protected AudioFile(string settingsFile)
		{
			string path = TitleLocation.Combine(settingsFile);
			if (!File.Exists(path))
			{
				throw new FileNotFoundException("Audio file not found", path);
			}
		}

		public void Dispose()
		{
			IsDisposed = true;
		}
	}

	public class AudioEngine : AudioFile
	{
		public AudioEngine(string settingsFile)
			: base(settingsFile)
		{
		}

		public void Update()
		{
			if (IsDisposed)
			{
				throw new ObjectDisposedException("AudioEngine");
			}
		}
	}

	public class WaveBank : AudioFile
	{
		public WaveBank(AudioEngine audioEngine, string nonStreamingWaveBankFilename)
			: base(nonStreamingWaveBankFilename)
		{
		}

		public WaveBank(AudioEngine audioEngine, string streamingWaveBankFilename, int offset, short packetsize)
			: base(streamingWaveBankFilename)
		{
		}
	}

	/// <summary>
	/// Gives cues by name and keeps every cue it gave in Cues.
	/// </summary>
	public class SoundBank : AudioFile
	{
		public List<Cue> Cues { get; private set; }

		public SoundBank(AudioEngine audioEngine, string filename)
			: base(filename)
		{
			Cues = new List<Cue>();
		}

		public Cue GetCue(string name)
		{
			Cue cue = new Cue(name);
			Cues.Add(cue);
			return cue;
		}
	}

	public class Cue
	{
		public string Name { get; private set; }
		public bool IsPlaying { get; private set; }
		public bool IsStopped { get; private set; }

		internal Cue(string name)
		{
			Name = name;
		}

		public void Play()
		{
			IsPlaying = true;
			IsStopped = false;
		}

		public void Stop(AudioStopOptions options)
		{
			IsPlaying = false;
			IsStopped = true;
		}
	}
}
