/*
 * An RGB colour held as three plain int channels with no range check, plus a set of named presets
 * written as hex bytes.
 */
namespace AddictionFree.Model
{
    public class CustomColor
    {
        public int Red { get; set; }
        public int Green { get; set; }
        public int Blue { get; set; }

        /// <summary>
        /// The presets are public static fields that are not readonly, and their channel setters
        /// are public, so a change to a channel on a preset is seen by every piece of code that
        /// uses that preset. As a worked value, DarkBlue's bytes 0x21, 0x23 and 0x3D are 33, 35 and
        /// 61 in decimal.
        /// </summary>
        public static CustomColor DarkBlue = new CustomColor() { Red = 0x21, Green = 0x23, Blue = 0x3D };
        public static CustomColor DarkPink = new CustomColor() { Red = 0xFA, Green = 0x2D, Blue = 0x65 };
        public static CustomColor MediumPink = new CustomColor() { Red = 0xFF, Green = 0x58, Blue = 0x82 };
        public static CustomColor LightPink = new CustomColor() { Red = 0xFF, Green = 0x91, Blue = 0xB0 };
        public static CustomColor LightGreen = new CustomColor() { Red = 0x45, Green = 0xDB, Blue = 0x5E };
        public static CustomColor DarkGray = new CustomColor() { Red = 0x1F, Green = 0x25, Blue = 0x2C };
        public static CustomColor MediumGray = new CustomColor() { Red = 0x31, Green = 0x34, Blue = 0x4C };
        public static CustomColor LightGray = new CustomColor() { Red = 0x73, Green = 0x99, Blue = 0x9F };
        public static CustomColor LightBlue = new CustomColor() { Red = 0x66, Green = 0xCC, Blue = 0xFF };
        public static CustomColor Brown = new CustomColor() { Red = 0x85, Green = 0x62, Blue = 0x76 };
    }
}
