/*
 * Keeps a registry of immutable RGB colours so that each channel triple maps to one shared
 * instance. The static constructor creates eight named colours and adds them to the list. Of scans
 * that list for matching channels; if none matches, it creates an unnamed colour and appends it,
 * so later calls with the same values get the same object. ToString shows the name, or "r;g;b" for
 * unnamed colours, and ToSystemColor converts to a System.Drawing colour.
 */
using System.Collections.Generic;
using System.Drawing;

namespace Authentic.Drawing
{
    public class Color
    {
        #region Known Colors

        /// <summary>
        /// Of searches this list in insertion order. It holds the eight named colours, gains one
        /// entry for each new triple Of sees, and nothing removes entries.
        /// </summary>
        private static List<Color> _colors;
        static Color()
        {
            _colors = new List<Color>();
            Black = new Color(0, 0, 0, "Black");
            White = new Color(255, 255, 255, "White");
            Red = new Color(255, 0, 0, "Red");
            Green = new Color(0, 128, 0, "Green");
            Lime = new Color(0, 255, 0, "Lime");
            Blue = new Color(0, 0, 255, "Blue");
            Pink = new Color(255, 192, 203, "Pink");
            Yellow = new Color(255, 255, 0, "Yellow");
            // Adding the named colours here makes Of(255, 0, 0) return Red itself, with its name,
            // rather than a new unnamed colour.
            _colors.Add(Black);
            _colors.Add(White);
            _colors.Add(Red);
            _colors.Add(Lime);
            _colors.Add(Green);
            _colors.Add(Blue);
            _colors.Add(Pink);
            _colors.Add(Yellow);
        }
        public static Color Black { get; }
        public static Color White { get; }
        public static Color Red { get; }
        public static Color Green { get; }
        public static Color Lime { get; }
        public static Color Blue { get; }
        public static Color Pink { get; }
        public static Color Yellow { get; }
        #endregion

        private Color(byte red, byte green, byte blue, string commonName = null)
        {
            Name = commonName;
            RedIntensity = red;
            GreenIntensity = green;
            BlueIntensity = blue;
            // Only the named colours of the registry are common; those created by Of are not.
            IsCommon = commonName != null;
        }

        public static Color Of(byte red, byte green, byte blue)
        {
            foreach(Color c in _colors)
                if (c.RedIntensity == red && c.GreenIntensity == green && c.BlueIntensity == blue)
                {
                    return c;
                }
            Color _color = new Color(red, green, blue);
            _colors.Add(_color);
            return _color;
        }

        public string Name { get; }
        public bool IsCommon { get; } = false;

        public byte RedIntensity { get;  }
        public byte GreenIntensity { get; }
        public byte BlueIntensity { get; }
        public override string ToString()
        {
            // Only colours created by Of lack a name, so Of(10, 20, 30) prints "10;20;30" while
            // Of(255, 255, 0) prints "Yellow".
            if (string.IsNullOrEmpty(this.Name))
            {
                return RedIntensity.ToString() + ";" + GreenIntensity.ToString() + ";" + BlueIntensity.ToString();
            }
            else
            {
                return Name;
            }
        }

        public System.Drawing.Color ToSystemColor()
        {
        	// The three-argument FromArgb gives a fully opaque colour (alpha 255).
        	return System.Drawing.Color.FromArgb(RedIntensity, GreenIntensity, BlueIntensity);
        }
    }
}
