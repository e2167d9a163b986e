/*
 * Declares a video view with bindable properties for the file name and a refresh command. Play,
 * Pause, Stop and BackToNormalSize are plain Action properties that stay null until something
 * assigns them, so callers must check them first. IsFullScreen is a plain property and sends no
 * change notification.
 */
using System;
using Common.Helpers;
using System.Windows.Input;
using Xamarin.Forms;

namespace Common.UI.CustomControls
{
	public class VideoPlayer : View
	{
		public static readonly BindableProperty FileNameProperty =
			BindingHelper.Create<VideoPlayer, string>(nameof(FileName));

		public static readonly BindableProperty RefreshCommandProperty =
			BindingHelper.Create<VideoPlayer, ICommand>(nameof(RefreshCommand));

		public string FileName
		{
			get => (string)GetValue(FileNameProperty);
			set => SetValue(FileNameProperty, value);
		}

		public ICommand RefreshCommand
		{
			get => (ICommand)GetValue(RefreshCommandProperty);
			set => SetValue(RefreshCommandProperty, value);
		}

		public Action Play { get; set; }

		public Action Pause { get; set; }

		public Action Stop { get; set; }

		public Action BackToNormalSize { get; set; }

		public bool IsFullScreen { get; set; }
	}
}
