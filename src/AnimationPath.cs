/*
 * Holds the data for one animation path: a name, a group number, delay and step values, two
 * draw-order switches and a list of points. Each value is a plain read-write property over a
 * private field.
 */
using System.Collections.Generic;
using System.Drawing;

namespace Sollano.WBM.Controls
{
    public class AnimationPath
    {
        string name;
        int group;
        float delay;
        float step;
        bool drawInFront;
        bool drawInFrontOfCars;

        public List<Point> Points = new List<Point>();

        public AnimationPath(string name, int group, float delay, float step,
            bool drawInFront, bool drawInFrontOfCars, List<Point> points)
        {
            Name = name;
            Group = group;
            // Stores the caller's list itself rather than a copy, so later changes to that list
            // show up in Points.
            Points = points;
            Delay = delay;
            Step = step;
            DrawInFront = drawInFront;
            DrawInFrontOfCars = drawInFrontOfCars;
        }

        public string Name { get { return name; } set { name = value; } }
        public int Group { get { return group; } set { group = value; } }
        public float Delay { get { return delay; } set { delay = value; } }
        public float Step { get { return step; } set { step = value; } }
        public bool DrawInFront { get { return drawInFront; } set { drawInFront = value; } }
        public bool DrawInFrontOfCars { get { return drawInFrontOfCars; } set { drawInFrontOfCars = value; } }
    }
}
