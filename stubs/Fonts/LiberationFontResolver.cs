// Stand-in for the Windows fonts on Linux (not part of the program): serves Debian's
// fonts-liberation files for "Arial", which the report draws with. Tests set it as
// GlobalFontSettings.FontResolver before the first font is made.
using System.IO;
using PdfSharp.Fonts;

namespace ValdeMex.Tests
{
    public class LiberationFontResolver : IFontResolver
    {
        private const string Ordner = "/usr/share/fonts/truetype/liberation/";

        public FontResolverInfo ResolveTypeface(string familyName, bool bold, bool italic)
        {
            return new FontResolverInfo(bold ? "LiberationSans-Bold" : "LiberationSans-Regular");
        }

        public byte[] GetFont(string faceName)
        {
            return File.ReadAllBytes(Ordner + faceName + ".ttf");
        }
    }
}
