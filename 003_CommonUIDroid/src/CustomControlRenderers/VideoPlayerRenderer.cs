/*
 * Renders VideoPlayer as an inflated video_player layout holding a VideoView and a play button,
 * driven by an ExtendedMediaController whose fullscreen button calls OnSwitchMode. Going
 * fullscreen inflates a second copy of the layout over the activity content and moves the position
 * and playing state into it. BackToNormalSize reverses this and removes the copy.
 * Element.IsFullScreen selects which view pair Play, Pause, Stop and UpdatePlayerState act on.
 * These methods are handed to the element as delegates, and UpdatePlayerState sets the visibility
 * of the views and buttons and whether the preview frame shows.
 */
using System;
using System.ComponentModel;
using System.Windows.Input;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Media;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using Common.Resources.Multilingual;
using Common.UI.CustomControls;
using Common.UI.Droid.CustomControlRenderers;
using Common.UI.Droid.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using ImageButton = Android.Widget.ImageButton;
using MediaController = Android.Widget.MediaController;
using RelativeLayout = Android.Widget.RelativeLayout;

[assembly: ExportRenderer(typeof(VideoPlayer), typeof(VideoPlayerRenderer))]

namespace Common.UI.Droid.CustomControlRenderers
{
    /// <summary>
    /// VideoPlayerRenderer.
    /// </summary>
    public class VideoPlayerRenderer : ViewRenderer<VideoPlayer, RelativeLayout>, MediaPlayer.IOnPreparedListener, MediaPlayer.IOnErrorListener
    {
        /// <summary>
        /// The fields ending in FullScreen are null before the first switch to fullscreen and are
        /// reset to null by BackToNormalSize.
        /// </summary>
        private ExtendedMediaController _mediaController;
        private ExtendedMediaController _mediaControllerFullScreen;

        private VideoView _videoView;
        private VideoView _videoViewFullScreen;

        private ImageButton _playButton;
        private ImageButton _playButtonFullScreen;
        private RelativeLayout _relativeLayoutFullScreen;

        /// <summary>
        /// Kept so that a fullscreen view created later can load the same file.
        /// </summary>
        private string _videoFileName;
        private ICommand _refreshCommand;
        /// <summary>
        /// A frame taken from the video, used as the view background while not playing. This class
        /// owns it and disposes it.
        /// </summary>
        private BitmapDrawable _previewBitmap;

        /// <summary>
        /// Initializes a new instance of the <see cref="VideoPlayerRenderer"/> class.
        /// </summary>
        /// <param name="context">Context.</param>
        public VideoPlayerRenderer(Context context) : base(context) { }

        public void OnPrepared(MediaPlayer mediaPlayer)
        {
            // Every prepared video, in either view, loops.
            mediaPlayer.Looping = true;
        }

        /// <summary>
        /// Returning true marks the error as handled. The check uses whichever view is active for
        /// the current mode.
        /// </summary>
        public bool OnError(MediaPlayer mp, [GeneratedEnum] MediaError what, int extra)
        {
            // don't show dialog about error when video has been stopped 
            return Element.IsFullScreen ? !_videoViewFullScreen.IsPlaying : !_videoView.IsPlaying;
        }

        /// <inheritdoc />
        protected override void OnElementChanged(ElementChangedEventArgs<VideoPlayer> e)
        {
            // The native layout is inflated once, before the base call, and reused on later
            // element changes.
            if (Control == null)
            {
                var layoutInflater = (LayoutInflater)Context.GetSystemService(Context.LayoutInflaterService);
                var relativeLayoutVideoPlayer = (RelativeLayout)layoutInflater.Inflate(Resource.Layout.video_player, null);
                SetNativeControl(relativeLayoutVideoPlayer);
            }

            base.OnElementChanged(e);

            if (e.NewElement != null)
            {
                // CreateVideoPlayer runs before SetRefreshCommand, so the controller is built with
                // the earlier _refreshCommand. It then receives the element's command through its
                // RefreshCommand property.
                CreateVideoPlayer();
                SetVideoFile();
                SetRefreshCommand();

                // These delegates let code holding the VideoPlayer start, pause, stop and leave
                // fullscreen through this renderer.
                Element.Play = Play;
                Element.Pause = Pause;
                Element.Stop = Stop;
                Element.BackToNormalSize = BackToNormalSize;
            }
        }

        /// <inheritdoc />
        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            if (e.PropertyName == VideoPlayer.FileNameProperty.PropertyName)
            {
                SetVideoFile();
            }
            else if (e.PropertyName == VideoPlayer.RefreshCommandProperty.PropertyName)
            {
                SetRefreshCommand();
            }
        }

        /// <inheritdoc />
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Leaving fullscreen first removes the overlay from the activity and disposes the
                // fullscreen controller. Only the normal-mode objects are disposed below.
                if (Element.IsFullScreen)
                {
                    BackToNormalSize();
                }

