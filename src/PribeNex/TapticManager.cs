namespace PribeNex
{
    /// <summary>
    /// Hands taptic feedback to the phone's haptics. Callers check IsSupported first.
    /// </summary>
    public static class TapticManager
    {
        public static bool IsSupported()
        {
            return Haptics.TapticEngine.IsSupported();
        }

        public static void Selection()
        {
            Haptics.TapticEngine.Selection();
        }

        public static void Impact(ImpactFeedback feedback)
        {
            Haptics.TapticEngine.Impact(feedback.ToString());
        }

        public static void Notification(NotificationFeedback feedback)
        {
            Haptics.TapticEngine.Notification(feedback.ToString());
        }
    }
}
