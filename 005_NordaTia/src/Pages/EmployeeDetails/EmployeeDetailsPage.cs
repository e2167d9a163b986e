/*
 * Shows one employee's avatar, name, home location, positions and a list of contact rows, pulsing
 * the avatar while it loads. The employee model comes from the constructor or RestoreState and
 * sits on the view model, whose properties feed the labels and contact list through bindings. On
 * the first appearance, a thread-pool task runs LoadAnimation. That method sets a loading flag
 * that keeps PulseImageFrame fading the avatar in and out, then waits for the avatar load or a 10
 * second timeout. It then stops the pulse and always finishes by setting the image source and
 * fading the picture in.
 */
using System;
using System.Threading.Tasks;
using Common.Infrastructure.PageRestore.Interfaces;
using Common.Resources.Multilingual;
using Common.UI.CustomControls;
using Common.UI.Extensions;
using Common.UI.Views;
using NordaTia.CustomControls;
using NordaTia.Models.EmployeeList;
using NordaTia.ViewModels;
using NordaTia.ViewModels.EmployeeDetails;
using NordaTia.Views.EmployeeDetails;
using NordaTia.Views.MyProfile;
using NordaTia.Resources;
using static NordaTia.Resources.AppResources;
using Xamarin.Forms;
using static Common.Infrastructure.Extensions.DeviceExtensions;
using Image = Xamarin.Forms.Image;

namespace NordaTia.Pages.EmployeeDetails
{
    [PageRestoringHub(typeof(CommonPageRestoringHub))]
    public class EmployeeDetailsPage : BaseNavigationPage<EmployeeDetailsViewModel>, IRestorablePage<EmployeeDetailsPage.State>
    {
        /// <summary>
        /// Snapshot holding only the employee model reference, copied to and from the view model.
        /// </summary>
        public class State
        {
            public EmployeeModel EmployeeModel { get; set; }
        }

        /// <summary>
        /// Both avatar dimensions come from DeviceValue(150), so the framed avatar is square.
        /// </summary>
        private static readonly int AvatarHeight = DeviceValue(150);
        private static readonly int AvatarWidth = DeviceValue(150);
        private const float InitialImageAlpha = 0.0f;
        /// <summary>
        /// Length in milliseconds of each fade; one full pulse cycle, in and out, takes 1200 ms.
        /// </summary>
        private const uint PulseAnimationDuration = 600;
        /// <summary>
        /// Upper bound in milliseconds on how long LoadAnimation waits for the avatar before
        /// stopping the pulse.
        /// </summary>
        private const int PictureLoadTimeout = 10000;
         
        private RelativeLayout _avatarAndNameLayout;
        private Image _avatarImage;
        private UserNameLabel _nameLabel;
        private ExtendedLabel _homeLocationLabel;
        private ExtendedLabel _positionLabel;
        private Frame _avatarRoundFrame;
        private StackLayout _contactsLayout;
        /// <summary>
        /// Shared by LoadAnimation, which sets and clears it, and PulseImageFrame, which loops
        /// while it is true.
        /// </summary>
        private bool _isImageLoading = false;
        
        public EmployeeDetailsPage() : base(true, false, false, true) { }
        
        protected override void Initialize()
        {
            base.Initialize();

            // Starts fully transparent; the pulse and LoadAvatar fade it in.
            _avatarImage = new Image
            {
                BackgroundColor = Color.White,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Opacity = 0,
                AutomationId = GetType().Name + "__avatarImage",
            };
            // The frame clips the image to its 20-unit rounded corners, and its light gray
            // background shows while the image is transparent.
            _avatarRoundFrame = new Frame
            {
                BackgroundColor = AppResources.Colors.Background.LightGray,
                CornerRadius = 20f,
                Margin = 0,
                Padding = 0,
                HasShadow = false,
                IsClippedToBounds = true,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Content = _avatarImage,
            };

            // avatar and user name layout
            _avatarAndNameLayout = new RelativeLayout
            {
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.End
            };
            _nameLabel = new UserNameLabel
            {
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness()
                {
                    Left =  DeviceValue(10),
                    Right =  DeviceValue(10)
                },
                AutomationId = GetType().Name + "__nameLabel",
            };

            _homeLocationLabel = new ExtendedLabel
            {
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Start,
                Margin = new Thickness(0, DeviceValue(7), 0, 0),
                AutomationId = GetType().Name + "__homeLocationLabel",
            };

            _positionLabel = new ExtendedLabel
            {
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.Start,
                Margin = new Thickness(DeviceValue(36), DeviceValue(20), DeviceValue(36), DeviceValue(30)),
                MaxLines = 0,
                MaxRowsCount = 0,
                LineBreakMode = LineBreakMode.WordWrap,
                AutomationId = GetType().Name + "__positionLabel",
            };

            // Each contact row's view comes from ViewSelectorHandler, and the second delegate
            // builds a horizontal separator view in the additional gray color.
            _contactsLayout = new TemplatedStackLayout
            (
                ViewSelectorHandler,
                () => new SeparatorView(SeparatorView.Orientation.Horizontal)
                { Color = AppResources.Colors.AppColors.AdditionalGray }
            )
            {
                BackgroundColor = Color.Blue,
                Spacing = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand,
                AutomationId = GetType().Name + "__contactsLayout",
            };
        }

