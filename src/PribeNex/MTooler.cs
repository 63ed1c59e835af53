/*
 * Declares notification outcome and impact strength enums, each valued from zero.
 */
namespace PribeNex
{
    public enum NotificationFeedback
    {
        Success, Warning, Error
    }
    public enum ImpactFeedback
    {
        Light, Medium, Heavy
    }
}
