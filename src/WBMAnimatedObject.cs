/*
 * Moves a window along the points of an AnimationPath and swaps its image to match the heading and
 * the frame. SetAnimation supplies the path and restarts the walk, and Update is called every
 * tick. Once the gathered time reaches the delay, GetPoint moves the window Path.Step pixels along
 * the current segment, and the shown image is named imageName plus the lowercased direction plus a
 * frame number. ChangeToNextSide switches segments when the position has reached the segment's
 * end, SetPrevandNextPoint advances the step counter and sets the heading, and AnimationCompleted
 * is raised through OnAnimationCompleted when the counter passes the last point.
 */
using System;
using System.Linq;
using System.Drawing;

using Sollano.Framework.UI;
using Image = Sollano.Framework.UI.Image;

namespace Sollano.WBM.Controls
{
    public class WBMAnimatedObject : Window
    {
        
        public event EventHandler<EventArgs> AnimationCompleted;

        private Image image;
        private Imageset imageSet;
        private string imageName = "border";
        private int imageNumber = 1;
        private float delay;
        private float elapsedTime;
        /// <summary>
        /// This is the number of numbered frames per direction; frame numbers run from 1 to Frames.
        /// </summary>
        public int Frames = 1;

        private AnimationPath path;

        /// <summary>
        /// Fraction of the current segment covered, from 0 to 1; it is reset to 0 at each new
        /// segment.
        /// </summary>
        private float pathStep;
        /// <summary>
        /// Index of the path point being headed for; it reaches Points.Count once the walk has
        /// passed the last point.
        /// </summary>
        private int step;
        private Direction currentDirection;
        /// <summary>
        /// These are the ends of the current segment, and both become the origin once the walk
        /// passes the last point.
        /// </summary>
        private Point prevPoint = new Point(0, 0);
        private Point nextPoint = new Point(0, 0);
        
        public WBMAnimatedObject(string name)
            : base("WBMWindows/AnimatedObject", name)
        {

        }

        public AnimationPath Path
        {
            get { return path; }
        }

        private void PathSetter(AnimationPath path)
        {
            this.path = path;
        }

        public string ImageName
        {
            get { return imageName; }
            set { imageName = value; }
        }

        public Imageset AnimationImageSet
        {
            // Setting the same imageset again does nothing. A new set shows a direction image at
            // once only if a heading is already known.
            set { if (imageSet != value) { imageSet = value; ResetAnimation(); } }
        }

        public float Delay
        {
            set { delay = value; }
        }
        
        /// <summary>
        /// Also takes the frame delay from the path, and starts the walk again at its first point.
        /// </summary>
        public void SetAnimation(AnimationPath path)
        {
            this.PathSetter(path);
            this.Delay = path.Delay;
            step = 0;
            // Direction None sends the next GetPoint into the default branch of ChangeToNextSide,
            // which starts the walk at the first point.
            currentDirection = Direction.None;
        }
        
        /// <summary>
        /// Reset the current animation to its inital state.
        /// </summary>
        public void ResetAnimation()
        {
            if (imageSet != null && currentDirection != Direction.None)
            {
                elapsedTime = 0;
                // The reset image has no frame number: with ImageName "border" and heading WE the
                // name is "borderwe".
                image = imageSet.GetImage(String.Format("{0}{1}", ImageName, currentDirection.ToString().ToLowerInvariant()));
                this.RequestRedraw();
            }
        }

        /// <summary>
        /// Update the position and image to reflect the amount of time that has elapsed.
        /// </summary>
        /// <param name="elapsedTime"></param>
        public void Update(float elapsedTime)
        {
            if (imageSet != null)
            {
                this.elapsedTime += elapsedTime;
                // Movement and frame change both wait for the delay. Leftover time is dropped when
                // elapsedTime resets, and each tick moves Path.Step pixels however long the tick
                // was.
                if (this.elapsedTime >= delay)
                {
                    // The position is moved before the image is fetched, so the image name uses
                    // the heading GetPoint has just set.
                    this.Position = this.GetPoint();
                    image = imageSet.GetImage(string.Format("{0}{1}{2}", imageName, currentDirection.ToString().ToLowerInvariant(), imageNumber++));
                    // The post-increment with this reset cycles the frames; with Frames at 3 they
                    // run 1, 2, 3, 1.
                    if (imageNumber > Frames) { imageNumber = 1; }
                    this.RequestRedraw();
                    this.elapsedTime = 0;
                }
            }
        }

        private float CalculateHypothenuse(Point p1, Point p2)
        {
            // Straight-line distance between the two points, used to turn a pixel step into a
            // fraction of the segment.
            return Convert.ToSingle(Math.Sqrt(Math.Pow(p2.X - p1.X, 2) + Math.Pow(p2.Y - p1.Y, 2)));
        }