                _mediaController?.Dispose();
                _videoView?.Dispose();
                if (_playButton != null)
                {
                    _playButton.Click -= PlayButtonClickHandler;
                    _playButton.Dispose();
                }
                _previewBitmap?.Dispose();
            }

            base.Dispose(disposing);
        }

        private void CreateVideoPlayer()
        {
            _videoView = Control.FindViewById<VideoView>(Resource.Id.video_vv);
            _playButton = Control.FindViewById<ImageButton>(Resource.Id.video_ib_playbutton);
            // Passing false selects the full_size icon, and OnSwitchMode becomes the action of the
            // fullscreen button.
            _mediaController = new ExtendedMediaController(Context, false, OnSwitchMode, _refreshCommand);
            _videoView.SetMediaController(_mediaController);
            _videoView.SetOnPreparedListener(this);
            _videoView.SetOnErrorListener(this);
            _playButton.Click += PlayButtonClickHandler;
            // make sure that button will aligned at parent center
            _playButton.BringToFront();
        }

        private void SetVideoFile()
        {
            // Playback of the previous file is stopped, and its preview disposed, before the new
            // path is set.
            Stop();
            
            if (_previewBitmap != null)
            {
                _previewBitmap.Dispose();
                _previewBitmap = null;
            }

            // Null or whitespace names become empty, which clears both views' paths and leaves no
            // preview.
            _videoFileName = string.IsNullOrWhiteSpace(Element.FileName) ? string.Empty : Element.FileName;
            if (string.IsNullOrWhiteSpace(_videoFileName))
            {
                _videoView.SetVideoPath(string.Empty);
                _videoViewFullScreen?.SetVideoPath(string.Empty);
            }
            else
            {
                // The fullscreen view gets the path only if it currently exists.
                _videoViewFullScreen?.SetVideoPath(_videoFileName);
                _videoView.SetVideoPath(_videoFileName);
                try
                {
                    using (var retriever = new MediaMetadataRetriever())
                    {
                        retriever.SetDataSource(_videoFileName);
                        // The preview frame is read at _videoView.Duration / 2. Any failure while
                        // reading it is swallowed, leaving the view without a preview.
                        using (var bitmap = retriever.GetFrameAtTime(_videoView.Duration / 2))
                        {
                            _previewBitmap = new BitmapDrawable(bitmap);
                            _videoView.Background = _previewBitmap;                            
                        }
                    }
                }
                catch (Exception) 
                {
                    // do nothing
                }
            }

            // With isPlaying false, this shows the play button and the preview whenever a file
            // name is set.
            UpdatePlayerState();
        }

        private void SetRefreshCommand()
        {
            // Stored so that a fullscreen controller created later gets the same command.
            // Controllers that already exist are updated in place.
            _refreshCommand = Element.RefreshCommand;
            if (_mediaController != null)
            {
                _mediaController.RefreshCommand = _refreshCommand;
            }
            if (_mediaControllerFullScreen != null)
            {
                _mediaControllerFullScreen.RefreshCommand = _refreshCommand;
            }
        }

        private void PlayButtonClickHandler(object s, EventArgs args)
        {
            Play();
        }

        private void Play()
        {
            var videoView = Element.IsFullScreen ? _videoViewFullScreen : _videoView;
            // A duration of 0 or less is treated as a video that cannot play, and a long toast is
            // shown instead.
            if (videoView.Duration > 0)
            {
                videoView.Start();
                // Passing true hides the play button and removes the preview background from the
                // active view.
                UpdatePlayerState(true);
            }
            else
            {
                Toast.MakeText(Context, CommonLabels.UnsupportedVideoFormat, ToastLength.Long).Show();
            }
        }

        private void Pause()
        {
            if (Element.IsFullScreen)
            {
                _videoViewFullScreen.Pause();
                _mediaController.Hide();
            }
            else
            {
                _videoView.Pause();
                _mediaController.Hide();
            }
            
            // The default isPlaying value of false brings the play button and the preview back.
            UpdatePlayerState();
        }

        private void Stop()
        {
            if (Element.IsFullScreen)
            {
                _videoViewFullScreen.StopPlayback();
            }
            else
            {
                _videoView.StopPlayback();
            }

            // As after a pause, the play button and preview return when a file is set.
            UpdatePlayerState();
        }

        private void UpdatePlayerState(bool isPlaying = false)
        {
            // Visibility depends on the element's FileName, not on _videoFileName. For example,
            // FileName set and isPlaying false gives a visible view with the preview and a visible
            // play button, while no FileName hides both.
            var hasVideoFile = !string.IsNullOrWhiteSpace(Element.FileName);

            if (Element.IsFullScreen)
            {
                // In fullscreen the normal pair is hidden, so only the overlay copy shows.
                _videoView.Visibility = ViewStates.Gone;
                _playButton.Visibility = ViewStates.Gone;

                //This shows or hides the difference between the preview bitmap of the regular Video Player and the FullScreen one
                _videoViewFullScreen.Background = isPlaying ? null : _previewBitmap;
                _videoViewFullScreen.Visibility = hasVideoFile ? ViewStates.Visible : ViewStates.Gone;
                _playButtonFullScreen.Visibility = hasVideoFile && !isPlaying ? ViewStates.Visible : ViewStates.Gone;
            }
            else
            {
                //This shows or hides the difference between the preview bitmap of the regular Video Player and the FullScreen one
                _videoView.Background = isPlaying ? null : _previewBitmap;
                _videoView.Visibility = hasVideoFile ? ViewStates.Visible : ViewStates.Gone;
                _playButton.Visibility = hasVideoFile && !isPlaying ? ViewStates.Visible : ViewStates.Gone;
            }
        }

        private void BackToNormalSize()
        {
            // Nothing happens unless Context is an Activity with an android.R.id.content root,
            // from which the overlay is removed.
            if (Context is Activity parentActivity)
            {
                var root = parentActivity.FindViewById<ViewGroup>(Android.Resource.Id.Content);
                if (root != null)
                {
                    // Position and playing state are read before StopPlayback ends the fullscreen
                    // playback.
                    var position = _videoViewFullScreen.CurrentPosition;
                    var isPlaying = _videoViewFullScreen.IsPlaying;
                    _videoViewFullScreen.StopPlayback();
                    _mediaControllerFullScreen.Dispose();
                    _mediaControllerFullScreen = null;
                    _playButtonFullScreen.Click -= PlayButtonClickHandler;
                    // Detaching the overlay and nulling the fields returns the renderer to its
                    // normal-mode state, in which the fullscreen fields are null.
                    root.RemoveView(_relativeLayoutFullScreen);
                    _videoViewFullScreen = null;
                    _relativeLayoutFullScreen = null;
                    _playButtonFullScreen = null;
                    _videoView.SeekTo(position);
                    if (isPlaying)
                    {
                        _videoView.Start();
                    }

                    // IsFullScreen is cleared before UpdatePlayerState so that it takes the normal
                    // branch. For example, a video playing at position 42000 resumes in the normal
                    // view at 42000 with the button hidden.
                    Element.IsFullScreen = false;
                    UpdatePlayerState(isPlaying);
                }
            }
        }

        private void OnSwitchMode()
        {
            // The same handler serves the fullscreen buttons of both controllers, so it toggles
            // based on the current mode.
            if (Element.IsFullScreen)
            {
                BackToNormalSize();
            }
            else
            {
                if (Context is Activity parentActivity)
                {
                    var position = _videoView.CurrentPosition;
                    var isPlaying = _videoView.IsPlaying;
                    var layoutInflater = (LayoutInflater)Context.GetSystemService(Context.LayoutInflaterService);
                    // The normal view is paused, not stopped, while the overlay covers it.
                    _videoView.Pause();

                    _relativeLayoutFullScreen = (RelativeLayout)layoutInflater.Inflate(Resource.Layout.video_player, null);
                    // -1 by -1 is MATCH_PARENT in both directions, so the copy covers the
                    // activity's content.
                    parentActivity.AddContentView(_relativeLayoutFullScreen, new ViewGroup.LayoutParams(-1, -1));
                    _videoViewFullScreen = _relativeLayoutFullScreen.FindViewById<VideoView>(Resource.Id.video_vv);
                    _videoViewFullScreen.SetOnPreparedListener(this);
                    _videoViewFullScreen.SetOnErrorListener(this);
                    _playButtonFullScreen = _relativeLayoutFullScreen.FindViewById<ImageButton>(Resource.Id.video_ib_playbutton);
                    _playButtonFullScreen.Click += PlayButtonClickHandler;
                    // make sure that button will aligned at parent center
                    _playButtonFullScreen.BringToFront();

                    // Passing true gives the controller the normal_size icon. It shares
                    // OnSwitchMode and the current refresh command.
                    _mediaControllerFullScreen = new ExtendedMediaController(_videoViewFullScreen.Context, true, OnSwitchMode, _refreshCommand);

                    if (!string.IsNullOrWhiteSpace(_videoFileName))
                    {
                        _videoViewFullScreen.SetVideoPath(_videoFileName);
                    }
                    _videoViewFullScreen.SetMediaController(_mediaControllerFullScreen);
                    // The saved position and state carry over. For example, a video paused at
                    // 42000 ms opens fullscreen at 42000 ms, paused, with its play button shown.
                    _videoViewFullScreen.SeekTo(position);
                    if (isPlaying)
                    {
                        _videoViewFullScreen.Start();
                    }

                    // IsFullScreen is set before UpdatePlayerState so that the normal pair is
                    // hidden and the fullscreen pair shown.
                    Element.IsFullScreen = true;
                    UpdatePlayerState(isPlaying);
                }
            }
        }
    }
}
