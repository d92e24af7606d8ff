/*
 * Draws a match score board: a background image, the score, period, attack counter and period
 * clock in LCD-style fonts, both team logos, both players' faces and an optional video. Setter
 * methods turn match values into display strings or images and request a redraw, and DrawSelf lays
 * everything out at fixed pixel offsets from the inner rect. PlayAnimation loads a video into one
 * shared VideoTexture and wraps its texture in an imageset, whose texture is swapped as the player
 * delivers new ones. Dispose releases the video texture and that imageset.
 */
using System;
using System.IO;
using Sollano.Framework.Core;
using Sollano.Framework.UI;
using System.Drawing;
using Sollano.Framework.IO;
using Sollano.Framework.UI.Renderers.Direct3D9;
using System.Drawing.Imaging;
using Font = Sollano.Framework.UI.Font;
using Image = Sollano.Framework.UI.Image;

namespace Sollano.WBM.Controls
{
    public class WBMMatchScoreBoard : Window
    {
        private string txtPeriod = string.Empty;
        private string txtAttackCounter = string.Empty;
        private string txtPeriodMin = string.Empty;
        private string txtPeriodSec = string.Empty;
        private string txtPeriodMsec = string.Empty;
        private string homeAwayScore = string.Empty;

        private Font font;
        private Font largeLCDFont;
        private Font smallLCDFont;
        private Image background;
        private Image homeTeamLogo;
        private Image awayTeamLogo;
        private Image homePlayerImage;
        private Image awayPlayerImage;

        private Imageset animImageset;
        private Image animImage;
        private VideoTexture videoTexture;

        /// <summary>
        /// One VideoTexture is made per board and reused by every PlayAnimation call.
        /// </summary>
        public WBMMatchScoreBoard(string name)
            : base(ResourceStrings2.LoadString(-1332385843), name)
        {
            this.videoTexture = new VideoTexture(GuiSystem.Instance.Renderer);

            // Relies on PlayAnimation having created animImageset before the first new texture
            // arrives.
            this.videoTexture.NewVideoTextureEvent += (sender, e) =>
                {
                    // recreate the videoImageset with the new texture
                    // and redraw the dialog
                    animImageset.Texture = e.Texture;
                    RequestRedraw();
                };

            this.videoTexture.VideoCompleted += (sender, e) =>
                {
                };


            this.txtPeriod = string.Empty;
            this.txtAttackCounter = string.Empty;
            this.txtPeriodMin = string.Empty;
            this.txtPeriodSec = string.Empty;
            this.txtPeriodMsec = string.Empty;
            this.homeAwayScore = string.Empty;
        }

        /// <summary>
        /// Each of the three font properties falls back to the window's Font while unset, and only
        /// a changed value triggers a redraw.
        /// </summary>
        public Font LargeLCDFont
        {
            get
            {
                if (largeLCDFont == null)
                    return Font;
                return largeLCDFont;
            }
            set
            {
                if (largeLCDFont != value)
                {
                    largeLCDFont = value;
                    RequestRedraw();
                }
            }
        }

        public Font SmallLCDFont
        {
            get
            {
                if (smallLCDFont == null)
                    return Font;
                return smallLCDFont;
            }
            set
            {
                if (smallLCDFont != value)
                {
                    smallLCDFont = value;
                    RequestRedraw();
                }
            }
        }

        public Font ScoreFont
        {
            get
            {
                if (font == null)
                    return Font;
                return font;
            }	
            set
            {
                if (font != value)
                {
                    font = value;	
                    RequestRedraw();
                }
            }
        }

        public Image Background
        {
            get 
            { 
                return background; 
            }
            set 
            { 
                background = value; 
            }
        }
        
        public Image HomeTeamLogo
        {
            get
            {
                return homeTeamLogo;
            }
        }

        private void SetHomeTeamLogo(Image value)
        {
            this.homeTeamLogo = value;
        }

        public Image AwayTeamLogo
        {
            get
            {
                return awayTeamLogo;
            }
        }

        private void SetAwayTeamLogo(Image value)
        {
            this.awayTeamLogo = value;
        }

        public Image HomePlayerImage
        {
            get
            {
                return homePlayerImage;
            }
        }

        private void SetHomePlayerImage(Image value)
        {
            this.homePlayerImage = value;
        }

        public Image AwayPlayerImage
        {
            get
            {
                return awayPlayerImage;
            }
        }

        private void SetAwayPlayerImage(Image value)
        {
            this.awayPlayerImage = value;
        }

        /// <summary>
        /// Both logos are replaced together, and either may be null to hide it.
        /// </summary>
        public void SetTeamLogos(Image homeTeamLogo, Image awayTeamLogo)
        {
            this.SetHomeTeamLogo(homeTeamLogo);
            this.SetAwayTeamLogo(awayTeamLogo);
            RequestRedraw();
        }

