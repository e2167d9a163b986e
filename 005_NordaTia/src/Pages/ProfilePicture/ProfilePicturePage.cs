/*
 * Shows a picked or captured photo on a black page, with a retake button in the navigation bar and
 * a submit button in a strip along the bottom, both bound to view-model commands. The view model's
 * ImageSize is mirrored into this page's own bindable property. When that value changes to a
 * portrait size, a translucent black box is placed over the lower part of the shown image, below a
 * square as wide as the image is displayed. Saved state holds the image bytes and size, so the
 * page can be rebuilt without re-reading the file.
 */
using Common.Enums;
using Common.Helpers;
using Common.Infrastructure.PageRestore.Interfaces;
using Common.UI.CustomControls;
using Common.UI.Extensions;
using NordaTia.Resources;
using NordaTia.Resources.Multilingual;
using NordaTia.ViewModels.ProfilePicture;
using Xamarin.Forms;

namespace NordaTia.Pages.ProfilePicture
{
    public class ProfilePicturePage : BaseNavigationPage<ProfilePictureViewModel>, IRestorablePage<ProfilePicturePage.PageState>
    {
        #region Properties

        #region BindableProperty

        /// <summary>
        /// The default Size.Zero fails the Height &gt; Width test in OnPropertyChanged, so the dark
        /// box stays hidden until a real portrait size arrives.
        /// </summary>
        public static readonly BindableProperty ImageSizeProperty = BindingHelper.Create<ProfilePicturePage, Size>(nameof(ImageSize), Size.Zero);

        #endregion

        #region Controls

        private ExtendedButton _retakeButton;
        private ExtendedButton _submitButton;
        private Image _avatarImage;
        private BoxView _darkAreaBoxView;

        #endregion

        #region Binding

        public Size ImageSize
        {
            get => (Size) GetValue(ImageSizeProperty);
            set => SetValue(ImageSizeProperty, value);
        }

        #endregion

        #endregion

        #region Constructors

        public ProfilePicturePage() : base(true, false, false, true, false)
        {
        }

        /// <summary>
        /// ViewModel is used here, so the base constructor must already have created it;
        /// IsFromCamera is true only for MediaPickerChoice.Camera.
        /// </summary>
        public ProfilePicturePage(MediaPickerChoice mediaPickerChoice, string imagePath) : base(true, false, false, true, false)
        {
            ViewModel.IsFromCamera = mediaPickerChoice == MediaPickerChoice.Camera;
            ViewModel.ImagePath = imagePath;
        }

        #endregion

        #region IRestorablePage

        public class PageState
        {
            public byte[] Image { get; set; }
            public Size ImageSize { get; set; }
        }

        public PageState SaveState()
        {
            return new PageState
            {
                Image = ViewModel.Image,
                ImageSize = ViewModel.ImageSize
            };
        }

        /// <summary>
        /// Copies the saved bytes and size back into the view model and sets its IsFirstLoad flag
        /// to false.
        /// </summary>
        public void RestoreState(PageState state)
        {
            ViewModel.Image = state.Image;
            ViewModel.ImageSize = state.ImageSize;
            ViewModel.IsFirstLoad = false;
        }

        #endregion

        #region Override methods

        protected override void Initialize()
        {
            base.Initialize();

            _retakeButton = new ExtendedButton
            {
                Text = Labels.Retake
            };

            _avatarImage = new Image
            {
                Aspect = Aspect.AspectFit
            };

            _darkAreaBoxView = new BoxView
            {
                Opacity = 0.7,
                BackgroundColor = Color.Black,
                IsVisible = false
            };

            _submitButton = new ExtendedButton
            {
                Text = Labels.Submit,
                DisableTextColor = Color.White,
                UseCustomDisableTextColor = true,
                ContentInsets = AppResources.SafeAreaResources.ButtonMainContentInsets
            };
        }

