using System;
using System.Collections.Generic;

namespace ViralPicsDorronor.FBJeetLib
{
    /// <summary>
    /// How a page's quote is drawn on a photo before it is posted. The quotes themselves are kept
    /// here too, so they are saved with the page.
    /// </summary>
    [Serializable]
    public class PhotoSettings
    {
        public string FontName = "Arial";
        public float FontSize = 24;
        public int FontColor = -1;
        /// <summary>ARGB of the band behind the text; alpha 0 draws none.</summary>
        public int BackColor = unchecked((int)0x80000000);
        /// <summary>0 top, 1 middle, 2 bottom.</summary>
        public int Position = 2;
        public List<string> Quotes = new List<string>();
    }
}
