namespace GameSparks.Platforms
{
    /// <summary>
    /// Handle to a controlled web socket.
    /// </summary>
    public interface IControlledWebSocket : IGameSparksWebSocket
    {

        /// <summary>
        /// The Id of the web socket
        /// </summary>
        int SocketId { get; }

        /// <summary>
        /// Triggers the onClose call back for this web socket
        /// </summary>
        void TriggerOnClose();

        /// <summary>
        /// Triggers the onOpen call back for this web socket
        /// </summary>
        void TriggerOnOpen();

        /// <summary>
        /// Triggers the onError call back for this web socket
        /// </summary>
        void TriggerOnError(string message);

        /// <summary>
        /// Triggers the onMessage call back for this web socket
        /// </summary>
        void TriggerOnMessage(string message);

        /// <summary>
        /// This should be called frequently to generate callbacks.
        /// </summary>
        bool Update();


    }
}