        protected override void BuildLayout()
        {
            base.BuildLayout();
            // X centres the frame: with a parent 400 wide and a frame 150 wide, 400 / 2 - 150 / 2
            // = 125. Y is the parent's Y plus DeviceValue(39). X reads the frame's own current
            // Width, so the position depends on the frame having been measured.
            _avatarAndNameLayout.Children.Add(_avatarRoundFrame, Constraint.RelativeToParent(p => p.Width / 2 - _avatarRoundFrame.Width / 2),
                                              Constraint.RelativeToParent(p => p.Y + DeviceValue(39)),
                                              Constraint.Constant(AvatarHeight), Constraint.Constant(AvatarWidth));
            // The name label has no x constraint and spans the full parent width. It starts
            // DeviceValue(30) below the avatar frame's bottom edge, so it moves with the frame.
            _avatarAndNameLayout.Children.Add(_nameLabel, null, Constraint.RelativeToView(_avatarRoundFrame, (p, v) => v.Bounds.Bottom + DeviceValue(30)),
                                              Constraint.RelativeToParent(p => p.Width), null);

            // The stack fills the root relative layout from its origin to the parent's full width
            // and height.
            RootRelativeLayout.Children.Add(new StackLayout
            {
                BackgroundColor = AppResources.Colors.Background.LightGray,
                Children =
                {
                     _avatarAndNameLayout,
                     _homeLocationLabel,
                     _positionLabel,
                     _contactsLayout
                },
                Spacing = 0
            }, null, null, Constraint.RelativeToParent(p => p.Width), Constraint.RelativeToParent(p => p.Height));
        }

        protected override void ApplyStyles()
        {
            base.ApplyStyles();
            _nameLabel.SetStyle(AppResources.Styles.EmployeeDetails.EmployeeUserNameStyle);
            _homeLocationLabel.SetStyle(AppResources.Styles.EmployeeDetails.HomeLocationStyle);
        }

        protected override void AddBindings()
        {
            base.AddBindings();
            _nameLabel.SetBinding(UserNameLabel.FirstNameProperty, nameof(EmployeeDetailsViewModel.EmployeeName));
            _positionLabel.SetBinding(Label.FormattedTextProperty, nameof(EmployeeDetailsViewModel.Positions));
            _contactsLayout.SetBinding(TemplatedStackLayout.ItemsSourceProperty, nameof(EmployeeDetailsViewModel.ContactsSource));
            _homeLocationLabel.SetBinding(Label.TextProperty, nameof(EmployeeDetailsViewModel.HomeLocation));
        }

        protected override void RemoveBindings()
        {
            base.RemoveBindings();
            _nameLabel.RemoveBinding(UserNameLabel.FirstNameProperty);
            _nameLabel.RemoveBinding(UserNameLabel.LastNameProperty);
            _positionLabel.RemoveBinding(Label.FormattedTextProperty);
            _homeLocationLabel.RemoveBinding(Label.TextProperty);
        }

        /// <summary>
        /// Unlike the parameterless constructor, this passes false as the fourth base argument; it
        /// then puts the employee on the view model.
        /// </summary>
        public EmployeeDetailsPage(EmployeeModel employeeModel) : base(true, false, false, false)
        {
            ViewModel.EmployeeModel = employeeModel;
        }

        /// <summary>
        /// Alternates a fade-in and a fade-out, 600 ms each, until _isImageLoading turns false. The
        /// flag is checked again after the fade-in, so a stop during the fade-in skips the
        /// fade-out. The returned task completes only when the loop exits.
        /// </summary>
        public async Task PulseImageFrame()
        {
            while (_isImageLoading)
            {
                await _avatarImage.FadeTo(1, PulseAnimationDuration, Easing.Linear).ConfigureAwait(true);
                if (_isImageLoading)
                {
                    await _avatarImage.FadeTo(0, PulseAnimationDuration, Easing.Linear).ConfigureAwait(false);
                }
            }
        }

        public State SaveState()
        {
            return new State
            {
                EmployeeModel = ViewModel.EmployeeModel
            };
        }

        public void RestoreState(State state)
        {
            ViewModel.EmployeeModel = state.EmployeeModel;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // IsFirstLoad is read before PopulateData is called, and the animation runs on a
            // thread-pool task, so OnAppearing returns without waiting for it.
            if (ViewModel.IsFirstLoad)
            {
                Task.Run(LoadAnimation);
            }

            ViewModel.PopulateData();
        }

        private BaseView ViewSelectorHandler(object vm)
        {
            // Any item that isn't an EmailContactViewModel, null included, gets a
            // PhoneContactView.
            return (vm as EmailContactViewModel != null) ? (BaseView)new EmailContactView() : new PhoneContactView();
        }

        private async void LoadAnimation()
        {
            try
            {
                _isImageLoading = true;
                // WhenAny completes with the first of three tasks: the pulse loop, which otherwise
                // ends only once the flag is cleared; the 10 second delay; or the avatar load. In
                // effect it waits for the avatar load or the timeout, whichever comes first.
                // WhenAny neither cancels the other tasks nor throws when the finished task has
                // faulted.
                await Task.WhenAny(PulseImageFrame(), Task.Delay(PictureLoadTimeout), ViewModel.LoadUserAvatarAsync()).ConfigureAwait(true);
                _isImageLoading = false;
                // Clearing the flag stops further loop passes, and cancelling animations ends the
                // fade in progress.
                _avatarImage.CancelAnimations();
            }
            catch (Exception)
            {
            }
            finally
            {
                // The finally block shows whatever AvatarImageSource holds at this point, so after
                // a timeout or an exception the picture is still faded in.
                await LoadAvatar().ConfigureAwait(false);
            }
        }

        private async Task LoadAvatar()
        {
            // The source is set through the main thread queue, and the fade that follows raises
            // opacity to 1 over 600 ms with cubic easing.
            Device.BeginInvokeOnMainThread(() =>
            {
                _avatarImage.Source = ViewModel.AvatarImageSource;
            });
            await _avatarImage.FadeTo(1, PulseAnimationDuration, Easing.CubicInOut).ConfigureAwait(false);
        }
    }
}
