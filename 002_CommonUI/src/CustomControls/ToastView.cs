/*
 * Shows one short message at a time near the bottom of the current page. ShowToast runs on the
 * main thread and waits for a delay that depends on the platform. It then looks for a
 * RelativeLayout that is the content of the page, or of a master-detail page's detail page, and
 * does nothing if there is none. The single toast and its cancellation source are static and
 * shared. Any toast already showing is cancelled and removed before the new one fades in. A
 * background task hides the new toast after the delay unless that toast was replaced first.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Common.Infrastructure.Extensions;
using Common.Resources;
using static Common.Resources.AppResources;
using Common.Services;
using Common.UI.Extensions;
using Xamarin.Forms;

namespace Common.UI.CustomControls
{
	public class ToastView : ContentView
	{
		/// <summary>
		/// This is also the height the toast is placed at, so the toast's bottom sits at the
		/// parent's bottom minus the safe-area inset.
		/// </summary>
		private const int LayoutHeight = 180;

		private readonly string _message;
		private readonly float _cornerRadius;

		private ExtendedLabel _toastLabel;
		private ExtendedFrame _toastFrame;

		private static ToastView _toastView;
		private static CancellationTokenSource _toastCancellationTokenSource;

		public ToastView(string message, float cornerRadius)
		{
			_message = message;
			_cornerRadius = cornerRadius;

			Initialize();
			BuildLayout();
			ApplyStyles();
		}

		public void Initialize()
		{
			_toastLabel = new ExtendedLabel
			{
				InputTransparent = true,
				Text = _message,
				HorizontalTextAlignment = TextAlignment.Center,
				VerticalTextAlignment = TextAlignment.Center,
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.Center,
				MaxRowsCount = 3
			};

			_toastFrame = new ExtendedFrame
			{
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				VerticalOptions = LayoutOptions.CenterAndExpand,
				CornerRadius = _cornerRadius,
				Margin = new Thickness(20, 0),
				Padding = new Thickness(20, 5),
				InputTransparent = true,
				Content = _toastLabel
			};
		}

		public void BuildLayout()
		{
			Content = new StackLayout
			{
				BackgroundColor = Color.Transparent,
				InputTransparent = true,
				Children =
				{
					_toastFrame
				}
			};

			InputTransparent = true;
		}

		public void ApplyStyles()
		{
			SetStyle(AppResources.Styles.ToastViewStyle);
		}

		public void SetStyle(ToastViewStyle style)
		{
			_toastLabel.SetStyle(style);

			// The color set by the style moves to the frame, so the rounded frame shows the
			// background and the label stays transparent on top of it.
			_toastFrame.BackgroundColor = _toastLabel.BackgroundColor;
			_toastLabel.BackgroundColor = Color.Transparent;
		}

		public static void ShowToast(string message, ToastViewStyle toastLabelStyle = null, int dissappearingDelay = 3000)
		{
			Device.BeginInvokeOnMainThread(async () =>
			{
				await DeviceExtensions.OnPlatform(Task.CompletedTask, Task.Delay(500), null)
								.ConfigureAwait(true);

				var relativeLayout = (BaseApp.NavPage.CurrentPage as ContentPage)?.Content as RelativeLayout;

				if(relativeLayout is null)
				{
					relativeLayout = ((BaseApp.NavPage.CurrentPage as MasterDetailPage)?.Detail as ContentPage)?.Content as RelativeLayout;
				}

				if(relativeLayout != null)
				{
					if (_toastView != null && relativeLayout.Children.Contains(_toastView))
					{
						_toastCancellationTokenSource.Cancel();
						relativeLayout.Children.Remove(_toastView);
						_toastView = null;

						_toastCancellationTokenSource.Dispose();
					}

					// The constructor applies the default style first, and a style passed in then
					// overrides it. Without a style, the corner radius is 0.
					_toastView = new ToastView(message, toastLabelStyle?.CornerRadius ?? 0);

					if (toastLabelStyle != null)
					{
						_toastView.SetStyle(toastLabelStyle);
					}

					// For example, with a parent height of 800 and a bottom inset of 34, the
					// toast's Y is 800 − 214 = 586.
					var toastBottomInset = LayoutHeight + BaseAppSettings.Instance.SafeArea.Bottom;

					relativeLayout.Children.Add(
						_toastView, 
						null,
						Constraint.RelativeToParent(parent => parent.Height - toastBottomInset),
						Constraint.RelativeToParent(parent => parent.Width),
						Constraint.Constant(180));

					// The null check covers a toast that is removed while its 250 ms fade is still
					// running.
					new Animation(v => { if (_toastView != null) _toastView.Opacity = v; }, 0, 1, Easing.Linear).Commit(_toastView, "toast", rate: 16, length: 250);

					// The new source replaces the shared one, so only this toast's hide task can
					// be cancelled by the next ShowToast.
					_toastCancellationTokenSource = new CancellationTokenSource();
					await Task.Run(async () => { await HideToastAsync(_toastCancellationTokenSource.Token, dissappearingDelay).ConfigureAwait(false); }, 
						_toastCancellationTokenSource.Token).ConfigureAwait(false);
				}
			});
		}

		public static void HideToast(Page currentPage = null)
		{
			if (currentPage is null)
			{
				currentPage = BaseApp.NavPage?.CurrentPage;
			}

			// The layout is found the same way as in ShowToast, so only a toast on the page being
			// checked is removed.
			var relativeLayout = (currentPage as ContentPage)?.Content as RelativeLayout;

			if(relativeLayout is null)
			{
				relativeLayout = ((currentPage as MasterDetailPage)?.Detail as ContentPage)?.Content as RelativeLayout;
			}

			if (relativeLayout != null)
			{
				Device.BeginInvokeOnMainThread(() =>
				{
					if (_toastView != null && relativeLayout.Children.Contains(_toastView))
					{
						relativeLayout.Children.Remove(_toastView);
						_toastView = null;

						_toastCancellationTokenSource.Dispose();
					}
				});
			}
		}

		private static async Task HideToastAsync(CancellationToken token, int dissappearingDelay)
		{
			await Task.Delay(dissappearingDelay)
					  .ConfigureAwait(false);

			// A replaced toast's token is cancelled, so its late timer does not remove the newer
			// toast.
			if (!token.IsCancellationRequested)
			{
				HideToast(null);
			}
		}
	}
}
