/*
 * Edits one text value in a labelled row. An ExtendedEntry is created in the constructor, placed
 * as the LabeledLayout content in Initialize, and bound to the view model's Text, Placeholder and
 * MaxLength. Losing focus runs the view model's Validate, and Focus and Unfocus let callers move
 * focus into and out of the entry.
 */
using System;
using Common.Infrastructure.Extensions;
using Common.UI.CustomControls;
using Common.UI.Extensions;
using static Common.Resources.AppResources;
using static NordaTia.Resources.AppResources.Colors;
using static NordaTia.Resources.AppResources.Styles;
using NordaTia.ViewModels.MyProfile;
using Xamarin.Forms;
using NordaTia.CustomControls;

namespace NordaTia.Views.MyProfile
{
    public class RowTextInput : LabeledLayout<RowTextInputModel>
    {
        /// <summary>
        /// The entry is built here rather than in Initialize, so the read-only InputEntry is
        /// non-null from construction onward.
        /// </summary>
        public RowTextInput()
        {
            InputEntry = new ExtendedEntry
            {
                Margin = new Thickness(Constants.HorizontalPadding, 0),
                VerticalOptions = LayoutOptions.Center,
                HasBorder = false,
                AutomationId = "RowTextInput_InputEntry"
            };
        }

        public ExtendedEntry InputEntry { get; }

        public override void Initialize()
        {
            base.Initialize();

            ContentView = InputEntry;
        }

        public override void ApplyStyles()
        {
            base.ApplyStyles();

            InputEntry.SetStyle(NordaTia.Resources.AppResources.Styles.MyProfile.ValueEntry);
        }

        public override void AddBindings()
        {
            base.AddBindings();

            InputEntry.SetBinding(Entry.TextProperty, nameof(RowTextInputModel.Text));
            InputEntry.SetBinding(Entry.PlaceholderProperty, nameof(RowTextInputModel.Placeholder));
            InputEntry.SetBinding(Entry.MaxLengthProperty, nameof(RowTextInputModel.MaxLength));
            // The handler is attached here and detached in RemoveBindings, so paired calls never
            // leave a second subscription that would validate twice.
            InputEntry.Unfocused += EntryUnfocusedHandler;
        }

        public override void RemoveBindings()
        {
            base.RemoveBindings();

            InputEntry.RemoveBinding(Entry.TextProperty);
            InputEntry.RemoveBinding(Entry.PlaceholderProperty);
            InputEntry.RemoveBinding(Entry.MaxLengthProperty);
            InputEntry.Unfocused -= EntryUnfocusedHandler;
        }

        public void Focus()
        {
            InputEntry.Focus();
            // Places the cursor after the last character: text abc gives position 3, and null text
            // gives 0.
            InputEntry.CursorPosition = InputEntry.Text?.Length ?? 0;
        }

        public void Unfocus() => InputEntry.Unfocus();

        private void EntryUnfocusedHandler(object s, EventArgs e) => ViewModel.Validate();
    }
}
