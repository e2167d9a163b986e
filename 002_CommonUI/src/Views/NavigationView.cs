/*
 * A full-width navigation bar whose requested height is the status-bar height plus the bar height.
 * The height is recalculated in the constructor and on each orientation change. Subclasses place
 * content in RelativeLayout, which Initialize creates and BuildLayout sets as Content.
 */
using System;
using Xamarin.Forms;
using Common.UI.Extensions;

using Common.Enums;
using Common.UI.Interfaces;
using Common.Infrastructure.Extensions;
using System.Runtime.CompilerServices;
using static Common.Resources.AppResources;

namespace Common.UI.Views
{
	public class NavigationView: BaseView, IDisposable
	{
        protected int StatusBarHeight, AndroidStatusBarMiddleSectionPadding;
        public int NavigationBarHeight { get; set; }

        public int Height => StatusBarHeight + NavigationBarHeight;

        public RelativeLayout RelativeLayout { get; private set; }

        public NavigationView()
		{
            CalculateHeight();
		}

		public override void Initialize()
		{
            base.Initialize();

            HorizontalOptions = LayoutOptions.FillAndExpand;
            RelativeLayout = new RelativeLayout();
        }

		public override void BuildLayout()
		{
			base.BuildLayout();

			Content = RelativeLayout;
		}

		public override void OnOrientationChanged(PageOrientation orientation)
		{
			base.OnOrientationChanged(orientation);
            CalculateHeight();
		}

		public override void Dispose()
		{
			base.Dispose();
			RelativeLayout.Children.Clear();
		}

		protected virtual void CalculateHeight()
		{
			if (Device.RuntimePlatform == Device.iOS)
			{
                // On iOS the status bar height is the safe-area top, or 20 when the safe area is
                // zero; e.g. a top inset of 44 gives Height = 44 + NavigationBarHeight. On other
                // platforms it is 0.
                StatusBarHeight = BaseAppSettings.Instance.SafeArea.IsZero() ? 20 : (int)BaseAppSettings.Instance.SafeArea.Top;
			}
			else
			{
				StatusBarHeight = 0;
			}

            AndroidStatusBarMiddleSectionPadding = 0;
            NavigationBarHeight = Constants.NavigationBarHeight;
            HeightRequest = Height;
		}
	}
}
