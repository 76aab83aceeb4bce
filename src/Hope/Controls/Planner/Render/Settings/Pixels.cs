/*
 * Caches solid-colour bitmaps so each is drawn only once per instance: a 3x3 bitmap per colour,
 * and a bitmap of any size per colour and size pair. Repeat calls return the same Bitmap object,
 * which stays held by the cache.
 */
using System.Collections.Generic;
using System.Drawing;

namespace Dradavex.Hope.Controls.Planner.Render.Settings
{
    public class Pixels
    {
        private readonly Dictionary<Color, Bitmap> _pixels = new Dictionary<Color, Bitmap>();
        private readonly Dictionary<string, Bitmap> _bitmaps = new Dictionary<string, Bitmap>();

        public Bitmap GetBitmap(Color c)
        {
            if (!_pixels.ContainsKey(c)) Create(c);
            return _pixels[c];
        }

        public Bitmap GetBitmap(Color c, Size s)
        {
            // The key joins the colour and size texts, e.g. Color.Red with 4x2 gives "Color
            // [Red]{Width=4, Height=2}".
            string name = c + s.ToString();
            if (!_bitmaps.ContainsKey(name))
            {
                var b = new Bitmap(s.Width, s.Height);
                using (Graphics graphics = Graphics.FromImage(b))
                    graphics.Clear(c);
                _bitmaps.Add(name, b);
            }
            return _bitmaps[name];
        }

        private void Create(Color c)
        {
            // Per-colour bitmaps are fixed at 3 by 3 pixels; other sizes go through the sized
            // overload.
            var b = new Bitmap(3,3);
            using (Graphics graphics = Graphics.FromImage(b))
                graphics.Clear( c);
            _pixels.Add(c, b);
        }
    }
}
