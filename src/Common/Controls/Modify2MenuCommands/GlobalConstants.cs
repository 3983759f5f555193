/*
 * Holds three text constants for location mark labels, and an Orientation enum of eight compass
 * directions plus INVALID.
 */
namespace PelreLia.Revit.BID.LorroZo.Common.Controls.Modify2MenuCommands
{
    public static class FramingLocationGlobalConstants
    {
        public const string FramingLocationMark = "Location Mark";
        public const string FramingStartLocationMark = "Start Location Mark";
        public const string FramingEndLocationMark = "End Location Mark";
    }

    public enum Orientation
    {
        N,
        NW,
        W,
        SW,
        S,
        SE,
        E,
        NE,
        INVALID
    }
}
