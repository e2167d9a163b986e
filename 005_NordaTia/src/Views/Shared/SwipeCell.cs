/*
 * A swipeable list cell whose swipe areas hold action buttons from its view model: one optional
 * action on the left and any number on the right. AddBindings ties LeftAction, RightActions and
 * the tap command to the SwipeCellViewModel. When either action property changes,
 * OnPropertyChanged rebuilds that side and sets its reveal width from the per-button width. Each
 * button closes the slide menu before running its action's command, and the top and bottom
 * separators start hidden and follow HasTopSeparator and HasBottomSeparator.
 */
using System.Collections.Generic;
using System.Linq;
using Common.Helpers;
using Common.Infrastructure;
using Common.Infrastructure.Extensions;
using Common.UI.CustomControls;
using NordaTia.CustomControls;
using NordaTia.Resources;
using NordaTia.ViewModels.Shared;
using Xamarin.Forms;

using Enum = System.Enum;

namespace NordaTia.Views.Shared
{
    using Core.Extensions;

    public class SwipeCell<TViewModel> : SwipeableCell where TViewModel : SwipeCellViewModel
    {
        public static readonly BindableProperty LeftActionProperty = BindingHelper.Create<SwipeCell<TViewModel>, ContextActionViewModel>(nameof(LeftAction));
        public static readonly BindableProperty RightActionsProperty = BindingHelper.Create<SwipeCell<TViewModel>, IList<ContextActionViewModel>>(nameof(RightActions), new List<ContextActionViewModel>());
        public static readonly BindableProperty HasTopSeparatorProperty = BindingHelper.Create<SwipeCell<TViewModel>, bool>(nameof(HasTopSeparator), false, HasTopSeparatorChanged);
        public static readonly BindableProperty HasBottomSeparatorProperty = BindingHelper.Create<SwipeCell<TViewModel>, bool>(nameof(HasBottomSeparator), false, HasBottomSeparatorChanged);

        private StackLayout _rightActionsLayout;

        /// <summary>
        /// Every action button has this width (100 or 135, chosen by OnDevice), and both reveal
        /// widths are multiples of it.
        /// </summary>
        private static int MenuItemWidth => 100.OnDevice(135);

		public View View
		{
			get => RootLayout;
			set => RootLayout = value;
		}

        /// <summary>
        /// Null when the binding context is absent or is not a TViewModel.
        /// </summary>
        protected TViewModel ViewModel => BindingContext as TViewModel;

        public ContextActionViewModel LeftAction
        {
            get => (ContextActionViewModel)GetValue(LeftActionProperty);
            set => SetValue(LeftActionProperty, value);
        }
        public IList<ContextActionViewModel> RightActions
        {
            get => (IList<ContextActionViewModel>)GetValue(RightActionsProperty);
            set => SetValue(RightActionsProperty, value);
        }

        public bool HasTopSeparator
        {
            get => (bool)GetValue(HasTopSeparatorProperty);
            set => SetValue(HasTopSeparatorProperty, value);
        }
        public bool HasBottomSeparator
        {
            get => (bool)GetValue(HasBottomSeparatorProperty);
            set => SetValue(HasBottomSeparatorProperty, value);
        }

        protected override void Initialize()
        {
            base.Initialize();

            _rightActionsLayout = new StackLayout { Orientation = StackOrientation.Horizontal, Spacing = SeparatorView.DefaultSize };
            TopSeparator = new SeparatorView(SeparatorView.Orientation.Horizontal) { IsVisible = false };
            BottomSeparator = new SeparatorView(SeparatorView.Orientation.Horizontal) { IsVisible = false };
        }

        protected override void BuildLayout()
        {
            base.BuildLayout();

            RightLayout = _rightActionsLayout;
        }

        protected override void AddBindings()
        {
            base.AddBindings();

            this.SetBinding(LeftActionProperty, nameof(ViewModel.LeftAction));
            this.SetBinding(RightActionsProperty, nameof(ViewModel.RightActions));
            this.SetBinding(TapCommandProperty, nameof(ViewModel.TapCommand));
        }

        protected override void RemoveBindings()
        {
            base.RemoveBindings();

            RemoveBinding(TapCommandProperty);
            RemoveBinding(RightActionsProperty);
            RemoveBinding(LeftActionProperty);
        }

        /// <summary>
        /// Runs for every property change; only the two action properties lead to a rebuild,
        /// whether the new value came from a binding or from a direct set.
        /// </summary>
        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            if (propertyName == RightActionsProperty.PropertyName)
                SetRightActions();
            else if (propertyName == LeftActionProperty.PropertyName)
				SetLeftAction();
        }

        /// <summary>
        /// Relies on the separators created in Initialize; the new value is copied straight to the
        /// separator's visibility.
        /// </summary>
        private static void HasTopSeparatorChanged(SwipeCell<TViewModel> cell, bool oldValue, bool newValue)
        {
            cell.TopSeparator.IsVisible = newValue;
        }

        private static void HasBottomSeparatorChanged(SwipeCell<TViewModel> cell, bool oldValue, bool newValue)
        {
            cell.BottomSeparator.IsVisible = newValue;
        }

        private void SetRightActions()
        {
            _rightActionsLayout.Children.Clear();

            if (RightActions != null)
            {
                _rightActionsLayout.Children.AddRange(RightActions.Select(CreateActionView));

                // Example: two actions with a button width of 100 reveal 200 units; an empty list
                // clears the buttons and gives 0.
                RightLayoutWidth = RightActions.Count * MenuItemWidth;
			}
            else
                RightLayoutWidth = 0;
        }

        private void SetLeftAction()
        {
            // No left action means no left layout and a reveal width of 0; otherwise the width of
            // one button.
            LeftLayout = LeftAction != null ? CreateActionView(LeftAction) : null;
            LeftLayoutWidth = LeftLayout != null ? MenuItemWidth : 0;
        }

        private ContentView CreateActionView(ContextActionViewModel viewModel)
        {
            // The command is read once here, so this button does not see a later change to the
            // action view model's Command until the actions are rebuilt.
            var command = viewModel.Command;
            var actionCommand = new ThreadSafeCommand(p =>
            {
                // The slide menu is closed before the action's command runs; with a null command
                // the tap only closes the menu.
                HideSlideMenu(false);
                command?.Execute(p);
            });

			var view = new ContentView
			{
				Content = new ExtendedLabel
                {
                    AutomationId = GetType().Name + "_" + viewModel.Text,
                    Margin = new Thickness(4.DeviceValue(), 0),
					HorizontalTextAlignment = TextAlignment.Center,
					VerticalTextAlignment = TextAlignment.Center,
                    Text = viewModel.Text,
                    LineBreakMode = LineBreakMode.WordWrap,
                    MaxRowsCount = 2,

					Style = AppResources.Styles.ActionLabelStyle
				},
                WidthRequest = MenuItemWidth,
				BackgroundColor = viewModel.Color,
                GestureRecognizers = { new TapGestureRecognizer { Command = actionCommand, CommandParameter = viewModel.CommandParameter } }
			};

            return view;
        }
	}
}
