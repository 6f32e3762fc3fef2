/*
 * Defines shared WPF colors from byte channel values.
 */
using System.Windows.Media;

namespace Service.CommonConstants
{
    static public class CommonParams
    {
        /// <summary>
        /// FromRgb sets alpha to 255, so these five colors are fully opaque.
        /// </summary>
        static public readonly Color COLOR_WHITE         = Color.FromRgb(255, 255, 255);
        static public readonly Color COLOR_SEMIWHITE     = Color.FromRgb(251, 251, 251);
        static public readonly Color COLOR_GRAY          = Color.FromRgb(110, 110, 110);
        static public readonly Color COLOR_RED           = Color.FromRgb(255, 51, 51);
        static public readonly Color COLOR_GREEN         = Color.FromRgb(6, 176, 37);

        // Color with transparency
        static public readonly Color COLOR_TRANS_SEMIWHITE = Color.FromArgb(251, 0, 0, 0);
        /// <summary>
        /// FromArgb takes alpha first, so the first argument here is the opacity and the three
        /// zeros that follow are the red, green and blue channels.
        /// </summary>
        static public readonly Color COLOR_TRANS_GRAY = Color.FromArgb(110, 0, 0, 0);
    }
}
