/*
 * Shows shift notes in a flat list. Each note row has a grey location strip, a subject with an
 * optional high-importance icon, the message text and a sender line. ShiftNotesCell copies the
 * note's values when its binding context changes instead of binding them. The list uses
 * RetainElement caching with grouping turned off, so group items sit in the same flat list. The
 * nested template selector picks a header row for ShiftNotesGroupViewModel items and a note row
 * for every other item.
 */
using Common.Infrastructure.Extensions;
using static Common.Resources.AppResources;
using Common.UI.CustomControls;
using Common.UI.Extensions;
using NordaTia.CustomControls;
using NordaTia.ViewModels.ShiftNotes;
using Xamarin.Forms;
using static Common.Infrastructure.Extensions.DeviceExtensions;
using static NordaTia.Resources.AppResources.Colors;

namespace NordaTia.Views.ShiftNotes
{
	public class ShiftNotesCell : BaseCell<ShiftNoteViewModel>
	{
		ExtendedLabel _location;
		ExtendedLabel _subject;
		ExtendedLabel _message;
		ExtendedLabel _sentDate;
		Image _importantImage;

		protected override void Initialize()
		{
			base.Initialize();

			// A height of -1 leaves the row unfixed, so its height follows the wrapped text.
			Height = -1;

			_location = new ExtendedLabel()
			{
				LineBreakMode = LineBreakMode.WordWrap,
				MaxRowsCount = 0,
				HorizontalOptions = LayoutOptions.StartAndExpand,
				VerticalOptions = LayoutOptions.Start,

				Margin = new Thickness { Top = DeviceValue(9) }
			};
			_subject = new ExtendedLabel()
			{
				LineBreakMode = LineBreakMode.WordWrap,
				MaxRowsCount = 0
			};

			_importantImage = new Image()
			{
				VerticalOptions = LayoutOptions.Start,
				HorizontalOptions = LayoutOptions.Center,
				Margin = new Thickness { Top = DeviceValue(3) },
				HeightRequest = OnDevice<int>(14),
				Source = ImageSource.FromFile("high_importance")
			};

			// Margin 16 is set on all sides, then top and bottom are overridden with 10 and 6. The
			// left edge keeps 16, matching the location strip's padding and the sender line's left
			// margin.
			_message = new ExtendedLabel()
			{
				MaxLines = 0,
				MaxRowsCount = int.MaxValue,
				LineBreakMode = LineBreakMode.WordWrap,
				HorizontalOptions = LayoutOptions.StartAndExpand,

				Margin = new Thickness(DeviceValue(16)) { Top = DeviceValue(10), Bottom = DeviceValue(6) }

			};

			_sentDate = new ExtendedLabel()
			{
				MaxLines = 0,
				MaxRowsCount = 1,
				LineBreakMode = LineBreakMode.TailTruncation,
				HorizontalOptions = LayoutOptions.StartAndExpand,

				Margin = new Thickness { Left = DeviceValue(16), Bottom = DeviceValue(11) }
			};
		}

		/// <summary>
		/// Values are copied, not bound, so later property changes on the same view model do not
		/// show until the binding context changes again.
		/// </summary>
		protected override void OnBindingContextChanged()
		{
			base.OnBindingContextChanged();

			// When the context is cleared to null, the labels keep their previous text, visibility
			// and styles.
			if (ViewModel != null)
			{
				_location.Text = ViewModel.LocationName;
				_subject.Text = ViewModel.Subject;
				_message.Text = ViewModel.MessageText;
				// The date label actually shows SentBy, so the sender text decides what appears in
				// the bottom line.
				_sentDate.Text = ViewModel.SentBy;
				_importantImage.IsVisible = ViewModel.HighImportance;
				_location.IsVisible = ViewModel.IsLocationVisible;

				// These per-note styles target the same labels as ApplyStyles, so whichever of the
				// two runs last decides the look.
				_subject.SetStyle(ViewModel.SubjectStyle);
				_message.SetStyle(ViewModel.MessageStyle);
			}

		}

		protected override void BuildLayout()
		{
			base.BuildLayout();

			// Four Auto rows stack top to bottom: location strip, subject strip, message and
			// sender line. The grid's height is the sum of their content.
			View = new Grid
			{
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.Start,
				RowSpacing = 0,
				BackgroundColor = Color.White,
				RowDefinitions = {
					new RowDefinition { Height = GridLength.Auto},
					new RowDefinition { Height = GridLength.Auto},
					new RowDefinition { Height = GridLength.Auto},
					new RowDefinition { Height = GridLength.Auto}
				},
				Children =
				{
					{new StackLayout
						{
							BackgroundColor = NordaTia.Resources.AppResources.Colors.Background.LightGray,
							Children = { _location },
							Padding = new Thickness(
										left: DeviceValue(16),
										right: DeviceValue(16),
										top: DeviceValue(0),
										bottom: DeviceValue(0)
									)
						},
					0,0 },
					{new Grid
						{
							Padding = new Thickness(
								left: 0,
								right: Constants.HorizontalPadding,
								top: DeviceValue(10),
								bottom: DeviceValue(5)),
							BackgroundColor = NordaTia.Resources.AppResources.Colors.Background.LightGray,
							ColumnSpacing = 0,
							ColumnDefinitions = {
									new ColumnDefinition { Width = new GridLength(Constants.HorizontalPadding, GridUnitType.Absolute) },
									new ColumnDefinition { Width = GridLength.Star }
								},
							Children =
							{
								{ _importantImage, 0, 0 },
								{ _subject, 1 ,0},
							}
						},0,1},
					{ _message,0,2},
					{ _sentDate,0,3}
				}
			};
		}

		protected override void ApplyStyles()
		{
			base.ApplyStyles();

			_location.SetStyle(NordaTia.Resources.AppResources.Styles.ShiftNotesLocationStyle);
			_subject.SetStyle(NordaTia.Resources.AppResources.Styles.ShiftNotesSubjectStyle);
			_message.SetStyle(NordaTia.Resources.AppResources.Styles.ShiftNotesMessageStyle);
			_sentDate.SetStyle(NordaTia.Resources.AppResources.Styles.ShiftNotesSentDateStyle);
		}
	}

	public class ShiftNotesListView : ExtendedListView
	{
		public ShiftNotesListView() : base(ListViewCachingStrategy.RetainElement, false)
		{
			// With grouping off, group header view models are ordinary items. They get their
			// header look only from the template selector.
			IsGroupingEnabled = false;
			BackgroundColor = Color.White;
		}

		public class ShiftNotesDataTemplateSelector : DataTemplateSelector
		{
			readonly DataTemplate _notesBusinessTemplate;
			readonly DataTemplate _noteTemplate;

			public ShiftNotesDataTemplateSelector()
			{
				// Both templates are created once, so the selector always returns one of the same
				// two instances instead of a new template for each item.
				_noteTemplate = new DataTemplate(() => new ShiftNotesCell());

				_notesBusinessTemplate = new DataTemplate(() => new ShiftNotesHeader());
			}

			protected override DataTemplate OnSelectTemplate(object group, BindableObject container)
			{
				// For example, a ShiftNotesGroupViewModel item gets the header template. A
				// ShiftNoteViewModel, or any other object, gets the note cell.
				var isGroupTemplate = group is ShiftNotesGroupViewModel;
				return isGroupTemplate ? _notesBusinessTemplate : _noteTemplate;
			}
		}
	}
}
