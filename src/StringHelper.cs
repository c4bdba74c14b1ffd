using System;
using System.Globalization;

namespace SydaTia.Game
{
    public static class StringHelper
    {
        private static readonly string[] m_Units = { "", "K", "M", "B", "T", "aa", "ab", "ac", "ad", "ae" };

        /// <summary>
        /// Short form of a number: up to three significant digits and a unit, e.g. 950, 1.25K,
        /// 12.5M. Values below 10 keep one decimal when they have one.
        /// </summary>
        public static string MinifyFormat(double value)
        {
            int unit = 0;
            double abs = Math.Abs(value);
            while (abs >= 1000 && unit < m_Units.Length - 1)
            {
                abs /= 1000;
                unit++;
            }
            string format = abs >= 100 || (unit == 0 && abs >= 10) ? "0" : (abs >= 10 ? "0.#" : "0.##");
            return (value < 0 ? "-" : "") + abs.ToString(format, CultureInfo.InvariantCulture) + m_Units[unit];
        }
    }
}