        private PointF GetPoint()
        {
            if (Path != null && Path.Points.Count > 1)
            {
                // A finished walk stays where it ended.
                if (step >= Path.Points.Count)
                {
                    return this.Position;
                }
                // This check runs before moving and compares last tick's position with nextPoint,
                // so the corner reached at pathStep 1 is left on the following tick.
                this.ChangeToNextSide();
                // Passing the last point raises the completion event once; the object stays there.
                if (step >= Path.Points.Count)
                {
                    this.OnAnimationCompleted(this, new EventArgs());
                    return this.Position;
                }

                float len = this.CalculateHypothenuse(prevPoint, nextPoint);
                // Example: a segment from (0,0) to (30,40) has length 50, so a Path.Step of 10
                // adds 0.2 per tick and passes (6,8), (12,16) and on to (30,40). The clamp to 1
                // keeps the object from going past nextPoint.
                pathStep += Path.Step / len;
                pathStep = pathStep > 1 ? 1 : pathStep;

                float x = (nextPoint.X - prevPoint.X) * pathStep + prevPoint.X;
                float y = (nextPoint.Y - prevPoint.Y) * pathStep + prevPoint.Y;
                
                // Math.Round rounds halves to even, so 2.5 becomes 2, and the result holds
                // whole-pixel values.
                PointF point = new PointF(Convert.ToInt32(Math.Round(x)), Convert.ToInt32(Math.Round(y)));

                // Position still holds last tick's value here, so this switches segments only if
                // that value already meets the new nextPoint; in that case the tick lands on the
                // segment's start.
                if (this.ChangeToNextSide())
                {
                    point = new PointF(prevPoint.X, prevPoint.Y);
                }

                // Compares prevPoint with the new point, which has the segment's own heading
                // unless the two are equal, and then the heading is kept.
                this.GetCurrentDirection(prevPoint, point);
                Console.WriteLine(point.ToString());
                return point;
            }

            // Without a path of at least two points, every update moves the object to the origin.
            return new PointF(0, 0);
        }

        /// <summary>
        /// Returns true only when it has moved on to a new segment.
        /// </summary>
        private bool ChangeToNextSide()
        {
            // Each heading tests whether both coordinates have reached nextPoint in its direction
            // of travel: heading WE from (0,0) to (30,40), a position of (30,40) passes.
            switch (currentDirection)
            {
                case Direction.WE:
                    {
                        if (this.Position.Y >= nextPoint.Y && this.Position.X >= nextPoint.X)
                        {
                            this.SetPrevandNextPoint();
                            return true;
                        }
                        break;
                    }
                case Direction.SN:
                    {
                        if (this.Position.Y <= nextPoint.Y && this.Position.X >= nextPoint.X)
                        {
                            this.SetPrevandNextPoint();
                            return true;
                        }
                        break;
                    }
                case Direction.NS:
                    {
                        if (this.Position.Y >= nextPoint.Y && this.Position.X <= nextPoint.X)
                        {
                            this.SetPrevandNextPoint();
                            return true;
                        }
                        break;
                    }
                case Direction.EW:
                    {
                        if (this.Position.Y <= nextPoint.Y)
                        {
                            if (this.Position.X <= nextPoint.X)
                            {
                                this.SetPrevandNextPoint();
                                return true;
                            }
                        }
                        break;
                    }
                default:
                    {
                        // Before the walk starts: it starts at the path's first point.
                        this.SetPrevandNextPoint();
                        // This is the only branch that sets Position itself; otherwise Update
                        // applies the point GetPoint returns.
                        this.Position = prevPoint;
                        return true;
                    }
            }

            return false;
        }

        private void SetPrevandNextPoint()
        {
            // The counter moves first, so points step-1 and step form the new segment, and a
            // counter at Points.Count ends the walk.
            step += 1;
            if (step >= path.Points.Count)
            {
                prevPoint = new Point(0, 0);
                nextPoint = new Point(0, 0);
                return;
            }

            prevPoint = path.Points[step - 1];
            nextPoint = path.Points[step];
            pathStep = 0;

            // Each segment sets its direction as it starts, so the corner check that follows in
            // GetPoint reads the new segment's heading.
            GetCurrentDirection(prevPoint, nextPoint);
        }

        private void GetCurrentDirection(PointF prev, PointF next)
        {
            // Equal points keep the previous heading, so the image name does not change on a
            // zero-length move.
            if (next == prev)
                return;

            // Ties count toward the non-negative side: from (10,10) to (10,5), X is equal and Y
            // falls, so the heading is SN.
            if (next.X >= prev.X)
            {
                if (next.Y >= prev.Y)
                    currentDirection = Direction.WE;
                else
                    currentDirection = Direction.SN;
            }
            else if (next.Y >= prev.Y)
            {
                currentDirection = Direction.NS;
            }
            else
            {
                currentDirection = Direction.EW;
            }
        }

        public void Redraw(float z)
        {
            // Lets an owner draw the current image at a z it chooses, outside the normal draw
            // pass.
            this.DrawSelf(z);
        }

        /// <summary>
        /// Trigger the widget to draw itself.
        /// </summary>
        /// <param name="z">Z value to be used when rendering objects of this
        /// type.</param>
        protected override void DrawSelf(float z)
        {
            if (image != null)
            {
                image.Draw(PixelRect, z, PixelRect, Sollano.Framework.UI.ColourRect.White);
            }
        }

        private void OnAnimationCompleted(object sender, EventArgs e)
        {
            // The event is raised only when it has subscribers.
            if (AnimationCompleted != null)
            {
                AnimationCompleted(sender, e);
            }
        }
    }
}