        public void SetPlayersImages(int homePlayer, int awayPlayer)
        {
            // A player number of 0 or less clears that face; a number without a face file also
            // leaves it null, and DrawSelf skips null images.
            SetHomePlayerImage(homePlayer > 0 ? GetPlayerImage(homePlayer) : null);
            SetAwayPlayerImage(awayPlayer > 0 ? GetPlayerImage(awayPlayer) : null);
            RequestRedraw();
        }
        
        public void SetPeriod(int period)
        {
            // Periods above 4 read "OV", so 5 gives "OV" and 3 gives "3".
            this.txtPeriod = period > 4 ? "OV" : period.ToString();
            RequestRedraw();
        }

        public void SetAttackTimeInSeconds(int attackTime)
        {
            this.txtAttackCounter = attackTime.ToString();
            RequestRedraw();
        }
        
        public void SetPeriodTime(int minutes, int seconds, int hundretsOfSecond)
        {
            // The "0#" format pads to two digits, so 7 gives "07" while 123 stays "123";
            // hundredths are not padded, so 5 shows as "5".
            this.txtPeriodMin = minutes.ToString("0#");
            this.txtPeriodSec = seconds.ToString("0#");
            this.txtPeriodMsec = hundretsOfSecond.ToString();
            RequestRedraw();
        }

        public void SetScore(int homeScore, int awayScore)
        {
            // The format string comes from the resource table and receives the home score, then
            // the away score.
            this.homeAwayScore = String.Format(ResourceStrings2.LoadString(-1332393852), homeScore, awayScore);
            RequestRedraw();
        }
        
        /// <summary>
        /// Each face is loaded once and kept in an imageset named after the player, so player 23 is
        /// looked up as "PlayerImage23" and, on first use, read from "Faces\23.tga" through the
        /// virtual file system. A missing file returns null without creating an imageset, so the
        /// file check repeats on later calls.
        /// </summary>
        private Image GetPlayerImage(int playerNumber)
        {
            string imagesetName = string.Format("PlayerImage{0}", playerNumber);
            if (ImagesetManager.Instance.IsImagesetPresent(imagesetName))
                return ImagesetManager.Instance.GetImageset(imagesetName).GetImage("default");
            
            string playerImage = Path.ChangeExtension(String.Format("Faces\\{0}", playerNumber.ToString()), ".tga");
            bool bFileExists = ((Sollano.Framework.Core.IServiceProvider)IceFX.ServiceProvider).GetService<IVFSService>().FileExists(playerImage, false);
            if (!bFileExists)
                return null;

            ImagesetManager.Instance.CreateImageset(imagesetName, GuiSystem.Instance.Renderer.CreateTexture());
            Imageset img = ImagesetManager.Instance.GetImageset(imagesetName);
            img.Texture.LoadFromFile(playerImage);
            img.UndefineImage("default");
            // The face is taken as a 64 by 128 region from the texture's top-left corner.
            img.DefineImage("default", new PointF(0.0f, 0.0f), new Size(64, 128), PointF.Empty);
            
            return img.GetImage("default");
        }                  

