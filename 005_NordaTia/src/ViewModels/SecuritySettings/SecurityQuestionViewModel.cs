/*
 * Shows the security questions for one slot and records the pick with ProfileService. Each
 * question's Model.Order says which slot holds it: 0 means none, any other value is the slot
 * number. QuestionItemViewModel maps that to selected or highlighted for the page's CurrentOrder.
 * SelectOption moves the current slot to the tapped question, PopulateDataAsync rebuilds the items
 * and reapplies a pending pick, and Save sends the chosen id with the slot.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Common.Analytics;
using Common.Resources.Multilingual;
using Core.Extensions;
using NordaTia.Infrastructure.Extensions;
using NordaTia.Models.Profile;
using NordaTia.Resources.Multilingual;
using NordaTia.ViewModels.MyProfile;

namespace NordaTia.ViewModels.SecuritySettings
{
    public class QuestionItemViewModel : Common.ViewModels.BaseViewModel, IOptionItem
    {
        public SecuirityQuestionModel Model { get; set; }

        public int CurrentOrder { get; set; }

        public string Text => Model?.Text;

        public bool IsSelected
        {
            get => (Model?.Order ?? 0) == CurrentOrder;
            set
            {
                // The chain reads (Order == CurrentOrder) != value, so it writes only on a real
                // change: true stores CurrentOrder, and false frees the question with 0.
                if (Model != null && Model.Order == CurrentOrder != value)
                {
                    Model.Order = value ? CurrentOrder : 0;
                    OnPropertyChanged(nameof(IsSelected));
                }
            }
        }

        /// <summary>
        /// Example: on slot 2, a question with Order 1 is highlighted and cannot be picked.
        /// </summary>
        public bool IsHighlighted => (Model?.Order ?? 0) == 0 ? false : Model?.Order != CurrentOrder;
    }

    [AnalyticsPage("SecurityQuestion")]
    public class SecurityQuestionViewModel : BaseSelectViewModel
    {
        public virtual int CurrentOrder => 1;

        public SecurityQuestionViewModel()
        {
            PageTitle = Labels.SecurityQuestion;
        }

        public override void Save()
        {
            var selectedItem = Items.FirstOrDefault(x => (x as IOptionItem).IsSelected) as QuestionItemViewModel;
            if (selectedItem != null)
            {
                ProfileService.SelectSecurityQuestion(selectedItem.Model.Id, CurrentOrder);
            }
        }

        public override void SelectOption(object item)
        {
            var question = item as QuestionItemViewModel;
            // Null or highlighted items are ignored. Clearing the others only changes questions
            // holding this slot, so another slot's pick stays.
            if (!question?.IsHighlighted ?? false)
            {
                SelectedItemId = question.Model.Id;
                Items?.ForEach(x => (x as IOptionItem).IsSelected = (x as QuestionItemViewModel).Model.Id == SelectedItemId);
            }
        }


        protected override Task PopulateDataAsync()
        {
            var questions = ProfileService.GetSecuirityQuestions();
            if (SelectedItemId != NumberConstants.NegativeOne)
            {
                // Gives the chosen id this slot, frees any other question holding it, and leaves
                // the rest unchanged.
                questions.ForEach(x => x.Order = x.Order = x.Id == SelectedItemId ? CurrentOrder :
                   x.Order == CurrentOrder ? 0 : x.Order);
            }

            Items = new ObservableCollection<object>(questions.Select(x => new QuestionItemViewModel
            {
                CurrentOrder = CurrentOrder,
                Model = x
            }));

            return Task.CompletedTask;
        }
    }
}
