namespace MarketConstants
{
    /// <summary>
    /// Channel names for SoundManager5.PlaySystem; SYS holds the system sounds of the UI parts.
    /// </summary>
    public static class SE
    {
        public static class SYS
        {
            /// <summary>
            /// Click, enter and exit sounds of buttons (coreExpanderBase).
            /// </summary>
            public const string Disc5 = "Disc5";
        }
    }
}
