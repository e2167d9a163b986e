/*
 * Presents a RegionModel as a selectable option. Text and IsSelected read through to the model,
 * and IsSelected writes back to it.
 */
using Common.ViewModels;
using NordaTia.Models.Profile;
using NordaTia.ViewModels.MyProfile;

namespace NordaTia.ViewModels.ManageAddress
{
    public class RegionItemViewModel : BaseViewModel, IOptionItem
    {
        public RegionModel Model { get; set; }

        public string Text => Model?.Name;

        public bool IsSelected
        {
            get => Model?.IsSelected ?? false;
            set
            {
                // Without a model, setting IsSelected is ignored and reading it returns false;
                // notification fires only on a real change.
                if (Model != null && Model.IsSelected != value)
                {
                    Model.IsSelected = value;
                    OnPropertyChanged(nameof(IsSelected));
                }
            }
        }

        public bool IsHighlighted => false;
    }
}
