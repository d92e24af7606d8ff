/*
 * Plays a list of video files in a window, one after another, and raises VideoCompleted when the
 * last one ends. Each opened file gets a fresh imageset named after the window, with one image the
 * size of the video over the player's texture; each new frame texture the player reports is
 * swapped into that imageset and a redraw requested. Drawing shows that image stretched to the
 * window or centred at video size, and draws nothing once the player is stopped. The playback
 * controls and Update forward to the VideoTexture, and Dispose releases both the player and the
 * imageset.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Sollano.Framework.Audio;
using Sollano.Framework.UI;
using Sollano.Framework.UI.Renderers.Direct3D9;
using Image = Sollano.Framework.UI.Image;

namespace Sollano.WBM.Controls
{
    public class WBMVideoPlayer : Window
    {
        #region Fields

        private Imageset videoImageSet;
        /// <summary>
        /// Index into videoFiles of the file now loaded.
        /// </summary>
        private int currentVideoFile;
        private List<string> videoFiles;
        private Image videoImage;
        private VideoTexture player;
        private bool drawStretched;

        #endregion

        #region Events

        public event GuiEventHandler VideoCompleted;
        #endregion

        #region Constructor

        /// <summary>
        /// Stretching is on by default; the player is created at once and wired to feed frames into
        /// the imageset and to chain the file list.
        /// </summary>
        public WBMVideoPlayer(String name)
            : base(Consts.WBM_VIDEO_PLAYER, name)
        {
            DrawStretched = true;
            player = new VideoTexture(GuiSystem.Instance.Renderer);

            player.NewVideoTextureEvent += (s, e) =>
                                               {
                                                   if (e.Texture != null)
                                                   {
                                                       videoImageSet.Texture = e.Texture;
                                                       RequestRedraw();
                                                   }
                                               };

            // A file's end moves on to the next file of the list; only the last one's end is the
            // player's VideoCompleted.
            player.VideoCompleted += (s, e) =>
                                         {
                                             if (HasMoreVideos)
                                             {
                                                 SkipToNextVideo();
                                                 Play();
                                             }
                                             else
                                                 onVideoCompleted(s, e);
                                         };
        }
        #endregion

        #region advanced

        public int VideoWidth
        {
            get { return player.VideoWidth; }
        }

        public int VideoHeight
        {
            get { return player.VideoHeight; }
        }

        public Size VideoSize
        {
            get { return new Size(VideoWidth, VideoHeight); }
        }
        #endregion

        #region additional properties

        /// <summary>
        /// True while a file follows the current one: with three files, index 1 gives true and
        /// index 2 gives false; no list gives false.
        /// </summary>
        public bool HasMoreVideos
        {
            get { return videoFiles != null && videoFiles.Count - 1 > currentVideoFile; }
        }

        public bool DrawStretched
        {
            get { return drawStretched; }
            set { drawStretched = value; }
        }

        #endregion

        #region additional methods

        public void OpenVideoFiles(IEnumerable<string> videoFiles)
        {
            this.videoFiles = new List<string>();

            foreach (var x in videoFiles)
            {
                this.videoFiles.Add(x);
            }
            // A new list starts at its first file. An empty list throws here.
            currentVideoFile = 0;
            OpenVideoFile(this.videoFiles[currentVideoFile]);
        }

        /// <summary>
        /// Any imageset of an earlier file is destroyed before a new one is made under the same
        /// window-based name, and the single image is defined at the new video's size.
        /// </summary>
        public void OpenVideoFile(string filename)
        {
            if (player != null)
            {
                player.LoadFile(filename);
                if (videoImageSet != null && ImagesetManager.Instance.IsImagesetPresent("WBMVideoPlayerImage_" + name))
                {
                    ImagesetManager.Instance.DestroyImageset(videoImageSet);
                }
                videoImageSet = ImagesetManager.Instance.CreateImageset("WBMVideoPlayerImage_" + name,
                                                                        player.Texture);
                videoImageSet.DefineImage("VideoMode", new PointF(0, 0), player.VideoSize,
                                          new PointF(0, 0));
                videoImage = videoImageSet.GetImage("VideoMode");
            }
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
        }

        public void Abort()
        {
            if (player != null)
            {
                // The list ends with this file, so the player's end is raised for it.
                videoFiles = null;
                player.Abort();
            }
        }

        /// <summary>
        /// Closes the current file and opens the next one; at the end of the list VideoCompleted is
        /// raised instead, with nothing left loaded.
        /// </summary>
        public void SkipToNextVideo()
        {
            if (player != null && videoFiles != null)
            {
                player.Close();

                if (videoFiles.Count - 1 > currentVideoFile)
                {
                    currentVideoFile++;
                    OpenVideoFile(videoFiles[currentVideoFile]);
                }
                else
                    onVideoCompleted(this, new EventArgs());
            }
        }

        public void Close()
        {
            player.Close();
        }

        /// <summary>
        /// Listeners always receive the window itself and fresh event arguments, whatever sender
        /// and arguments arrived.
        /// </summary>
        private void onVideoCompleted(object sender, EventArgs e)
        {
            if (VideoCompleted != null)
                VideoCompleted(this, new GuiEventArgs());
        }

        /// <summary>
        /// Without a player the state reads as Stopped, which also stops DrawSelf from drawing.
        /// </summary>
        public VideoState CurrentState
        {
            get
            {
                if (player != null)
                    return player.CurrentState;
                else
                    return VideoState.Stopped;
            }
        }

        public void Play()
        {
            if (player != null)
            {
                player.Play();
            }
        }

        public void Stop()
        {
            if (player != null)
            {
                player.Stop();
            }
        }

        public void Pause()
        {
            if (player != null)
            {
                player.Pause();
            }
        }

        public void Rewind()
        {
        }

        /// <summary>
        /// Forwards to the player's own Update.
        /// </summary>
        public void Update()
        {
            if (player != null)
            {
                player.Update();
            }
        }

        #endregion

        #region Overridden Protected Methods

        protected override void DrawSelf(float z)
        {
            Rect rect = PixelRect;

            if (videoImageSet != null && videoImageSet.Texture != null
                && videoImage != null && player != null && player.CurrentState != VideoState.Stopped)
            {
                if (!DrawStretched)
                {
                    // Without stretching the rect is inset by half the spare space on each side:
                    // an 800x600 window with 640x480 video is shrunk by 80 and 60 pixels per side,
                    // leaving 640x480 centred.
                    int optW = (int)(rect.Width - VideoWidth) / 2;
                    int optH = (int)(rect.Height - VideoHeight) / 2;

                    rect.Inflate(-optW, -optH);
                }
                videoImage.Draw(rect, z, PixelRect, ColourRect.White);
            }
        }

        /// <summary>
        /// The player is disposed only on a managed dispose, while the imageset is destroyed either
        /// way.
        /// </summary>
        protected override void Dispose(bool disposeManagedResources)
        {
            if (disposeManagedResources && player != null)
            {
                player.Dispose();
            }
            // The imageset is named per window, so it goes with the window.
            if (videoImageSet != null && ImagesetManager.Instance.IsImagesetPresent("WBMVideoPlayerImage_" + name))
            {
                ImagesetManager.Instance.DestroyImageset(videoImageSet);
            }
            base.Dispose(disposeManagedResources);
        }
        #endregion
    }
}
