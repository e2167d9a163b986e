/*
 * Builds a white rounded card that shows a title beside three tappable face images (sad, neutral,
 * happy) used to give feedback. Initialize creates the label, the images and one tap recognizer
 * per image. AddBindings links the title text, each image's source and each tap command to the
 * view model, and RemoveBindings detaches those same properties. BuildLayout places the faces in a
 * horizontal row next to the title inside the card. The other methods use the fields that
 * Initialize sets, so it has to run before them.
 */
using Common.Infrastructure.Extensions;
using Common.UI.CustomControls;
using Common.UI.Extensions;
using Common.UI.Views;
using NordaTia.Resources;
using NordaTia.ViewModels.Feedback;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Resources_Multilingual = NordaTia.Resources.Multilingual;

namespace NordaTia.Pages.Feedback
{
  public class FeedbackEmotionsView : BaseView<FeedbackEmotionViewModel>
  {
    /// <summary>
    /// Upper limit for the card height; BuildLayout uses whichever is smaller, this value or the
    /// one computed from the display.
    /// </summary>
    readonly int _layoutMaxHeight = 125.DeviceValue();
    /// <summary>
    /// Computed once per instance from the main display's pixel height, divided by its density,
    /// scaled by a fixed fraction and truncated by the int cast. Example: Height 1920 and Density 3
    /// give 1920*72/96 = 1440, then /3 = 480, then *0.187 = 89.76, which becomes 89.
    /// </summary>
    readonly int _layoutCalculatedHeightPoints = (int) (DeviceDisplay.MainDisplayInfo.Height * 72.0 / 96.0 / DeviceDisplay.MainDisplayInfo.Density * 0.187);

    ExtendedLabel _title;
    Image _negativeImage;
    Image _neutralImage;
    Image _positiveImage;
    TapGestureRecognizer _negativeCommand;
    TapGestureRecognizer _neutralCommand;
    TapGestureRecognizer _positiveCommand;
    StackLayout _smilesLayout;

    public override void Initialize()
    {
      base.Initialize();
      // This text shows until the Title binding added in AddBindings supplies a value.
      _title = new ExtendedLabel
      {
        HorizontalOptions = LayoutOptions.CenterAndExpand,
        VerticalOptions = LayoutOptions.Center,
        Text = Resources_Multilingual.Labels.FeedBackIsDisabled
      };
      // The file sources set here are starting images; AddBindings later binds SourceProperty to
      // the view model's SadImageSource, NeutralImageSource and HappyImageSource.
      _negativeImage = new Image
      {
        HeightRequest = 32.DeviceValue(),
        WidthRequest = 32.DeviceValue(),
        VerticalOptions = LayoutOptions.Center,
        Source = ImageSource.FromFile("emotions_sad_normal"),
        Margin = 6.OnDevice(8)
      };
      _neutralImage = new Image
      {
        HeightRequest = 32.DeviceValue(),
        WidthRequest = 32.DeviceValue(),
        VerticalOptions = LayoutOptions.Center,
        Source = ImageSource.FromFile("emotions_neutral_normal"),
        Margin = new Thickness(40.DeviceValue(), 6.OnDevice(8), 40.DeviceValue(), 6.OnDevice(8))
      };
      _positiveImage = new Image
      {
        HeightRequest = 32.DeviceValue(),
        WidthRequest = 32.DeviceValue(),
        VerticalOptions = LayoutOptions.Center,
        Source = ImageSource.FromFile("emotions_happy_normal"),
        Margin = 6.OnDevice(8)
      };

      // The recognizers are kept as fields so that AddBindings can bind their Command and
      // RemoveBindings can detach it.
      _negativeCommand = new TapGestureRecognizer();
      _neutralCommand = new TapGestureRecognizer();
      _positiveCommand = new TapGestureRecognizer();

      _negativeImage.GestureRecognizers.Add(_negativeCommand);
      _neutralImage.GestureRecognizers.Add(_neutralCommand);
      _positiveImage.GestureRecognizers.Add(_positiveCommand);
    }

    public override void ApplyStyles()
    {
      base.ApplyStyles();
      _title.SetStyle(AppResources.Styles.Feedback.GroupLabelStyle);
    }

    public override void AddBindings()
    {
      base.AddBindings();
      _title.SetBinding(Label.TextProperty, nameof(ViewModel.Title));
      _negativeCommand.SetBinding(TapGestureRecognizer.CommandProperty, nameof(FeedbackEmotionViewModel.SadCommand));
      _neutralCommand.SetBinding(TapGestureRecognizer.CommandProperty, nameof(FeedbackEmotionViewModel.NeutralCommand));
      _positiveCommand.SetBinding(TapGestureRecognizer.CommandProperty, nameof(FeedbackEmotionViewModel.HappyCommand));
      _negativeImage.SetBinding(Image.SourceProperty, nameof(FeedbackEmotionViewModel.SadImageSource));
      _neutralImage.SetBinding(Image.SourceProperty, nameof(FeedbackEmotionViewModel.NeutralImageSource));
      _positiveImage.SetBinding(Image.SourceProperty, nameof(FeedbackEmotionViewModel.HappyImageSource));
    }

    public override void RemoveBindings()
    {
      base.RemoveBindings();
      _title.RemoveBinding(Label.TextProperty);
      _negativeCommand.RemoveBinding(TapGestureRecognizer.CommandProperty);
      _neutralCommand.RemoveBinding(TapGestureRecognizer.CommandProperty);
      _positiveCommand.RemoveBinding(TapGestureRecognizer.CommandProperty);
      _negativeImage.RemoveBinding(Image.SourceProperty);
      _neutralImage.RemoveBinding(Image.SourceProperty);
      _positiveImage.RemoveBinding(Image.SourceProperty);
    }

    public override void BuildLayout()
    {
      base.BuildLayout();
      // IsEnabled and the 0.6 dimming are read from IsCanUpdate only once, when the layout is
      // built, so later changes to that value do not update the row.
      _smilesLayout = new StackLayout
      {
        Spacing = 0,
        HorizontalOptions = LayoutOptions.CenterAndExpand,
        VerticalOptions = LayoutOptions.Center,
        Orientation = StackOrientation.Horizontal,
        IsEnabled = ViewModel.IsCanUpdate,
        Opacity = ViewModel.IsCanUpdate ? 1 : 0.6,
        Children = { _negativeImage, _neutralImage, _positiveImage }
      };

      Content = new ExtendedFrame
      {
        BackgroundColor = Color.White,
        CornerRadius = 9.DeviceValue(),
        HeightRequest = _layoutCalculatedHeightPoints < _layoutMaxHeight ? _layoutCalculatedHeightPoints : _layoutMaxHeight,
        Content = new StackLayout
        {
          BackgroundColor = Color.White,
          Orientation = StackOrientation.Horizontal,
          VerticalOptions = LayoutOptions.CenterAndExpand,
          Children = { _title, _smilesLayout }
        }
      };
    }
  }
}
