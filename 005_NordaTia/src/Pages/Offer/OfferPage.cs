/*
 * Builds a screen where the user writes a short message about one shift and submits it. The page
 * creates a shift info view, a message editor and a submit button, and stacks them so the button
 * sits below the content. The editor text is bound to the view model's Message and the button to
 * its SubmitCommand. The shift id, the skip flag and the action source live on the view model:
 * they arrive through the constructor or RestoreState, and SaveState writes them back out. The
 * view model is asked to PopulateData every time the page appears.
 */
using Common.Infrastructure.Extensions;
using Common.Infrastructure.PageRestore.Interfaces;
using static Common.Resources.AppResources;
using Common.UI.Converters;
using Common.UI.CustomControls;
using Common.UI.Extensions;
using NordaTia.CustomControls;
using NordaTia.Enums;
using NordaTia.Models;
using NordaTia.Resources;
using static NordaTia.Resources.AppResources;
using NordaTia.Resources.Multilingual;
using NordaTia.ViewModels.Offer;
using NordaTia.Views.Shared.Shifts;
using Xamarin.Forms;

namespace NordaTia.Pages.Offer
{
    /// <summary>
    /// Implements IRestorablePage, so the page can be rebuilt from a PageState: the parameterless
    /// constructor creates it empty and RestoreState refills the view model.
    /// </summary>
    public class OfferPage : BaseNavigationPage<OfferViewModel>,
        IRestorablePage<OfferPage.PageState>
    {
        private ShiftInfoView _infoView;
        private ExtendedEditor _messageEditor;
        private ExtendedButton _submitButton;

        public OfferPage()
        : base(hasNavigationBar: true, hasLoadingIndicator: true)
        { }

        /// <summary>
        /// Chains to the parameterless constructor so base construction finishes before the three
        /// navigation values are written to ViewModel.
        /// </summary>
        public OfferPage(long shiftId, MenuActionSource actionSource, bool isNeedSkipPrevPage = false)
            : this()
        {
            ViewModel.ShiftId = shiftId;
            ViewModel.IsNeedSkipPrevPage = isNeedSkipPrevPage;
            ViewModel.ActionSource = actionSource;
        }

        /// <summary>
        /// Captures only the inputs the view model was opened with; the typed message is not part
        /// of the saved state.
        /// </summary>
        public PageState SaveState()
        {
            return new PageState
            {
                ShiftId = ViewModel.ShiftId,
                IsNeedSkipPrevPage = ViewModel.IsNeedSkipPrevPage,
                ActionSource = ViewModel.ActionSource
            };
        }

        public void RestoreState(PageState state)
        {
            ViewModel.ShiftId = state.ShiftId;
            ViewModel.IsNeedSkipPrevPage = state.IsNeedSkipPrevPage;
            ViewModel.ActionSource = state.ActionSource;
        }

        protected override void Initialize()
        {
            // The info view is registered in Subviews before base.Initialize runs, while the
            // editor and the button are created after it.
            _infoView = new ShiftInfoView
            {
                AutomationId = GetType().Name + "__infoView"
            };
            Subviews.Add(_infoView);

            base.Initialize();

            // MaxLength caps the message at 125 characters, and AutoSize grows the editor with its
            // text until MaxHeight stops it.
            _messageEditor = new ExtendedEditor
            {
                AutoSize = EditorAutoSizeOption.TextChanges,
                BorderWidth = 0,
                CornerRadius = 0,
                Placeholder = Labels.MessagePlaceholder,
                MaxLength = 125,
                MaxHeight = NordaTia.Resources.AppResources.Constants.MaxEditorHeight,
                AutomationId = GetType().Name + "__messageEditor"
            };

            _submitButton = new ExtendedButton
            {
                Text = Labels.Submit,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.End,
                ContentInsets = SafeAreaResources.ButtonMainContentInsets,
                AutomationId = GetType().Name + "__submitButton"
            };
        }

        protected override void BuildLayout()
        {
            base.BuildLayout();

            // The inner stack expands to take the free space, so the submit button, added to the
            // outer stack afterwards, sits below it at the bottom of the page.
            var contentStack = new StackLayout
            {
                BackgroundColor = AppResources.Colors.Background.LightGray,
                Padding = new Thickness
                {
                    Top = 20
                },
                Children =
                {
                    new StackLayout
                    {
                        Spacing = 10,
                        Padding = new Thickness(Common.Resources.AppResources.Constants.HorizontalPadding, 0),
                        VerticalOptions = LayoutOptions.StartAndExpand,

                        Children =
                        {
                            _infoView,
                            new Frame
                            {
                                BackgroundColor = Color.White,
                                VerticalOptions = LayoutOptions.StartAndExpand,
                                HasShadow = false,
                                CornerRadius = NordaTia.Resources.AppResources.Constants.FrameCornerRadius,
                                Padding = new Thickness(NordaTia.Resources.AppResources.Constants.FramePadding, NordaTia.Resources.AppResources.Constants.FrameCornerRadius),
                                Content = _messageEditor
                            }
                        }
                    }
                }
            };

            contentStack.Children.Add(_submitButton);

            Content = contentStack;
        }

        protected override void ApplyStyles()
        {
            base.ApplyStyles();

            _messageEditor.SetStyle(AppResources.Styles.Entries.MessageEntryStyle);

            _submitButton.SetStyle(AppResources.Styles.Buttons.ButtonMain);
        }

        protected override void SetContext()
        {
            base.SetContext();

            // Hands the info view's own view model to the page's view model, which gives the
            // page's view model access to the shift details the info view shows. _infoView must
            // already exist from Initialize.
            ViewModel.ShiftInfo = _infoView.ViewModel;
        }

        protected override void AddBindings()
        {
            base.AddBindings();

            _messageEditor.SetBinding(Editor.TextProperty, nameof(ViewModel.Message));
            _submitButton.SetBinding(Button.CommandProperty, nameof(ViewModel.SubmitCommand));
        }

        protected override void RemoveBindings()
        {
            // Bindings are removed in the reverse order of AddBindings, and base cleanup runs last
            // to mirror base setup running first there.
            _submitButton.RemoveBinding(Button.CommandProperty);
            _messageEditor.RemoveBinding(Editor.TextProperty);

            base.RemoveBindings();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Runs on every appearance, not just the first, so the view model is asked to populate
            // again each time the page comes back into view.
            ViewModel.PopulateData();
        }

        /// <summary>
        /// ActionSource is not declared here; SaveState and RestoreState use it from
        /// BaseActionCallerState.
        /// </summary>
        public class PageState : BaseActionCallerState
        {
            public long ShiftId { get; set; }
            public bool IsNeedSkipPrevPage { get; set; }
        }
    }
}
