/*
 * Builds a profile screen with a grey avatar area showing the user's photo and a translucent
 * camera button in its lower right corner, the user's name centred beneath it, and a list of
 * option rows. Initialize creates every control and keeps it in a private field. BuildLayout,
 * ApplyStyles and SetBindings then read those fields, so they need Initialize to have run first.
 * The photo, the name parts and the option items come from MyProfileViewModel through bindings. A
 * tap on the camera button runs the view model's ChangePhotoCommand.
 */
using AutoMapper;
using Common.Infrastructure.Extensions;
using static Common.Resources.AppResources;
using Common.UI.CustomControls;
using Common.UI.Extensions;
using Common.UI.Views;
using NordaTia.CustomControls;
using static NordaTia.Resources.AppResources;
using static NordaTia.Resources.AppResources.Colors;
using NordaTia.ViewModels.MyProfile;
using NordaTia.Views.MyProfile;
using Xamarin.Forms;

namespace NordaTia.Pages.MyProfile
{
    public class MyProfilePage : BaseDetailPage<MyProfileViewModel>
    {
        /// <summary>
        /// Each size has a phone and a tablet value, and every tablet value is 1.5 times the phone
        /// value, so the avatar area and the camera button keep their proportions across devices.
        /// </summary>
        private static readonly int AvatarHeight = DeviceExtensions.OnDevice(phone: 200, tablet: 300);
        private static readonly int ChangePhotoButtonSize = DeviceExtensions.OnDevice(phone: 38, tablet: 57);
        private static readonly int ChangePhotoButtonPadding = DeviceExtensions.OnDevice(phone: 8, tablet: 12);

        private RelativeLayout _avatarLayout;
        private Image _avatarImage;
        private Image _changePhotoImage;
        private Frame _changePhotoFrame;
        private UserNameLabel _nameLabel;
        private StackLayout _optionsLayout;
        private TapGestureRecognizer _changePhotoRecognizer;

        protected override void Initialize()
        {
            base.Initialize();

            _avatarLayout = new RelativeLayout
            {
                HeightRequest = AvatarHeight,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.FromRgb(216, 216, 216)
            };

            _avatarImage = new Image { AutomationId = $"{this.GetType().Name}__avatarImage" };

            _changePhotoImage = new Image
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Aspect = Aspect.AspectFit,
                BackgroundColor = Color.Transparent,
                Source = ImageSource.FromFile("camera"),
                AutomationId = $"{this.GetType().Name}__changePhotoImage"
            };

            _changePhotoRecognizer = new TapGestureRecognizer();

            _changePhotoFrame = new Frame
            {
                VerticalOptions = LayoutOptions.End,
                HorizontalOptions = LayoutOptions.End,
                WidthRequest = ChangePhotoButtonSize - (2 * ChangePhotoButtonPadding),
                HeightRequest = ChangePhotoButtonSize - (2 * ChangePhotoButtonPadding),
                Padding = ChangePhotoButtonPadding,
                Margin = DeviceExtensions.OnDevice(phone: 14, tablet: 21),
                CornerRadius = ChangePhotoButtonSize / 2f,
                BackgroundColor = Color.White.MultiplyAlpha(0.6),
                BorderColor = Color.White.MultiplyAlpha(0.6),
                HasShadow = false,
                Content = _changePhotoImage
            };
            // The tap recognizer sits on the whole frame, not just the image, so a tap on the
            // padding also counts.
            _changePhotoFrame.GestureRecognizers.Add(_changePhotoRecognizer);

            _nameLabel = new UserNameLabel
            {
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(Common.Resources.AppResources.Constants.HorizontalPadding, 0),
                AutomationId = $"{this.GetType().Name}__nameLabel"
            };

            // The first factory creates an OptionItemView for each bound item. The second factory
            // creates the horizontal separator views.
            _optionsLayout = new TemplatedStackLayout(
                vm => new OptionItemView(),
                () => new SeparatorView(SeparatorView.Orientation.Horizontal) { Color = AppColors.AdditionalGray })
            {
                Spacing = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = NordaTia.Resources.AppResources.Colors.Background.LightGray
            };
        }

        protected override void BuildLayout()
        {
            base.BuildLayout();

            // Null x and y constraints place the image at the layout's origin. The width and
            // height constraints then stretch it over the whole avatar area.
            _avatarLayout.Children.Add(_avatarImage,
                null,
                null,
                Constraint.RelativeToParent(p => p.Width),
                Constraint.RelativeToParent(p => p.Height));

            // The frame is wrapped in a ContentView that covers the whole avatar area. This lets
            // the frame's End options push it into the bottom right corner instead of stretching
            // it to the constraints.
            _avatarLayout.Children.Add(new ContentView { Content = _changePhotoFrame },
                null,
                null,
                Constraint.RelativeToParent(p => p.Width),
                Constraint.RelativeToParent(p => p.Height));

            // The stack is constrained to the full size of the root layout. Its last separator is
            // as tall as the bottom safe area inset and takes the background colour, which fills
            // that inset.
            RootRelativeLayout.Children.Add(new StackLayout
            {
                Spacing = 0,
                Children =
                {
                    _avatarLayout,
                    _nameLabel,
                    _optionsLayout,
                    new SeparatorView(SeparatorView.Orientation.Horizontal) { Color = AppColors.AdditionalGray },
                    new SeparatorView(SeparatorView.Orientation.Horizontal) { Color = NordaTia.Resources.AppResources.Colors.Background.LightGray, HeightRequest = SafeArea.Bottom }
                }
            },
                null,
                null,
                Constraint.RelativeToParent(p => p.Width),
                Constraint.RelativeToParent(p => p.Height));
        }

        protected override void ApplyStyles()
        {
            base.ApplyStyles();

            _nameLabel.SetStyle(NordaTia.Resources.AppResources.Styles.MyProfile.Name);
        }

        protected override void SetBindings()
        {
            base.SetBindings();

            // Bindings name view model properties through nameof, so renaming one of those
            // properties also changes the path here.
            _optionsLayout.SetBinding(TemplatedStackLayout.ItemsSourceProperty, nameof(ViewModel.OptionItems));

            _nameLabel.SetBinding(UserNameLabel.FirstNameProperty, nameof(ViewModel.FirstName));
            _nameLabel.SetBinding(UserNameLabel.LastNameProperty, nameof(ViewModel.LastName));

            _avatarImage.SetBinding(Image.SourceProperty, nameof(ViewModel.AvatarImageSource));

            // The command is bound rather than assigned, so the tap follows whatever
            // ChangePhotoCommand the current view model exposes.
            _changePhotoRecognizer.SetBinding(TapGestureRecognizer.CommandProperty, nameof(ViewModel.ChangePhotoCommand));
        }

        protected override void OnDisappearing()
        {
            // The view model is notified before the base page runs its own disappearing logic.
            ViewModel.OnDisappearing();
            base.OnDisappearing();
        }
    }
}