        protected override void BuildLayout()
        {
            base.BuildLayout();

            NavigationBar.AddItems(null, null, _retakeButton);

            RootRelativeLayout.BackgroundColor = Color.Black;

            // With x and y null, the image sits at the top-left and fills the width and all the
            // height above the submit strip.
            RootRelativeLayout.Children.Add(_avatarImage,
                null,
                null,
                Constraint.RelativeToParent(parent => parent.Width),
                Constraint.RelativeToParent(parent => parent.Height - AppResources.SafeAreaResources.ButtonMainHeight)
            );

            // The box starts with the same bounds as the image; OnPropertyChanged replaces them
            // with a bounds constraint for portrait images.
            RootRelativeLayout.Children.Add(_darkAreaBoxView,
                null,
                null,
                Constraint.RelativeToParent(parent => parent.Width),
                Constraint.RelativeToParent(parent => parent.Height - AppResources.SafeAreaResources.ButtonMainHeight)
            );

            // Pinned to the bottom: its top is the page height minus ButtonMainHeight, and it is
            // exactly that tall.
            RootRelativeLayout.Children.Add(_submitButton,
                null,
                Constraint.RelativeToParent(parent => parent.Height - AppResources.SafeAreaResources.ButtonMainHeight),
                Constraint.RelativeToParent(parent => parent.Width),
                Constraint.Constant(AppResources.SafeAreaResources.ButtonMainHeight)
            );
        }

        protected override void ApplyStyles()
        {
            base.ApplyStyles();

            _retakeButton.SetStyle(AppResources.Styles.Navigation);
            _submitButton.SetStyle(AppResources.Styles.Buttons.ButtonMain);
        }

        protected override void AddBindings()
        {
            base.AddBindings();

            _retakeButton.SetBinding(Button.CommandProperty, nameof(ViewModel.RetakeCommand));
            _avatarImage.SetBinding(Image.SourceProperty, nameof(ViewModel.ImageSource));
            _submitButton.SetBinding(Button.CommandProperty, nameof(ViewModel.SubmitCommand));

            this.SetBinding(ImageSizeProperty, nameof(ViewModel.ImageSize));
        }

        /// <summary>
        /// Clears bindings in the reverse order of AddBindings, then lets the base class clear its
        /// own.
        /// </summary>
        protected override void RemoveBindings()
        {
            RemoveBinding(ImageSizeProperty);
            _submitButton.RemoveBinding(Button.CommandProperty);
            _avatarImage.RemoveBinding(Image.SourceProperty);
            _retakeButton.RemoveBinding(Button.CommandProperty);

            base.RemoveBindings();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            ViewModel.PopulateData();
        }

        protected override void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            if (propertyName == ImageSizeProperty.PropertyName)
            {
                // Only portrait sizes get the overlay; square and landscape sizes hide it.
                if (ImageSize.Height > ImageSize.Width)
                {
                    // The bounds are recomputed from the current layout size on every layout pass.
                    RelativeLayout.SetBoundsConstraint(_darkAreaBoxView,
                        BoundsConstraint.FromExpression(() => GetDarkAreaBounds()));

                    _darkAreaBoxView.IsVisible = true;

                    // Forces a layout pass so the new bounds constraint applies at once.
                    RootRelativeLayout.ForceLayout();
                }
                else
                {
                    _darkAreaBoxView.IsVisible = false;
                }
            }
        }

        /// <summary>
        /// Works out where an AspectFit image lies in the area above the submit strip and returns
        /// the band below a square of the displayed width. If the image is width-limited, e.g.
        /// width 400, area height 700, image 400x600: newHeight 600 fits, the image top is at 50,
        /// so the band starts at 450 with height 300. Otherwise it is height-limited, e.g. image
        /// 300x600: newHeight 800 is too tall, aspectY 700/600 gives a displayed width of 350, so
        /// the band starts at 350 with height 350.
        /// </summary>
        private Rectangle GetDarkAreaBounds()
        {
            var aspectX = RootRelativeLayout.Width / ImageSize.Width;
            var maxHeight = RootRelativeLayout.Height - AppResources.SafeAreaResources.ButtonMainHeight;
            var aspectY = maxHeight / ImageSize.Height;
            var newHeight = ImageSize.Height * aspectX;

            if (newHeight <= maxHeight)
            {
                return new Rectangle(0, RootRelativeLayout.Width + ((maxHeight - newHeight) / 2), RootRelativeLayout.Width, (maxHeight - RootRelativeLayout.Width));
            }

            return new Rectangle(0, ImageSize.Width * aspectY, RootRelativeLayout.Width, maxHeight - ImageSize.Width * aspectY);
        }

        #endregion
    }
}
