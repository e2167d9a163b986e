// Stands in for Xamarin.Forms.Platform.Android's platform services, which Forms.Init installs on a
// phone: the main thread (MainQueue), timers, the animation ticker, named font sizes as Android
// gives them, hashes, the app's isolated storage, opening a URI (printed and recorded), and a
// plausible native size for views that have no Android view to measure.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace NordaTia.StandIns
{
	public sealed class PlatformServices : IPlatformServices
	{
		private static readonly HttpClient Http = new HttpClient();
		private readonly MainQueue _main;

		public PlatformServices(MainQueue main)
		{
			_main = main;
		}

		public bool IsInvokeRequired => !_main.IsCurrent;

		public string RuntimePlatform => Device.Android;

		/// <summary>
		/// This stub always reports Light, while Xamarin.Forms on Android reports Dark when the
		/// system is in night mode.
		/// </summary>
		public OSAppTheme RequestedTheme => OSAppTheme.Light;

		public void BeginInvokeOnMainThread(Action action) => _main.Post(action);

		public void StartTimer(TimeSpan interval, Func<bool> callback) => _main.StartTimer(interval, callback);

		public Ticker CreateTicker() => new MainQueueTicker(_main);

		public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

		public string GetHash(string input) => GetMD5Hash(input);

		public string GetMD5Hash(string input)
		{
			using (var md5 = MD5.Create())
				return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(input)).Select(b => b.ToString("x2")));
		}

		// The sizes of Xamarin.Forms' Android platform (in sp).
		public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
		{
			switch (size)
			{
				case NamedSize.Default:
					if (typeof(Button).IsAssignableFrom(targetElementType))
						return 14;
					if (typeof(Entry).IsAssignableFrom(targetElementType) || typeof(Editor).IsAssignableFrom(targetElementType) || typeof(SearchBar).IsAssignableFrom(targetElementType))
						return 18;
					return 14;
				case NamedSize.Micro:
					return useOldSizes ? 9 : 10;
				case NamedSize.Small:
					return useOldSizes ? 12 : 14;
				case NamedSize.Medium:
					return useOldSizes ? 14 : 17;
				case NamedSize.Large:
					return useOldSizes ? 18 : 22;
				case NamedSize.Body:
					return 16;
				case NamedSize.Caption:
					return 12;
				case NamedSize.Header:
					return 96;
				case NamedSize.Title:
					return 24;
				case NamedSize.Subtitle:
					return 16;
				default:
					throw new ArgumentOutOfRangeException(nameof(size));
			}
		}

		public Color GetNamedColor(string name) => Color.Default;

		public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => Http.GetStreamAsync(uri, cancellationToken);

		/// <summary>
		/// Files go to an "isolated" folder under StubFolder, while the Android platform wraps
		/// .NET's per-application isolated store.
		/// </summary>
		public IIsolatedStorageFile GetUserStoreForApplication() => new IsolatedStorage(Path.Combine(Stubs.StubFolder.Path, "isolated"));

		/// <summary>
		/// This stub only records the URI, while the Android platform starts an activity that opens
		/// it.
		/// </summary>
		public void OpenUriAction(Uri uri) => Phone.RecordOpenedUrl(uri.ToString(), "Device.OpenUri");

		public void QuitApplication() => _main.Stop();

		/// <summary>
		/// What an Android view would measure: text measured with its font (TextMeasure) at 1.2 lines,
		/// wrapped to the width given; controls at Android's usual touch sizes (in dp).
		/// </summary>
		public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
		{
			switch (view)
			{
				case Label label:
					return Text(label.Text ?? label.FormattedText?.ToString(), label.FontSize, widthConstraint, 0, 0, label.FontAttributes, label.FontFamily);
				case Button button:
					var size = Text(button.Text, button.FontSize, widthConstraint, 32, 24, button.FontAttributes, button.FontFamily).Request;
					return new SizeRequest(new Size(Math.Max(size.Width, 88), Math.Max(size.Height, 48)), new Size(48, 48));
				case Editor editor:
					return Field(widthConstraint, Math.Max(96, editor.FontSize * 1.2 * 3 + 24));
				case Entry entry:
					return Field(widthConstraint, Math.Max(48, entry.FontSize * 1.2 + 24));
				case SearchBar _:
					return Field(widthConstraint, 48);
				case Picker picker:
					return Text(picker.SelectedItem?.ToString() ?? picker.Title, picker.FontSize, widthConstraint, 48, 24);
				case DatePicker datePicker:
					return Text(datePicker.Date.ToString(datePicker.Format), datePicker.FontSize, widthConstraint, 16, 24);
				case TimePicker timePicker:
					return Text(DateTime.Today.Add(timePicker.Time).ToString(timePicker.Format), timePicker.FontSize, widthConstraint, 16, 24);
				case Switch _:
					return new SizeRequest(new Size(52, 32));
				case CheckBox _:
					return new SizeRequest(new Size(32, 32));
				case ActivityIndicator _:
					return new SizeRequest(new Size(48, 48));
				case ProgressBar _:
					return Field(widthConstraint, 8);
				case Slider _:
					return Field(widthConstraint, 32);
				case Stepper _:
					return new SizeRequest(new Size(128, 48));
				case Image _:
				case ImageButton _:
					return new SizeRequest(new Size(48, 48), new Size(0, 0));
				default:
					// Lists, web views and the like fill what they are given.
					return new SizeRequest(new Size(Finite(widthConstraint, 40), Finite(heightConstraint, 40)), new Size(40, 40));
			}
		}

		private static SizeRequest Text(string text, double fontSize, double widthConstraint, double padWidth, double padHeight,
			FontAttributes attributes = FontAttributes.None, string fontFamily = null)
		{
			if (fontSize <= 0)
				fontSize = 14;
			var lineHeight = Math.Ceiling(fontSize * 1.2);
			var available = double.IsInfinity(widthConstraint) || widthConstraint <= padWidth ? double.PositiveInfinity : widthConstraint - padWidth;
			var lines = 0;
			var widest = 0.0;
			foreach (var line in (text ?? string.Empty).Split('\n'))
			{
				var width = TextMeasure.Width(line, fontSize, attributes, fontFamily);
				var wrapped = width > available ? (int)Math.Ceiling(width / available) : 1;
				lines += wrapped;
				widest = Math.Max(widest, Math.Min(width, available));
			}
			var request = new Size(widest + padWidth, lines * lineHeight + padHeight);
			return new SizeRequest(request, new Size(Math.Min(request.Width, fontSize + padWidth), lineHeight + padHeight));
		}

		private static SizeRequest Field(double widthConstraint, double height) =>
			new SizeRequest(new Size(Finite(widthConstraint, 200), height), new Size(40, height));

		private static double Finite(double value, double otherwise) => double.IsInfinity(value) || double.IsNaN(value) ? otherwise : value;

		/// <summary>Animation frames every 16 ms, run on the main thread while an animation runs.</summary>
		private sealed class MainQueueTicker : Ticker
		{
			private readonly MainQueue _main;
			private Timer _timer;
			private int _framePending;

			public MainQueueTicker(MainQueue main)
			{
				_main = main;
			}

			protected override void EnableTimer()
			{
				_timer = new Timer(_ =>
				{
					if (Interlocked.Exchange(ref _framePending, 1) == 0)
						_main.PostFrame(() =>
						{
							_framePending = 0;
							SendSignals();
						});
				}, null, 16, 16);
			}

			protected override void DisableTimer()
			{
				_timer?.Dispose();
				_timer = null;
			}
		}

		/// <summary>The app's isolated storage, a folder under the app's local folder.</summary>
		private sealed class IsolatedStorage : IIsolatedStorageFile
		{
			private readonly string _root;

			public IsolatedStorage(string root)
			{
				_root = root;
			}

			private string Full(string path) => Path.Combine(_root, path);

			public Task CreateDirectoryAsync(string path)
			{
				Directory.CreateDirectory(Full(path));
				return Task.CompletedTask;
			}

			public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Full(path)));

			public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Full(path)));

			public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(Full(path))));

			public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => OpenFileAsync(path, mode, access, FileShare.Read);

			public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share)
			{
				Directory.CreateDirectory(Path.GetDirectoryName(Full(path)));
				return Task.FromResult<Stream>(new FileStream(Full(path), mode, access, share));
			}
		}
	}

	/// <summary>
	/// Finds the objects of a type that an expression reads from its closure, as RelativeLayout's
	/// expression constraints need (the Android platform's expression search).
	/// </summary>
	public sealed class ClosureSearch : ExpressionVisitor, IExpressionSearch
	{
		private readonly List<object> _found = new List<object>();
		private Type _type;

		public List<T> FindObjects<T>(Expression expression) where T : class
		{
			lock (_found)
			{
				_found.Clear();
				_type = typeof(T);
				Visit(expression);
				return _found.OfType<T>().ToList();
			}
		}

		protected override Expression VisitMember(MemberExpression node)
		{
			if (node.Expression is ConstantExpression closure && node.Member is FieldInfo field)
			{
				var value = field.GetValue(closure.Value);
				if (_type.IsInstanceOfType(value))
					_found.Add(value);
			}
			return base.VisitMember(node);
		}
	}

	/// <summary>A phone screen, the same as Xamarin.Essentials' DeviceDisplay stand-in: portrait.</summary>
	public sealed class PhoneDeviceInfo : DeviceInfo
	{
		private static Xamarin.Essentials.DisplayInfo Display => Xamarin.Essentials.DeviceDisplay.MainDisplayInfo;

		public PhoneDeviceInfo()
		{
			CurrentOrientation = DeviceOrientation.Portrait;
		}

		public override Size PixelScreenSize => new Size(Display.Width, Display.Height);

		public override Size ScaledScreenSize => new Size(Display.Width / Display.Density, Display.Height / Display.Density);

		public override double ScalingFactor => Display.Density;

		public override double DisplayRound(double value) => Math.Round(ScalingFactor * value) / ScalingFactor;
	}

	/// <summary>The system styles the Android platform gives the app's resources.</summary>
	public sealed class SystemResourcesProvider : ISystemResourcesProvider
	{
		public IResourceDictionary GetSystemResources()
		{
			var resources = new ResourceDictionary();
			resources[Device.Styles.TitleStyleKey] = LabelStyle(24);
			resources[Device.Styles.SubtitleStyleKey] = LabelStyle(16);
			resources[Device.Styles.BodyStyleKey] = LabelStyle(14);
			resources[Device.Styles.CaptionStyleKey] = LabelStyle(12);
			resources[Device.Styles.ListItemTextStyleKey] = LabelStyle(16);
			resources[Device.Styles.ListItemDetailTextStyleKey] = LabelStyle(14);
			return resources;
		}

		private static Style LabelStyle(double fontSize) => new Style(typeof(Label))
		{
			Setters = { new Setter { Property = Label.FontSizeProperty, Value = fontSize } }
		};
	}
}
