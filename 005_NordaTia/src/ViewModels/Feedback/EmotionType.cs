/*
 * Feedback emotion scale, numbered 0 to 3, with None as the default.
 */
namespace NordaTia.ViewModels.Feedback
{
    public enum EmotionType
    {
        None = 0,
        Sad = 1,
        Neutral = 2,
        Happy = 3
    }
}