		protected override void DrawSelf(float z)
        {
            Rect upr = UnclippedInnerRect;
            Rect clipper = PixelRect.GetIntersection(upr);
            
            // draw background - score board
            if (background != null)
                background.Draw(new Vector3(upr.Left, upr.Top, z), clipper, new ColourRect(new Colour(uint.MaxValue)));

            // draw texts
            Rect scoreRect = upr;
            // The score is centred in a 315 by 199 box offset by (9, 99) from the inner rect's
            // corner.
            scoreRect.Width = 315f;
            scoreRect.Height = 199f;
            scoreRect.Offset(9, 99);

            ScoreFont.DrawText(homeAwayScore,scoreRect, z,HorizontalTextFormat.Centre, Helper.ColourRectFromColor(System.Drawing.Color.Orange));
            
            // draw score master lcds

            // period
            float extPeriod = 110.0f;
            // All three LCD fields share the row 23 pixels below the top; the period starts 110 -
            // 45 = 65 pixels from the left, the attack counter 154 - 40 = 114 and the clock 222 -
            // 60 = 162.
            LargeLCDFont.DrawTextLine(txtPeriod, new Vector3(upr.Left + extPeriod - 2.5f * 18, upr.Top + 23.0f, z), clipper, ColourRect.Red);
            
            // attack counter
            float extAttack = 154.0f;
            LargeLCDFont.DrawTextLine(txtAttackCounter, new Vector3(upr.Left + extAttack - 40.0f, upr.Top + 23.0f, z), clipper, ColourRect.Red);
            
            // period time
            string tstr = String.Format("{0}:{1}:{2}", txtPeriodMin, txtPeriodSec, txtPeriodMsec);
            float extTime = 222.0f;
            LargeLCDFont.DrawText(tstr, new Vector3(upr.Left + extTime - 60.0f, upr.Top + 23.0f, z), clipper, ColourRect.Red);
            
            // home/away team logos
            Rect teamLogoRect;
            if (HomeTeamLogo != null)
            {
                // Logos sit against the left and right edges at their own size and are clipped to
                // their own rect rather than the window's visible area.
                teamLogoRect = new Rect(upr.Left, upr.Top + 23.0f, upr.Left + HomeTeamLogo.Width, upr.Top + 23.0f + HomeTeamLogo.Height);
                HomeTeamLogo.Draw(teamLogoRect, z, teamLogoRect,new ColourRect());
            }
            if (AwayTeamLogo != null)
            {
                teamLogoRect = new Rect(upr.Right - AwayTeamLogo.Width, upr.Top + 23.0f, upr.Right, upr.Top + 23.0f + AwayTeamLogo.Height);
                AwayTeamLogo.Draw(teamLogoRect, z, teamLogoRect,new ColourRect());
            }
            
            // home/away player images
            int faceHeight = 64;
            Rect playerFaceRect;
            if (HomePlayerImage != null)
            {
                // Faces sit 5 pixels in from the bottom corners in a box 64 pixels high and as
                // wide as the image.
                playerFaceRect = new Rect(upr.Left + 5, upr.Bottom - faceHeight - 5, upr.Left + 5 + HomePlayerImage.Width, upr.Bottom - 5);
                HomePlayerImage.Draw(playerFaceRect, z, clipper, new ColourRect());
            }
            if (AwayPlayerImage != null)
            {
                playerFaceRect = new Rect(upr.Right - AwayPlayerImage.Width - 5, upr.Bottom - faceHeight - 5, upr.Right - 5, upr.Bottom - 5);
                AwayPlayerImage.Draw(playerFaceRect, z, clipper, new ColourRect());
            }

            // The video shows only while animImage exists and playback is not stopped, in a fixed
            // 320 by 240 box from (352, 85) to (672, 325) that is not offset by the inner rect.
            if (animImage != null && videoTexture != null && videoTexture.CurrentState != VideoState.Stopped)
            {
                Rect dispR = new Rect(352, 85, 352 + 320, 85 + 240);

                animImage.Draw(dispR, z, this.PixelRect, ColourRect.White);
            }
		}

        /// <summary>
        /// Play an animation (video) on the score board.
        /// </summary>
        /// <param name="filename">
        /// A <see cref="System.String"/> that represents the relative path and filename of the animation file.
        /// </param>
        public void PlayAnimation(string filename)
        {
            // Here we reuse the same videoTexture instance since we can control
            // to which texture WMV player will render the frames by setting the 
            // texture in the NewVideoTextureEvent.
            // First stop the currently played animation if there's one
            if (videoTexture != null)
                videoTexture.Stop();

            // Only if filename is set, start playing the video
            if (!string.IsNullOrEmpty(filename))
            {
                // Failures while loading or setting up are logged and swallowed, so callers get no
                // exception for a bad file.
                try
                {
                    // start play the animation
                    videoTexture.LoadFile(filename);

                    // The imageset name is fixed, so the old imageset is destroyed before one is
                    // created for the new texture.
                    if (animImageset != null)
                    {
                        ImagesetManager.Instance.DestroyImageset(animImageset);
                        animImageset = null;
                    }

                    animImageset = ImagesetManager.Instance.CreateImageset("AnimImageset", videoTexture.Texture);
                    // The image covers the whole video frame, as given by VideoSize.
                    animImageset.DefineImage("AnimImage", new PointF(0, 0), videoTexture.VideoSize, new PointF(0, 0));
                    animImage = animImageset.GetImage("AnimImage");
                    videoTexture.Play();
                }
                catch (Exception ex)
                {
                    LogManager.Error(String.Format("Can not open video file {0}", filename));
                    LogManager.Exception(ex);
                }
            }
        }

        protected override void Dispose(bool disposeManagedResources)
		{
            // The video texture is released only on the managed path, while the imageset is
            // destroyed on both.
            if (disposeManagedResources)
            {
                if (videoTexture != null)
                    videoTexture.Dispose();
            }
            // The imageset's name is fixed, so it goes with the board that made it.
            if (animImageset != null)
                ImagesetManager.Instance.DestroyImageset(animImageset);

            base.Dispose(disposeManagedResources);
        }
    }
}
