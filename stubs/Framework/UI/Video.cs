// Stand-in for Sollano.Framework.UI.Renderers.Direct3D9's VideoTexture. There is no decoder: a
// video file is a text file whose first line holds the frame width and height ("640 480") and each
// further line is one frame. While playing, each Update hands out the next frame as a texture
// (named by the frame's line) through NewVideoTextureEvent; the Update after
// the last frame stops the video and raises VideoCompleted.
using System;
using System.Drawing;
using System.IO;
using System.Linq;

namespace Sollano.Framework.UI.Renderers.Direct3D9
{
	public enum VideoState
	{
		Stopped,
		Playing,
		Paused
	}

	public class VideoTextureEventArgs : EventArgs
	{
		public Texture Texture { get; set; }
	}

	public class VideoTexture : IDisposable
	{
		readonly Renderer renderer;
		string[] frames;
		int next;

		public VideoTexture(Renderer renderer)
		{
			this.renderer = renderer;
		}

		public event EventHandler<VideoTextureEventArgs> NewVideoTextureEvent;
		public event EventHandler VideoCompleted;

		public VideoState CurrentState { get; private set; }

		/// <summary>
		/// The texture of the frame shown last (a blank one after loading).
		/// </summary>
		public Texture Texture { get; private set; }
		public int VideoWidth { get; private set; }
		public int VideoHeight { get; private set; }
		public SizeF VideoSize { get { return new SizeF(VideoWidth, VideoHeight); } }

		/// <summary>
		/// Reads the file (FileNotFoundException when it is missing) and stands stopped at the
		/// first frame.
		/// </summary>
		public void LoadFile(string path)
		{
			string[] lines = File.ReadAllLines(path);
			string[] size = lines[0].Split(new[] { ' ', 'x' }, StringSplitOptions.RemoveEmptyEntries);
			VideoWidth = int.Parse(size[0]);
			VideoHeight = int.Parse(size[1]);
			frames = lines.Skip(1).ToArray();
			next = 0;
			CurrentState = VideoState.Stopped;
			Texture = renderer.CreateTexture();
		}

		public void Play()
		{
			if (frames != null)
			{
				CurrentState = VideoState.Playing;
			}
		}

		public void Pause()
		{
			if (CurrentState == VideoState.Playing)
			{
				CurrentState = VideoState.Paused;
			}
		}

		/// <summary>
		/// Stops and goes back to the first frame.
		/// </summary>
		public void Stop()
		{
			CurrentState = VideoState.Stopped;
			next = 0;
		}

		/// <summary>
		/// Ends a loaded video at once: stops it and raises VideoCompleted.
		/// </summary>
		public void Abort()
		{
			if (frames != null)
			{
				CurrentState = VideoState.Stopped;
				next = frames.Length;
				Completed();
			}
		}

		/// <summary>
		/// Stops and forgets the file.
		/// </summary>
		public void Close()
		{
			CurrentState = VideoState.Stopped;
			frames = null;
		}

		public void Update()
		{
			if (CurrentState != VideoState.Playing)
			{
				return;
			}
			if (next == frames.Length)
			{
				CurrentState = VideoState.Stopped;
				Completed();
				return;
			}
			Texture = renderer.CreateTexture();
			Texture.Name = frames[next++];
			if (NewVideoTextureEvent != null)
			{
				NewVideoTextureEvent(this, new VideoTextureEventArgs { Texture = Texture });
			}
		}

		void Completed()
		{
			if (VideoCompleted != null)
			{
				VideoCompleted(this, EventArgs.Empty);
			}
		}

		public void Dispose()
		{
			Close();
		}
	}
}
