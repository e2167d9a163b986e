/*
 * Builds the message-details header: a high-importance flag, a business date, location, subject, a
 * wrapping row of recipients, and a frame that lists a group's members. Initialize creates the
 * controls, BuildLayout stacks them in a scroll view, ApplyStyles styles them, and AddBindings
 * ties them to HeaderViewModel; RemoveBindings undoes that binding step. Recipients and IsExpanded
 * are bindable properties fed from the view model, and their changes reach OnPropertyChanged,
 * which rebuilds the recipient row or resizes it. Once the recipient row is laid out and turns out
 * taller than one row, the See more and See less buttons are inserted a single time. The row is
 * then collapsed to one clipped row or let grow to full height.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Common.Helpers;
using Common.Infrastructure.Extensions;
using Common.Infrastructure.Interfaces;
using Common.UI.Converters;
using Common.UI.CustomControls;
using Common.UI.Extensions;
using Common.UI.Views;
using NordaTia.Models.Enums;
using NordaTia.Models.Message;
using NordaTia.Resources;
using Multilingual = NordaTia.Resources.Multilingual;
using NordaTia.ViewModels.MessageDetails;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace NordaTia.Views.MessageDetails
{
    public class HeaderView : ModeledBaseView<HeaderViewModel>
    {
        #region Fields

        /// <summary>
        /// Fixed when the type loads. It is the height of one recipient row: the row's collapsed
        /// height, the height that shows it has wrapped, and the height of name labels, comma
        /// labels and the two buttons.
        /// </summary>
        private static readonly int RowHeight = DeviceExtensions.OnDevice(30, 45);
        /// <summary>
        /// Added on each side of the measured caption width of See more and See less.
        /// </summary>
        private static readonly int SeeMoreHorizontalPadding = DeviceExtensions.DeviceValue(5);
        /// <summary>
        /// Top and bottom margin of group buttons, which keeps them inside RowHeight. InsertButtons
        /// also uses it as the highest Y that still counts as the first row.
        /// </summary>
        private static readonly int ButtonVerticalPadding = DeviceExtensions.OnDevice(4, 6);
        private static readonly int IconsSize = DeviceExtensions.OnDevice(16, 24);
        private static readonly int CrossSize = DeviceExtensions.OnDevice(10, 15);
        private static readonly int FrameCornerRadius = DeviceExtensions.OnDevice(10, 15);

        /// <summary>
        /// Holds the "To" label, one view per recipient, comma labels and, once the content wraps,
        /// the two buttons. It is clipped so a collapsed HeightRequest hides the rows below the
        /// first.
        /// </summary>
        private FlexLayout _recipientsLayout;

        private ExtendedButton _seeMoreButton;
        private ExtendedButton _seeLessButton;

        private ExtendedLabel _subjectLabel;
        private ExtendedLabel _businessDateLabel;
        private ExtendedLabel _highImportanceLabel;
        private ExtendedLabel _locationLabel;
        private ExtendedLabel _groupNameLabel;
        private ExtendedLabel _groupRecipientsLabel;
        private Image _highImportanceImage;
        private Image _businessDateImage;

        /// <summary>
        /// Set when the buttons have been inserted into _recipientsLayout. It stops SizeChanged
        /// from inserting them again, and it gates UpdateSize on IsExpanded changes.
        /// </summary>
        private bool _isSeeMoreAdded;
        private Frame _groupFrame;
        private TapGestureRecognizer _closeRecognizer;

        /// <summary>
        /// Measured width of See more plus its padding. InsertButtons uses it to check whether the
        /// button still fits at the end of the first row.
        /// </summary>
        private int _seeMoreWidth;

        #endregion

        #region Bindable properties

        public static readonly BindableProperty RecipientsProperty =
            BindingHelper.Create<HeaderView, IEnumerable<RecipientModel>>(nameof(Recipients), null);

        public IEnumerable<RecipientModel> Recipients
        {
            get => (IEnumerable<RecipientModel>) GetValue(RecipientsProperty);
            set => SetValue(RecipientsProperty, value);
        }

        public static readonly BindableProperty IsExpandedProperty =
            BindingHelper.Create<HeaderView, bool>(nameof(IsExpanded), false);

        public bool IsExpanded
        {
            get => (bool) GetValue(IsExpandedProperty);
            set => SetValue(IsExpandedProperty, value);
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Creates every control once. Bindings and styles are attached later in AddBindings and
        /// ApplyStyles, so this must run before both.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

            _highImportanceLabel = new ExtendedLabel
            {
                Text = Multilingual.Labels.HighImportance,
                Margin = new Thickness
                {
                    Right = DeviceExtensions.OnDevice(6, 9)
                },
                HeightRequest = IconsSize,
                VerticalTextAlignment = TextAlignment.Center,
                IsVisible = false
            };

            _businessDateLabel = new ExtendedLabel
            {
                HeightRequest = IconsSize,
                VerticalTextAlignment = TextAlignment.Center,
                IsVisible = false
            };

            // A MaxRowsCount of zero is also given to the group members label.
            _subjectLabel = new ExtendedLabel
            {
                MaxRowsCount = 0
            };
            _locationLabel = new ExtendedLabel();

            _highImportanceImage = new Image
            {
                IsVisible = false,
                HeightRequest = IconsSize,
                WidthRequest = IconsSize / 2,
                VerticalOptions = LayoutOptions.Center,
                Source = ImageSource.FromFile("high_importance")
            };

            _businessDateImage = new Image
            {
                IsVisible = false,
                HeightRequest = IconsSize,
                WidthRequest = IconsSize,
                VerticalOptions = LayoutOptions.Center,
                Source = ImageSource.FromFile("business_date")
            };

            _recipientsLayout = new FlexLayout
            {
                IsVisible = false,
                Wrap = FlexWrap.Wrap,
                AlignItems = FlexAlignItems.Start,
                IsClippedToBounds = true
            };

            // Half the gap between the recipient font size and the See more font size is added on
            // top, which moves the smaller caption down to line up with the names. For example,
            // fonts of 16 and 12 give a top padding of 2.
            var buttonPadding = new Thickness
            {
                Top = (AppResources.Styles.MessageDetails.RecipientLabelStyle.FontSize -
                       AppResources.Styles.MessageDetails.SeeMoreButtonStyle.FontSize) / 2f
            };


            _seeMoreButton = new ExtendedButton
            {
                Padding = buttonPadding,
                Text = Multilingual.Labels.SeeMore,
                HeightRequest = RowHeight,
                Style = AppResources.Styles.MessageDetails.SeeMoreButtonStyle
            };
            _seeLessButton = new ExtendedButton
            {
                Padding = buttonPadding,
                Text = Multilingual.Labels.SeeLess,
                HeightRequest = RowHeight,
                Style = AppResources.Styles.MessageDetails.SeeMoreButtonStyle
            };

            // Widths are set from measured text, not left to layout, because InsertButtons needs
            // the See more width before that button has ever been laid out.
            var viewSizeProvider = DependencyService.Get<IViewSizeProvider>();
            _seeLessButton.WidthRequest = viewSizeProvider.GetTextWidth(_seeLessButton, Multilingual.Labels.SeeLess) +
                                          SeeMoreHorizontalPadding * 2;
            _seeMoreWidth = (int) (viewSizeProvider.GetTextWidth(_seeMoreButton, Multilingual.Labels.SeeMore) +
                                   SeeMoreHorizontalPadding * 2);
            _seeMoreButton.WidthRequest = _seeMoreWidth;

            _groupNameLabel = new ExtendedLabel {HorizontalOptions = LayoutOptions.StartAndExpand};

            _closeRecognizer = new TapGestureRecognizer();

            var crossImage = new Image
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Source = ImageSource.FromFile("close_cross"),
                HeightRequest = CrossSize,
                WidthRequest = CrossSize
            };

            // The tap recognizer sits on a box 1.5 times the cross size, so a cross of 10 gets a
            // 15 by 15 box.
            var closeContainer = new ContentView
            {
                HorizontalOptions = LayoutOptions.End,
                Content = crossImage,
                HeightRequest = CrossSize * 1.5,
                WidthRequest = CrossSize * 1.5
            };
            closeContainer.GestureRecognizers.Add(_closeRecognizer);

            _groupRecipientsLabel = new ExtendedLabel {MaxRowsCount = 0};

            // Hidden until IsGroupVisible is bound in AddBindings. Its corner radius is also used
            // as its padding.
            _groupFrame = new Frame
            {
                CornerRadius = FrameCornerRadius,
                BackgroundColor = AppResources.Colors.AppColors.DarkGray,
                HasShadow = false,
                Margin = new Thickness(DeviceExtensions.OnDevice(20, 30), 0),
                Padding = FrameCornerRadius,
                IsVisible = false,
                Content = new StackLayout
                {
                    Children =
                    {
                        new StackLayout
                        {
                            Orientation = StackOrientation.Horizontal,
                            HorizontalOptions = LayoutOptions.FillAndExpand,
                            Children = {_groupNameLabel, closeContainer}
                        },
                        _groupRecipientsLabel
                    }
                }
            };
        }

        /// <summary>
        /// Wraps everything in a ScrollView and starts the view at the top of its parent, so an
        /// expanded recipient list can scroll.
        /// </summary>
        public override void BuildLayout()
        {
            base.BuildLayout();
            VerticalOptions = LayoutOptions.Start;

            Content = new ScrollView
            {
                Content = new StackLayout
                {
                    BackgroundColor = AppResources.Colors.Background.LightGray,
                    Padding = new Thickness(Common.Resources.AppResources.Constants.HorizontalPadding, 10),
                    Children =
                    {
                        new StackLayout
                        {
                            Orientation = StackOrientation.Horizontal,
                            Spacing = 2,
                            Children =
                            {
                                _highImportanceImage,
                                _highImportanceLabel,
                                _businessDateImage,
                                _businessDateLabel
                            }
                        },
                        _locationLabel,
                        _subjectLabel,
                        _recipientsLayout,
                        _groupFrame
                    }
                }
            };
        }

        public override void ApplyStyles()
        {
            base.ApplyStyles();
            _highImportanceLabel.SetStyle(AppResources.Styles.MessageDetails.InfoLabelStyle);
            _businessDateLabel.SetStyle(AppResources.Styles.MessageDetails.InfoLabelStyle);
            _subjectLabel.SetStyle(AppResources.Styles.MessageDetails.SubjectLabelStyle);
            _locationLabel.SetStyle(AppResources.Styles.MessageDetails.LocationLabelStyle);
            _groupNameLabel.SetStyle(AppResources.Styles.MessageDetails.GroupNameLabelStyle);
        }

        /// <summary>
        /// Recipients and IsExpanded are bound on the view itself, so changes in the view model
        /// arrive through OnPropertyChanged. The SizeChanged handler is attached here and detached
        /// in RemoveBindings.
        /// </summary>
        public override void AddBindings()
        {
            base.AddBindings();

            _recipientsLayout.SizeChanged += OnRecipientsLayoutSizeChanged;
            _highImportanceLabel.SetBinding(IsVisibleProperty, nameof(ViewModel.IsHighImportance));

            _highImportanceImage.SetBinding(IsVisibleProperty, nameof(ViewModel.IsHighImportance));

            _businessDateLabel.SetBinding(Label.TextProperty, nameof(ViewModel.BusinessDateString));
            // The date label and date image are shown only when BusinessDate is not null, while
            // the label text comes from BusinessDateString.
            _businessDateLabel.SetBinding(IsVisibleProperty, nameof(ViewModel.BusinessDate),
                converter: new NotNullVisibilityConverter());

            _businessDateImage.SetBinding(IsVisibleProperty, nameof(ViewModel.BusinessDate),
                converter: new NotNullVisibilityConverter());

            _locationLabel.SetBinding(Label.TextProperty, nameof(ViewModel.Location));
            _subjectLabel.SetBinding(Label.TextProperty, nameof(ViewModel.Subject));

            _seeMoreButton.SetBinding(Button.CommandProperty, nameof(ViewModel.ExpandCollapseCommand));
            _seeLessButton.SetBinding(Button.CommandProperty, nameof(ViewModel.ExpandCollapseCommand));

            _groupNameLabel.SetBinding(Label.TextProperty, nameof(ViewModel.Group));
            _groupFrame.SetBinding(IsVisibleProperty, nameof(ViewModel.IsGroupVisible));
            _closeRecognizer.SetBinding(TapGestureRecognizer.CommandProperty, nameof(ViewModel.HideGroupCommand));
            _groupRecipientsLabel.SetBinding(Label.FormattedTextProperty, nameof(ViewModel.GroupRecipients));

            _recipientsLayout.SetBinding(IsVisibleProperty, nameof(ViewModel.IsRecipientsVisible));

            this.SetBinding(IsExpandedProperty, nameof(ViewModel.IsExpanded));
            this.SetBinding(RecipientsProperty, nameof(ViewModel.Recipients));
        }

        /// <summary>
        /// Removes the bindings and the SizeChanged handler that AddBindings attached, in roughly
        /// reverse order, before calling the base method.
        /// </summary>
        public override void RemoveBindings()
        {
            RemoveBinding(RecipientsProperty);
            RemoveBinding(IsExpandedProperty);
            _recipientsLayout.RemoveBinding(IsVisibleProperty);
            _groupRecipientsLabel.RemoveBinding(Label.FormattedTextProperty);
            _closeRecognizer.RemoveBinding(TapGestureRecognizer.CommandProperty);
            _groupFrame.RemoveBinding(IsVisibleProperty);
            _groupNameLabel.RemoveBinding(Label.TextProperty);
            _seeLessButton.RemoveBinding(Button.CommandProperty);
            _seeMoreButton.RemoveBinding(Button.CommandProperty);
            _subjectLabel.RemoveBinding(Label.TextProperty);
            _locationLabel.RemoveBinding(Label.TextProperty);
            _businessDateImage.RemoveBinding(IsVisibleProperty);
            _businessDateLabel.RemoveBinding(IsVisibleProperty);
            _businessDateLabel.RemoveBinding(Label.TextProperty);
            _highImportanceImage.RemoveBinding(IsVisibleProperty);
            _highImportanceLabel.RemoveBinding(IsVisibleProperty);
            _recipientsLayout.SizeChanged -= OnRecipientsLayoutSizeChanged;

            base.RemoveBindings();
        }

        /// <summary>
        /// An IsExpanded change resizes the row only after the buttons exist. Before that, the row
        /// still has its natural height, which the first SizeChanged needs in order to detect
        /// wrapping. A Recipients change always rebuilds the row.
        /// </summary>
        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            if (propertyName == IsExpandedProperty.PropertyName && _isSeeMoreAdded)
            {
                UpdateSize();
            }
            else if (propertyName == RecipientsProperty.PropertyName)
            {
                UpdateRecipients();
            }
        }

        #endregion

        #region Event handlers

        /// <summary>
        /// Fires on every size change, including those caused by UpdateSize itself. The flag makes
        /// the insertion happen once per recipient list. A height above RowHeight means the
        /// children wrapped onto more than one row; UpdateSize then collapses the row unless
        /// IsExpanded is set.
        /// </summary>
        private void OnRecipientsLayoutSizeChanged(object sender, EventArgs e)
        {
            if (!_isSeeMoreAdded && _recipientsLayout.Height > RowHeight)
            {
                InsertButtons();

                _isSeeMoreAdded = true;
                UpdateSize();
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Walks the children in order and counts those that are in the first row and leave room
        /// for See more after them. It stops at the first child whose Y is past
        /// ButtonVerticalPadding, or whose right edge plus _seeMoreWidth reaches the row width. For
        /// example, with a width of 300, a button width of 60 and children at X 0, 30 and 130 with
        /// widths 30, 100 and 120, the third check gives 130 + 120 + 60 = 310, so the index is 2.
        /// </summary>
        private void InsertButtons()
        {
            var index = 0;

            foreach (var label in _recipientsLayout.Children)
            {
                if (label.Y > ButtonVerticalPadding)
                {
                    break;
                }

                if (label.X + label.Width + _seeMoreWidth >= _recipientsLayout.Width)
                {
                    break;
                }

                index++;
            }

            // See more takes that index, which pushes the later children onto lower rows. See less
            // goes after every recipient.
            _recipientsLayout.Children.Insert(index, _seeMoreButton);
            _recipientsLayout.Children.Add(_seeLessButton);
        }

        /// <summary>
        /// Collapsed, the row is held at RowHeight and clipping hides everything below See more.
        /// Expanded, a HeightRequest of -1 returns the row to its measured height and See more is
        /// hidden. The visibility of See less is not changed here.
        /// </summary>
        private void UpdateSize()
        {
            _seeMoreButton.IsVisible = !IsExpanded;
            _recipientsLayout.HeightRequest = IsExpanded ? -1 : RowHeight;
            _recipientsLayout.VerticalOptions = IsExpanded ? LayoutOptions.StartAndExpand : LayoutOptions.Start;
        }

        private void UpdateRecipients()
        {
            // Clearing also removes both buttons, so they are added again after layout if the new
            // list wraps. With a null or empty Recipients the layout is left empty.
            _recipientsLayout.Children.Clear();

            // Covers both a null sequence and an empty one.
            if (Recipients?.Any() != true)
            {
                return;
            }

            // The last recipient view added. It decides how the comma before the next recipient is
            // written.
            View lastView = null;

            var toLabel = new ExtendedLabel
            {
                Text = Multilingual.Labels.To,
                VerticalTextAlignment = TextAlignment.Center
            };
            toLabel.SetStyle(AppResources.Styles.MessageDetails.RecipientLabelStyle);
            _recipientsLayout.Children.Add(toLabel);

            // A comma follows each recipient except the last. After a label, the comma is appended
            // to its text. After a group button, a separate comma label is added. For example,
            // account A, group G and account B give: To, " A,", the G button, ",", " B".
            Recipients.ForEach(recipient =>
            {
                if (lastView is Label label)
                {
                    label.Text += ",";
                }
                else if (lastView != null)
                {
                    var comma = new ExtendedLabel
                    {
                        Text = ",",
                        HeightRequest = RowHeight,
                        VerticalTextAlignment = TextAlignment.Center
                    };
                    comma.SetStyle(AppResources.Styles.MessageDetails.RecipientLabelStyle);

                    _recipientsLayout.Children.Add(comma);
                }

                // Any type other than Account is shown as a button that opens its group.
                if (recipient.Type == RecipientType.Account)
                {
                    var nameLabel = new ExtendedLabel
                    {
                        Text = " " + recipient.Name,
                        LineBreakMode = LineBreakMode.TailTruncation,
                        HeightRequest = RowHeight,
                        VerticalTextAlignment = TextAlignment.Center,
                    };
                    // Read recipients get the normal recipient style; unread ones get the not-read
                    // style.
                    nameLabel.SetStyle(recipient.IsRead
                        ? AppResources.Styles.MessageDetails.RecipientLabelStyle
                        : AppResources.Styles.MessageDetails.NotReadRecipientLabelStyle);
                    lastView = nameLabel;
                }
                else
                {
                    var groupButton = new ExtendedButton
                    {
                        HeightRequest = RowHeight - ButtonVerticalPadding * 2,
                        Margin = new Thickness(0, ButtonVerticalPadding),
                        Padding = 0,
                        Text = "   " + recipient.Name + " +   ",
                        Command = ViewModel.ShowGroupCommand,
                        CommandParameter = recipient.Id
                    };
                    groupButton.SetStyle(AppResources.Styles.MessageDetails.GroupButtonStyle);
                    lastView = groupButton;
                }

                _recipientsLayout.Children.Add(lastView);
            });

            // Rebuilding after the buttons were first added clears the flag and the height request,
            // so SizeChanged adds them again once the new list is laid out and wraps.
            if (_isSeeMoreAdded)
            {
                _isSeeMoreAdded = false;
                _recipientsLayout.HeightRequest = -1;
            }
        }

        #endregion
    }
}
