/*
 * Selectable option: the text and highlight are read-only, and only the selection can be set.
 */
namespace NordaTia.ViewModels.MyProfile
{
    public interface IOptionItem
    {
        string Text { get; }
        bool IsSelected { get; set; }
        bool IsHighlighted { get; }
    }
}
