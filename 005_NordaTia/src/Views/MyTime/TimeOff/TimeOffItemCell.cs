/*
 * Renders one time-off request row, with start and end dates on the left and the request status on
 * the right. Initialize creates the four labels, BuildLayout arranges them into two vertical
 * stacks, and AddBindings connects dates, end-date visibility and status to the item view model. A
 * change to the status runs OnPropertyChanged, which sets the separator colour and fills one or
 * two status lines.
 */
using Common.Helpers;
using Common.UI.CustomControls;
using Common.UI.Converters;
using NordaTia.Models.Enums;
using NordaTia.Infrastructure.Extensions;
using NordaTia.Views.MyTime.Calendar;

using Xamarin.Forms;

using APP = NordaTia.Resources.AppResources;

namespace NordaTia.Views.MyTime.TimeOff
{
	public class TimeOffItemCell : BaseMyTimeCell<ViewModels.MyTime.TimeOffItemViewModel>
	{
		/// <summary>
		/// A private bindable property, so the view-model status reaches the cell through
		/// OnPropertyChanged, where the status text and colour are derived.
		/// </summary>
		private static readonly BindableProperty RequestStatusProperty =
			BindingHelper.Create<CalendarAvailabilityCell, RequestStatus>(nameof(RequestStatus), RequestStatus.Default);

		private RequestStatus RequestStatus
		{
			get => (RequestStatus)GetValue(RequestStatusProperty);
			set => SetValue(RequestStatusProperty, value);
		}

		private Label _startDateLabel;
		private Label _endDateLabel;
		private Label _statusTopLabel;
		private Label _statusBottomLabel;

		protected override void Initialize()
		{
			base.Initialize();

			_startDateLabel = new ExtendedLabel
			{
				Style = APP.Styles.Labels.Black15Light
			};

			_endDateLabel = new ExtendedLabel
			{
				Style = APP.Styles.Labels.Black15Light
			};

			_statusTopLabel = new ExtendedLabel
			{
				VerticalOptions = LayoutOptions.Center,
				Margin = new Thickness(Common.Resources.AppResources.Constants.HorizontalPadding, 0),
				Style = APP.Styles.Labels.Gray13Light
			};

			// Hidden by default; only the ApprovedCancelled status shows this second line.
			_statusBottomLabel = new ExtendedLabel
			{
				IsVisible = false,
				VerticalOptions = LayoutOptions.Center,
				Margin = new Thickness(Common.Resources.AppResources.Constants.HorizontalPadding, 0),
				Style = APP.Styles.Labels.Gray13Light
			};
		}

		protected override void BuildLayout()
		{
			base.BuildLayout();

			var horizontalLayout = new StackLayout
			{
				Orientation = StackOrientation.Horizontal
			};

			// The date column expands to take the free width, which keeps the status column
			// against the trailing edge.
			horizontalLayout.Children.Add(new StackLayout
			{
				Orientation = StackOrientation.Vertical,
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.StartAndExpand,
				Spacing = 0,
				Children =
				{
						_startDateLabel,
						_endDateLabel
				}
			});

			horizontalLayout.Children.Add(new StackLayout
			{
				Orientation = StackOrientation.Vertical,
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.End,
				Spacing = 0,
				Children =
				{
						_statusTopLabel,
						_statusBottomLabel
				}
			});
			View = horizontalLayout;
		}

		protected override void AddBindings()
		{
			base.AddBindings();

			this.SetBinding(RequestStatusProperty, nameof(ViewModel.RequestStatus));
			// Formats as the abbreviated day name followed by the current culture's short date
			// pattern; the start date uses the same converter.
			_endDateLabel.SetBinding(Label.TextProperty, nameof(ViewModel.EndDate),
				converter: new GenericValueConverter<System.DateTime, string>(date => $"{date:ddd} {date:d}"));
			// The end date line only shows when NotOneDay is true, so a single-day request shows
			// just its start date.
			_endDateLabel.SetBinding(IsVisibleProperty, nameof(ViewModel.NotOneDay));
			_startDateLabel.SetBinding(Label.TextProperty, nameof(ViewModel.StartDate),
				converter: new GenericValueConverter<System.DateTime, string>(date => $"{date:ddd} {date:d}"));
		}

		protected override void RemoveBindings()
		{
			base.RemoveBindings();

			// Mirrors AddBindings one for one, so no view-model updates reach the cell after this.
			RemoveBinding(RequestStatusProperty);
			_endDateLabel.RemoveBinding(Label.TextProperty);
			_endDateLabel.RemoveBinding(IsVisibleProperty);
			_startDateLabel.RemoveBinding(Label.TextProperty);
		}

		protected override void OnPropertyChanged(string propertyName = null)
		{
			base.OnPropertyChanged(propertyName);

			if (propertyName == RequestStatusProperty.PropertyName)
			{
				// The separator colour follows the status, set before the labels are updated.
				SeparatorColor = RequestStatus.GetColor();

				switch (RequestStatus)
				{
					// A combined status is split across two lines, Approved on top and Cancelled
					// beneath it.
					case RequestStatus.ApprovedCancelled:
						_statusTopLabel.Text = RequestStatus.Approved.ToUIString();
						_statusBottomLabel.Text = RequestStatus.Cancelled.ToUIString();
						_statusBottomLabel.IsVisible = true;
						break;
					default:
						_statusTopLabel.Text = RequestStatus.ToUIString();
						// The bottom text is cleared and the label hidden, so a recycled cell that
						// last showed ApprovedCancelled carries no stale second line.
						_statusBottomLabel.Text = string.Empty;
						_statusBottomLabel.IsVisible = false;
						break;
				}
			}
		}
	}
}
