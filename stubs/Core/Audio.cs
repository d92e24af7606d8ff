// Stand-in for Sollano.Framework.Audio and Sollano.IceAudio: no device. Banks are files that must exist;
// a sound plays until the next engine update.
using System.Collections.Generic;
using System.IO;
using Sollano.Framework.Core;

namespace Sollano.Framework.Audio
{
	public enum VolumeMode
	{
		Decibels
	}

	public enum BufferPlayState
	{
		Stopped,
		Playing
	}

	public class SoundEngine
	{
		internal readonly List<Sound> Playing = new List<Sound>();

		public static SoundEngine Instance { get; set; } = new SoundEngine();

		/// <summary>Ends every sound playing.</summary>
		public void Update(GameTime gameTime)
		{
			foreach (Sound sound in Playing)
			{
				sound.State = BufferPlayState.Stopped;
			}
			Playing.Clear();
		}
	}

	public class SoundBank
	{
		readonly SoundEngine engine;

		public SoundBank(SoundEngine engine)
		{
			this.engine = engine;
		}

		public Sound GetSound(string name)
		{
			return new Sound(engine);
		}
	}

	public class Sound
	{
		readonly SoundEngine engine;

		public Sound(SoundEngine engine)
		{
			this.engine = engine;
		}

		public BufferPlayState State { get; internal set; }

		public VolumeMode VolumeMode { get; set; }

		public void Play(bool flag)
		{
			Play(0, flag);
		}

		public void Play(int position, bool flag)
		{
			if (State != BufferPlayState.Playing)
			{
				State = BufferPlayState.Playing;
				engine.Playing.Add(this);
			}
		}

		public void Stop()
		{
			State = BufferPlayState.Stopped;
			engine.Playing.Remove(this);
		}

		public void Dispose()
		{
			Stop();
		}
	}
}

namespace Sollano.IceAudio
{
	using Sollano.Framework.Audio;

	public class IceAudioEngine
	{
		readonly SoundEngine engine;

		public IceAudioEngine(SoundEngine engine)
		{
			this.engine = engine;
		}

		public void LoadWaveBank(string path)
		{
			Load(path);
		}

		public SoundBank LoadSoundBank(string path)
		{
			Load(path);
			return new SoundBank(engine);
		}

		/// <summary>A missing bank file throws FileNotFoundException: the callers take the bank as loaded.</summary>
		void Load(string path)
		{
			if (!File.Exists(path))
			{
				throw new FileNotFoundException("Bank file not found", path);
			}
		}
	}
}
