/*
 * Shows a shift group's date header: a formatted date sits in a light gray frame with rounded
 * bottom corners, and a notes icon sits in a fixed-width right-hand column that appears only when
 * the view model's HasNotes is true. Initialize creates the controls, ApplyStyles styles the date
 * label, BuildLayout places them in the grid and wraps the frame in a white container, and
 * AddBindings and RemoveBindings attach and detach them. The frame, grid and tap recognizer are
 * protected so a subclass can add rows and content. The notes column spans as many rows as the
 * grid has when BuildLayout runs.
 */
using Common.Infrastructure.Extensions;
using Common.Resources;
using Common.UI.CustomControls;
using Common.UI.Enums;
using Common.UI.Extensions;
using NordaTia.Converters;
using static NordaTia.Resources.AppResources;
using NordaTia.ViewModels.MySchedule;
using Xamarin.Forms;

using static Common.Infrastructure.Extensions.DeviceExtensions;

namespace NordaTia.Views.MySchedule
{
   public class DateHeaderCell : BaseCell<ShiftGroupViewModel>
   {
      /// <summary>
      /// One value serves as both width and height, so the notes icon is square.
      /// </summary>
      private static readonly int _notesImageWidth = 22.OnDevice(30);
      
      private ExtendedLabel _dateLabel;

      protected ExtendedFrame _frame;

      protected Grid _contentGrid;

      private BoxView _tapView;

      private Image _notesImage;

      protected TapGestureRecognizer _notesTapRecognizer;

      protected override void Initialize()
      {
         base.Initialize();
         Height = 40.OnDevice(60);

         _notesTapRecognizer = new TapGestureRecognizer();
         _dateLabel = new ExtendedLabel { AutomationId = GetType().Name + "__dateLabel" };

         _notesImage = new Image
         {
            VerticalOptions = LayoutOptions.Start,
            HorizontalOptions = LayoutOptions.Center,
            WidthRequest = _notesImageWidth,
            HeightRequest = _notesImageWidth,
            IsVisible = false,
            Source = ImageSource.FromFile("notes"),
            AutomationId = GetType().Name + "__notesImage"
         };

         // Invisible overlay in the icon column that carries the tap recognizer; it is shown and
         // hidden together with the icon, so taps register only when notes exist.
         _tapView = new BoxView
         {
            VerticalOptions = LayoutOptions.Fill,
            HorizontalOptions = LayoutOptions.Fill,
            IsVisible = false,
            AutomationId = GetType().Name + "__tapView"
         };

         _tapView.GestureRecognizers.Add(_notesTapRecognizer);

         // A star column holds the text and a 40-unit absolute column holds the icon; only one row
         // is defined here, and subclasses may add more.
         _contentGrid = new Grid
         {
            Padding = 0,
            RowSpacing = 0,
            ColumnDefinitions = new ColumnDefinitionCollection { new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }, 
                                                                 new ColumnDefinition { Width = new GridLength(40.OnDevice(), GridUnitType.Absolute) } },
            RowDefinitions = new RowDefinitionCollection { new RowDefinition { Height = new GridLength(1, GridUnitType.Star) } }
         };

         // Only the bottom two corners are rounded, through CustomCorners; CornerRadius 0 keeps
         // the top edge square.
         _frame = new ExtendedFrame
         {
            BackgroundColor = Colors.Background.LightGray,
            CornerRadius = 0,
            Padding = new Thickness(AppResources.Constants.HorizontalPadding, 10.OnDevice(15), AppResources.Constants.HorizontalPadding, 5),
            CustomCorners = (ViewCorner.BottomLeft | ViewCorner.BottomRight, 10.OnDevice(20)),
            Content = _contentGrid
         };
      }

      protected override void ApplyStyles()
      {
         base.ApplyStyles();

         _dateLabel.SetStyle(Styles.PositionLabelStyle);
      }

      protected override void BuildLayout()
      {
         base.BuildLayout();

         _contentGrid.Children.Add(_dateLabel, 0, 0);

         // The row span is read from RowDefinitions.Count at this point, so rows added earlier are
         // covered: one row gives rows 0 to 1, and FullHeaderCell's two rows give 0 to 2.
         _contentGrid.Children.Add(_notesImage, 1, 2, 0, _contentGrid.RowDefinitions.Count);
         // Added after the image, so the overlay sits above it and receives the taps.
         _contentGrid.Children.Add(_tapView, 1, 2, 0, _contentGrid.RowDefinitions.Count);

         // The white container shows through behind the frame's rounded bottom corners.
         View = new ContentView
         {
            BackgroundColor = Color.White,
            Content = _frame
         };
      }

      protected override void AddBindings()
      {
         base.AddBindings();

         // The raw Date value is turned into display text by ShiftDateToStringConverter.
         _dateLabel.SetBinding(Label.TextProperty, new Binding("Date", BindingMode.Default, new ShiftDateToStringConverter()));

         _notesImage.SetBinding(VisualElement.IsVisibleProperty, "HasNotes");
         _tapView.SetBinding(VisualElement.IsVisibleProperty, "HasNotes");

         // The tap runs the bound context's OpenShiftNotesDetailsCommand.
         _notesTapRecognizer.SetBinding(TapGestureRecognizer.CommandProperty, "OpenShiftNotesDetailsCommand");
      }

      /// <summary>
      /// Removes the same four bindings AddBindings set, then calls the base last.
      /// </summary>
      protected override void RemoveBindings()
      {
         _notesImage.RemoveBinding(VisualElement.IsVisibleProperty);
         _tapView.RemoveBinding(VisualElement.IsVisibleProperty);

         _dateLabel.RemoveBinding(Label.TextProperty);

         _notesTapRecognizer.RemoveBinding(TapGestureRecognizer.CommandProperty);

         base.RemoveBindings();
      }
   }
}
