/*
 * Option cell content that can add and later remove its bindings.
 */
namespace Common.UI.Views.Master.OptionCells
{
    public interface IOptionCellContent
    {
        void AddBindings();

        void RemoveBindings();
    }
}
