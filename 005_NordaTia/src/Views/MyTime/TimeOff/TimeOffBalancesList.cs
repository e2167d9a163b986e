/*
 * Shows time-off balance rows as a vertical list that starts collapsed to three rows with a "See
 * more" label and expands to show every row. Setting ItemsSource or switching IsExpanded to true
 * triggers ReBuildList, which clears the children and recreates one TimeOffBalanceItemView per
 * view model. Tapping the label sets IsExpanded, and the two-way binding carries that back to the
 * bound source.
 */
using Common.Helpers;
using Common.UI.Extensions;
using NordaTia.ViewModels.MyTime;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

using APP = NordaTia.Resources.AppResources;
using ML = NordaTia.Resources.Multilingual;

namespace NordaTia.Views.MyTime.TimeOff
{
    public class TimeOffBalancesList : StackLayout
    {
        /// <summary>
        /// Public so other views can line up their content with the rows and the "See more" label.
        /// </summary>
        public const int ContentHorizontalPadding = 16;
        /// <summary>
        /// Number of rows shown while collapsed, and also the count a list must exceed before it is
        /// truncated.
        /// </summary>
        private const int NumberOfDefaultVisibleItems = 3;

        public TimeOffBalancesList()
        {
            Spacing = 0;
            BackgroundColor = Color.White;
        }

        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public bool IsExpanded
        {
            get => (bool)GetValue(IsExpandedProperty);
            set => SetValue(IsExpandedProperty, value);
        }

        /// <summary>
        /// Runs from the "See more" tap; with the two-way IsExpanded binding the expanded state is
        /// written back to the bound source.
        /// </summary>
        public void OnShowMoreCommand()
        {
            IsExpanded = true;
        }

        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            // Only a change to true rebuilds; setting IsExpanded back to false leaves the current
            // children as they are.
            if (propertyName == IsExpandedProperty.PropertyName)
            {
                if (IsExpanded)
                {
                    ReBuildList();
                }
            }
            else if (propertyName == ItemsSourceProperty.PropertyName)
            {
                ReBuildList();
            }
        }

        /// <summary>
        /// Rebuilds from scratch each time, so earlier rows and any "See more" label are removed
        /// before new ones are added.
        /// </summary>
        private void ReBuildList()
        {
            Children.Clear();

            // Only a sequence of TimeOffBalanceItemViewModel is rendered; null or any other
            // sequence type leaves the list empty.
            if (ItemsSource is IEnumerable<TimeOffBalanceItemViewModel> items)
            {
                // Materialised once so the count check and the index access below enumerate the
                // source a single time.
                var allItems = items.ToList();
                if (allItems.Any())
                {
                    // With 5 items and collapsed, rows 0 to 2 are added followed by the label;
                    // with 3 items, or once expanded, every row is added.
                    if (allItems.Count > NumberOfDefaultVisibleItems && !IsExpanded)
                    {
                        for (int i = 0; i < NumberOfDefaultVisibleItems; i++)
                        {
                            AddItem(allItems[i]);
                        }

                        Children.Add(BuildSeeMoreLabel());
                    }
                    else
                    {
                        foreach (var itemViewModel in allItems)
                        {
                            AddItem(itemViewModel);
                        }

                        // The cast holds because every child in this branch is an item view, and
                        // Last cannot fail because the list is non-empty; hiding the final
                        // separator leaves no line under the last row.
                        var last = (TimeOffBalanceItemView)Children.Last();
                        last.HideSeparator();
                    }
                }
            }
        }

        private Label BuildSeeMoreLabel()
        {
            var label = new Label
            {
                HeightRequest = APP.Constants.RowHeight,
                Margin = new Thickness(ContentHorizontalPadding, 0),
                VerticalTextAlignment = TextAlignment.Center,
                Text = ML.Labels.SeeMore,
                GestureRecognizers =
                {
                    new TapGestureRecognizer
                    {
                        Command = new Command(OnShowMoreCommand)
                    }
                }
            };
            label.SetStyle(APP.Styles.MyTime.TimeOffBalanceSeeMoreLabelStyle);
            return label;
        }

        private void AddItem(TimeOffBalanceItemViewModel itemViewModel)
        {
            var view = new TimeOffBalanceItemView
            {
                ViewModel = itemViewModel
            };

            Children.Add(view);
        }

        public static readonly BindableProperty ItemsSourceProperty =
           BindingHelper.Create<TimeOffBalancesList, IEnumerable>(nameof(ItemsSource));

        public static readonly BindableProperty IsExpandedProperty =
            BindingHelper.Create<TimeOffBalancesList, bool>(nameof(IsExpanded), false, defaultBindingMode: BindingMode.TwoWay);
    }
}
