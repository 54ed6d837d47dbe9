/*
 * Holds a piecewise-linear curve read from a "points" array and evaluates it at any x, holding the
 * end values outside the points.
 */
using System.Collections;
using System.Collections.Generic;

namespace EB.Sparx
{
    /// <summary>
    /// A curve the server tunes: points ({"x", "y"}) joined by straight lines, flat before the
    /// first and after the last.
    /// </summary>
    public class CurveData
    {
        private readonly List<KeyValuePair<float, float>> _points = new List<KeyValuePair<float, float>>();

        public CurveData(Hashtable data)
        {
            foreach (var point in Dot.Array("points", data))
            {
                _points.Add(new KeyValuePair<float, float>(Dot.Single("x", point, 0f), Dot.Single("y", point, 0f)));
            }
            // Sorted by x so that CalculateValue can find the segment with one scan from the left.
            _points.Sort((a, b) => a.Key.CompareTo(b.Key));
        }

        public float CalculateValue(float x)
        {
            if (_points.Count == 0)
            {
                return 0f;
            }
            if (x <= _points[0].Key)
            {
                return _points[0].Value;
            }
            for (int i = 1; i < _points.Count; ++i)
            {
                var a = _points[i - 1];
                var b = _points[i];
                if (x <= b.Key)
                {
                    // Reached only with a.Key < x <= b.Key, so the divisor is positive; for points
                    // (0,0) and (10,100), x=5 gives 0 + 100*5/10 = 50.
                    return a.Value + (b.Value - a.Value) * (x - a.Key) / (b.Key - a.Key);
                }
            }
            return _points[_points.Count - 1].Value;
        }
    }
}
