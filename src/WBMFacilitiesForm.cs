/*
 * Renders and drives a map of facility buildings, walking people, park objects and construction
 * sprites. Callers fill it through AddFacility and PeoplesAnimationPaths, reset it with Clear, and
 * call Update each frame, which spawns a new random group of people whenever none remain and
 * advances every animation and the sound player. DrawSelf layers facilities, people and park
 * objects by flags on the people's paths, then prints each construction sprite's day count. Mouse
 * handling tests a facility's bounding rectangle, then the alpha of its image pixel, switching the
 * cursor on hover and raising FacilityBuildingClicked on release.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Sollano.Framework.Core;
using Sollano.Framework.UI;

namespace Sollano.WBM.Controls
{
    public class WBMFacilitiesForm : Window
    {
        #region Buildings

        /// <summary>
        /// Facilities in insertion order; the click test walks this list, so where opaque pixels
        /// overlap the earliest added facility wins.
        /// </summary>
        private List<WBMFacility> facilities = new List<WBMFacility>();

        public event EventHandler<FacilityBuildingEventArgs> FacilityBuildingClicked;

        /// <summary>
        /// Resets the map for a reload: removes the animation children of animated facilities and
        /// every construction sprite child, then empties the collections. Animation children are
        /// removed before the list is cleared because they are found through it. People, paths and
        /// the intro animation are left in place.
        /// </summary>
        public void Clear()
        {
            // Clear all animation!
            foreach (var wbmFacility in facilities.Where(e => e.IsAnimatedFacility && e.Animation != null))
            {
                TryRemoveChild(wbmFacility.Animation.Name);
            }

            facilities.Clear();

            hitFacilities.Clear();

            // Clear all bouilding sprites
            foreach (var item in constructionSprites)
            {
                TryRemoveChild(item.Key.Name);
            }

            constructionSprites.Clear();
        }

        /// <summary>
        /// Appends the facility; one under construction also gets a centred construction sprite
        /// that shows daysToCompleteConstruction, so 3 prints "3" over it.
        /// </summary>
        public void AddFacility(WBMFacility facility, bool inCustruction, int daysToCompleteConstruction)
        {
            facilities.Add(facility);
            if (inCustruction)
            {
                AddBuildingSprite(facility, daysToCompleteConstruction);
            }
        }

        #endregion        

        private IConfigurationService configuration;

        /// <summary>
        /// Paths that walking people follow; SpawnPeople groups them by Group and sends one person
        /// along each path of a randomly chosen group.
        /// </summary>
        public List<AnimationPath> PeoplesAnimationPaths = new List<AnimationPath>();

        private WBMAnimatedImage introAnimation;

        /// <summary>
        /// Pixel size of each construction sprite, used both to size it and to centre it on its
        /// facility.
        /// </summary>
        private SizeF constructionSpriteSize = new SizeF(271, 166);

        /// <summary>
        /// Scratch list shared by both hit tests and Clear; it is filled by the bounding-rectangle
        /// pass and emptied before or after each use.
        /// </summary>
        private List<WBMFacility> hitFacilities = new List<WBMFacility>();

        /// <summary>
        /// Construction sprite mapped to the day count drawn on it in DrawSelf.
        /// </summary>
        private Dictionary<WBMAnimatedImage, int> constructionSprites = new Dictionary<WBMAnimatedImage, int>();

        /// <summary>
        /// People currently walking; they are drawn by DrawPeople rather than added through
        /// AddChild.
        /// </summary>
        private List<WBMAnimatedObject> people = new List<WBMAnimatedObject>();

        private bool isOverFacility;

        private MenuSoundPlayer soundPlayer;

        /// <summary>
        /// Read from configuration in the constructor; when false, PlaySounds creates no player.
        /// </summary>
        private bool soundEnabled = true;

        public WBMFacilitiesForm(string name, IConfigurationService configuration) : base(ResourceStrings2.LoadString(-1332388516), name)
        {
            this.configuration = configuration;
            soundEnabled = this.configuration.ReadValue<bool>(ResourceStrings2.LoadString(-1332388172), ResourceStrings2.LoadString(-1332395720), true);
            InitializeIntroAnimation();
        }

        private void InitializeIntroAnimation()
        {
            introAnimation = new WBMAnimatedImage(ResourceStrings2.LoadString(-1332388107));
            introAnimation.MetricsMode = MetricsMode.Pixels;
            introAnimation.Position = new PointF(4, 115);
            introAnimation.Size = new SizeF(205, 178);
            introAnimation.AnimationImageSet = new List<Imageset>() {ImagesetManager.Instance.GetImageset(ResourceStrings2.LoadString(-1332388126))};
            introAnimation.Delay = 0.2f;
            introAnimation.Visible = true;
            introAnimation.AlwaysOnTop = true;
            introAnimation.Font = FontManager.Instance.GetFont(ResourceStrings2.LoadString(-1332394970));
            base.AddChild(introAnimation);
        }

        private void SpawnPeople()
        {
            // One group per spawn, so every person of a wave gets its path in the same call.
            var groups = (from e in PeoplesAnimationPaths group e by e.Group into grouped select grouped).ToList();
            int groupIndex = -1;
            // The range check below also covers the empty case: with no paths there are no groups,
            // nobody is spawned, and Update tries again next frame.
            groupIndex = RandomEx.Instance.GetInt32(0, groups.Count);
            if (groupIndex >= 0 && groupIndex < groups.Count)
            {
                var selectedGroup = groups[groupIndex];
                foreach (var path in selectedGroup)
                {
                    // Type and variant are random per path; Man and Woman draw variants from
                    // different ranges, and the pair forms the sprite name through the format
                    // string.
                    var animationType = (AnimationType) RandomEx.Instance.GetInt32(0, 2);
                    var variant = -1;
                    switch (animationType)
                    {
                        case AnimationType.Man:
                            variant = RandomEx.Instance.GetInt32(1, 4);
                            break;

                        case AnimationType.Woman:
                            variant = RandomEx.Instance.GetInt32(1, 3);
                            break;
                    }
                    var person = CreatePerson(variant, animationType.ToString().ToLowerInvariant());
                    this.people.Add(person);
                    person.SetAnimation(path);
                }
            }
        }

        /// <summary>
        /// Builds a 20-pixel, four-frame walker whose name and image name come from the same
        /// formatted string; its completion handler takes it out of people.
        /// </summary>
        private WBMAnimatedObject CreatePerson(int variant, string typeName)
        {
            var person = new WBMAnimatedObject(String.Format(ResourceStrings2.LoadString(-1332391992), typeName, variant));
            person.MetricsMode = MetricsMode.Pixels;
            person.Size = new SizeF(20, 20);
            person.ImageName = String.Format(ResourceStrings2.LoadString(-1332391992), typeName, variant);
            person.AnimationImageSet = ImagesetManager.Instance.GetImageset(ResourceStrings2.LoadString(-1332388133));
            person.Delay = 0.4f;
            person.Visible = true;
            person.Frames = 4;
            person.AnimationCompleted += OnPersonAnimationCompleted;
            return person;
        }

        /// <summary>
        /// Drops a person that finished its path; once the last one is gone, the next Update spawns
        /// a fresh group.
        /// </summary>
        private void OnPersonAnimationCompleted(object sender, EventArgs e)
        {
            if (sender != null && sender is WBMAnimatedObject && people.Contains(sender as WBMAnimatedObject))
            {
                base.RemoveChild(sender as WBMAnimatedObject);
                people.Remove(sender as WBMAnimatedObject);
            }
        }

        /// <summary>
        /// Centres the construction sprite on the facility image: for a facility at (100, 50) with
        /// a 400 by 300 image, X = 100 + (400 - 271) / 2 = 164.5 and Y = 50 + (300 - 166) / 2 =
        /// 117. UserData links the sprite back to its facility.
        /// </summary>
        private void AddBuildingSprite(WBMFacility facility, int daysToComplete)
        {
            var sprite = new WBMAnimatedImage(String.Format(ResourceStrings2.LoadString(-1332388154), facility.Name));
            sprite.MetricsMode = MetricsMode.Pixels;
            sprite.Position = new PointF(facility.Position.X + (facility.Image.Width - constructionSpriteSize.Width) / 2,
                facility.Position.Y + (facility.Image.Height - constructionSpriteSize.Height) / 2);
            sprite.Size = constructionSpriteSize;
            sprite.AnimationImageSet = new List<Imageset>() { ImagesetManager.Instance.GetImageset(ResourceStrings2.LoadString(-1332388294)) };
            sprite.Delay = 0.1f;
            sprite.Visible = true;
            sprite.AlwaysOnTop = true;
            sprite.UserData = facility;
            sprite.Font = FontManager.Instance.GetFont(ResourceStrings2.LoadString(-1332394970));
            constructionSprites.Add(sprite, daysToComplete);
            base.AddChild(sprite);
        }

        /// <summary>
        /// Called when loading finishes; refreshMode keeps the existing sound player instead of
        /// creating one.
        /// </summary>
        public void LoadingCompleted(bool refreshMode)
        {
            PlaySounds(refreshMode);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            // The hover flag is recomputed on every move, so leaving a building restores the
            // default cursor.
            isOverFacility = false;
            foreach (var v in facilities)
            {
                if (v.Rect.IsPointInRect(e.Position))
                {
                    hitFacilities.Add(v);
                }
            }

            if (hitFacilities.Count > 0)
            {
                foreach (var wbmFacility in hitFacilities)
                {
                    if (wbmFacility.RealImage != null)
                    {
                        // Converts to image-local pixels by truncating each coordinate separately:
                        // a mouse at (210.7, 130.2) over a facility at (200, 100) reads pixel (10,
                        // 30).
                        var localPoint =
                            new Point((int) e.Position.X -
                                      (int) wbmFacility.Position.X,
                                (int) e.Position.Y -
                                (int) wbmFacility.Position.Y);
                        // Any exception from reading the pixel is swallowed, leaving that
                        // candidate counted as not hovered.
                        try
                        {
                            if (localPoint.X >= 0 && localPoint.Y >= 0 &&
                                localPoint.X <= wbmFacility.RealImage.Width &&
                                localPoint.Y <= wbmFacility.RealImage.Height)
                            {
                                // Only opaque pixels count, so transparent parts of a building
                                // image keep the default cursor.
                                if (wbmFacility.RealImage.GetPixel(localPoint.X, localPoint.Y).A != 0)
                                {
                                    isOverFacility = true;
                                    break;
                                }
                            }
                        }
                        catch {}
                    }
                }

                hitFacilities.Clear();
            }

            if (isOverFacility)
            {
                MouseCursor.Instance.SystemCursorHand();
            }
            else
            {
                MouseCursor.Instance.SystemCusrorDefault();
            }
        }

        /// <summary>
        /// Releasing over a facility resets the cursor and raises the click event with the facility
        /// as sender; releasing elsewhere brings the manager bar of the parent WBMBrowse to the
        /// front. The base handler runs last either way.
        /// </summary>
        protected override void OnMouseButtonUp(MouseEventArgs e)
        {
            var facility = GetWbmFacility(e.Position);
            if (facility != null)
            {
                MouseCursor.Instance.SystemCusrorDefault();
                OnFacilityBuildingClicked(facility, new FacilityBuildingEventArgs(facility));
            }
            else
            {
                ((parent as WBMBrowse)).ManagerBar.MoveToFront();
            }

            base.OnMouseButtonUp(e);
        }

        /// <summary>
        /// Same two-stage test as OnMouseMove, but returns the first facility, in list order, whose
        /// pixel under the point is opaque, or null when none is.
        /// </summary>
        private WBMFacility GetWbmFacility(PointF position)
        {
            hitFacilities.Clear();
            foreach (var v in facilities)
            {
                if (v.Rect.IsPointInRect(position))
                {
                    hitFacilities.Add(v);
                }
            }

            if (hitFacilities.Count > 0)
            {
                foreach (var wbmFacility in hitFacilities)
                {
                    if (wbmFacility.RealImage != null)
                    {
                        var localPoint =
                            new Point((int) position.X - (int) wbmFacility.Position.X,
                                (int) position.Y - (int) wbmFacility.Position.Y);
                        // Strict upper bounds keep GetPixel inside the image, so no try block is
                        // needed here.
                        if (localPoint.X >= 0 && localPoint.Y >= 0 &&
                            localPoint.X < wbmFacility.RealImage.Width &&
                            localPoint.Y < wbmFacility.RealImage.Height)
                        {
                            if (wbmFacility.RealImage.GetPixel(localPoint.X, localPoint.Y).A != 0)
                            {
                                return wbmFacility;
                            }
                        }
                    }
                }

                hitFacilities.Clear();
            }

            return null;
        }

        public void OnFacilityBuildingClicked(object sender, FacilityBuildingEventArgs e)
        {
            if (FacilityBuildingClicked != null)
            {
                FacilityBuildingClicked(sender, e);
            }
        }

        private void DrawPeople(float z)
        {
            foreach (var wbmAnimatedObject in people)
            {
                wbmAnimatedObject.Redraw(z);
            }
        }

        private void DrawFacilities(float z)
        {
            foreach (var wbmFacility in facilities)
            {
                wbmFacility.Draw(z);
            }
        }

        private void DrawParkObjects(float z)
        {
            foreach (var item in ParkBuilder.Instance.ObjectsToRender)
            {
                item.Key.Draw(item.Value, z, item.Value, new ColourRect());
            }
        }

        /// <summary>
        /// Every draw call here gets the same z, so layering differs only by call order. If any
        /// person's path has DrawInFront, facilities are drawn first, otherwise last;
        /// DrawInFrontOfCars then decides whether park objects come before or after people. Both
        /// flags are taken across all people, so one path changes the order for everyone.
        /// </summary>
        protected override void DrawSelf(float z)
        {
            var drawInFront = people.Count > 0 && people.Any(e => e.Path.DrawInFront);
            var drawInFrontOfCars = people.Count > 0 && people.Any(e => e.Path.DrawInFrontOfCars);

            if (drawInFront)
            {
                DrawFacilities(z);

                if (drawInFrontOfCars)
                {
                    DrawParkObjects(z);
                    DrawPeople(z);
                }
                else
                {
                    DrawPeople(z);
                    DrawParkObjects(z);
                }
            }
            else
            {
                if (drawInFrontOfCars)
                {
                    DrawParkObjects(z);
                    DrawPeople(z);
                }
                else
                {
                    DrawPeople(z);
                    DrawParkObjects(z);
                }

                DrawFacilities(z);
            }

            // Each construction sprite shows its remaining days as white centred text in a 24 by
            // 24 box offset (121, 56) from the sprite's top-left corner.
            foreach (var item in constructionSprites)
            {
                var textRect = new Rect();
                textRect.Position = new PointF(item.Key.Rect.Left + 121, item.Key.Rect.Top + 56);
                textRect.Size = new SizeF(24, 24);
                item.Key.Font.DrawText(item.Value.ToString(), textRect, z, HorizontalTextFormat.Centred, ColourRect.White);
            }
        }

        /// <summary>
        /// Per-frame tick: spawns people when none remain, then advances animated facilities,
        /// construction sprites, people, the intro animation and the sound player.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            if (people.Count == 0)
            {
                SpawnPeople();
            }

            foreach (var wbmFacility in facilities.Where(e => e.IsAnimatedFacility))
            {
                wbmFacility.Update(gameTime.ElapsedGameTime);
            }

            // After that we update construction images            
            foreach (var item in constructionSprites)
            {
                item.Key.Update(gameTime.ElapsedGameTime);
            }

            // Walking backwards means that if a person's update finishes its path and the
            // completion handler removes it, the people not yet updated keep their indices.
            for (var i = people.Count - 1; i >= 0; i--)
            {
                people[i].Update(gameTime.ElapsedGameTime);
            }

            if (introAnimation != null)
            {
                introAnimation.Update(gameTime.ElapsedGameTime);
            }

            if (soundPlayer != null)
            {
                soundPlayer.Update(gameTime);
            }
        }

        /// <summary>
        /// Does nothing when sound is disabled. A full load creates a new player and starts the
        /// hover sound; a refresh keeps the current one. The press sound plays only with
        /// construction sprites present and a player created, so a refresh before any full load
        /// stays silent.
        /// </summary>
        private void PlaySounds(bool refreshMode)
        {
            if (!soundEnabled)
            {
                return;
            }

            if (!refreshMode)
            {
                soundPlayer = new MenuSoundPlayer(true);
                soundPlayer.PlayHover(true);
            }

            if (constructionSprites.Count > 0 && soundPlayer != null)
            {
                soundPlayer.PlayPress(true);
            }
        }

        /// <summary>
        /// Releases the sound player if one was created; the field still holds it afterwards.
        /// </summary>
        public void DisposeResources()
        {
            if (soundPlayer != null)
            {
                soundPlayer.Dispose();
            }
        }

        protected override void Dispose(bool disposeManagedResources)
        {
            base.Dispose(disposeManagedResources);
            DisposeResources();
        }

        /// <summary>
        /// Starting destruction also calls Dispose on the form.
        /// </summary>
        protected override void OnDestructionStarted(GuiEventArgs e)
        {
            base.OnDestructionStarted(e);
            this.Dispose();
        }
    }
}
