namespace PlayerActState
{
    /// <summary>
    /// Screen effect requests for EffPanel.StartFIFO (1 fade in and 2 fade out are passed as
    /// numbers by their callers).
    /// </summary>
    public static class plFIFOType
    {
        // Blinks blinkCount times, then stays dark: the start of a battle.
        public const int BTL_START = 3;
    }
}
