namespace GameSparks.Platforms
{
    /// <summary>
    /// Handle to an outstanding timer request.
    /// </summary>
    public interface IControlledTimer : IGameSparksTimer
    {
        /// <summary>
        /// Update the time remaining on the request.
        /// </summary>
        /// <remarks>
        /// 1 tick = 1 millisecond
        /// 
        /// Called by the game in the main loop with the number of ticks remaining before the callback should be activated.
        /// When the ticks remaining is less than or equal to zero, the callback function should be triggered.
        /// </remarks>
        void Update(long ticks);

    }
}
