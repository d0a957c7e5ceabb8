/*
 * Converts angles in degrees to radians; 180 gives π.
 */
using System;

namespace NsbMath
{
    public static class Trig
    {
        public static double ToRadians(double degrees)
        {
            return degrees * Math.PI / 180;
        }
    }
}
