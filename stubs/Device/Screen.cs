// Stands in for the screen part of Xamarin.Forms' Android platform (Platform, the page renderers
// and their containers): the pages in front get IsPlatformEnabled, Appearing and a layout at the
// screen's size; pages that leave the front get Disappearing. This follows Application.MainPage,
// the modal stack, NavigationPage's current page, FlyoutPage's flyout and detail and a tabbed
// page's current page, as Android shows them after start, push, pop, modal push/pop and a detail
// change; while a FlyoutPage is presented its flyout is in front (the drawer covers the detail) and
// the back key closes it. The lists on the pages shown show their rows (ListRows). A view asked
// to take the focus takes it, and the view that had it loses it. Alerts, action sheets and prompts
// are printed and answered as a user would: the accept button, the first choice, the initial text
// (or the next of Replies, when a test or the console's answer queued one).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace NordaTia.StandIns
{
	public enum DialogKind
	{
		Alert,
		ActionSheet,
		Prompt
	}

	/// <summary>A dialog the screen showed, with the button or text the user answered.</summary>
	public sealed class Dialog
	{
		public DialogKind Kind { get; internal set; }

		public Page Page { get; internal set; }

		public string Title { get; internal set; }

		public string Message { get; internal set; }

		/// <summary>The buttons as shown: for an alert cancel then accept; for an action sheet the choices, destruction, cancel.</summary>
		public IReadOnlyList<string> Buttons { get; internal set; }

		/// <summary>The button tapped (alert, action sheet) or the text entered (prompt).</summary>
		public string Answer { get; internal set; }

		public override string ToString() =>
			$"[{Kind}] {Title} | {Message} | {string.Join(" / ", Buttons ?? new string[0])} -> {Answer}";
	}

	public sealed class Screen
	{
		private readonly MainQueue _main;
		private readonly List<Dialog> _dialogs = new List<Dialog>();
		private readonly ConditionalWeakTable<Page, object> _watched = new ConditionalWeakTable<Page, object>();
		private List<Page> _shown = new List<Page>();
		private Application _application;
		private readonly List<TaskCompletionSource<bool>> _waiting = new List<TaskCompletionSource<bool>>();
		private readonly Dictionary<NavigationPage, Page> _popping = new Dictionary<NavigationPage, Page>();
		private Page _front;
		private bool _refreshPosted;
		private HashSet<ListRows> _lists = new HashSet<ListRows>();
		private static VisualElement _focused;

		internal Screen(MainQueue main)
		{
			_main = main;
			MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, OnAlert);
			MessagingCenter.Subscribe<Page, ActionSheetArguments>(this, Page.ActionSheetSignalName, OnActionSheet);
			MessagingCenter.Subscribe<Page, PromptArguments>(this, Page.PromptSignalName, OnPrompt);
		}

		/// <summary>The app shown.</summary>
		public Application Application => _application;

		/// <summary>The pages in front, outermost first (e.g. NavigationPage, then its current page).</summary>
		public IReadOnlyList<Page> ShownPages => _main.Invoke(() => _shown.ToArray());

		/// <summary>The innermost page in front: what the user looks at.</summary>
		public Page CurrentPage => _main.Invoke(() => _front);

		/// <summary>Every dialog shown so far, oldest first.</summary>
		public IReadOnlyList<Dialog> Dialogs
		{
			get { lock (_dialogs) return _dialogs.ToArray(); }
		}

		/// <summary>The last alert, action sheet or prompt shown.</summary>
		public Dialog LastAlert
		{
			get { lock (_dialogs) return _dialogs.LastOrDefault(); }
		}

		/// <summary>Raised on the main thread when another page comes in front.</summary>
		public event Action<Page> FrontChanged;

		/// <summary>Answers for the next dialogs (a button's text, or a prompt's text), used before the default answer.</summary>
		public ConcurrentQueue<string> Replies { get; } = new ConcurrentQueue<string>();

		/// <summary>Shows the app, as the Android activity does when it loads the application.</summary>
		public void Show(Application application)
		{
			_application = application;
			application.PropertyChanged += (sender, e) =>
			{
				if (e.PropertyName == nameof(Application.MainPage))
					Refresh();
			};
			application.ModalPushed += (sender, e) => Refresh();
			application.ModalPopped += (sender, e) => Refresh();
			Refresh();
		}

		/// <summary>Brings the screen up to date on the main thread, soon (many changes make one update).</summary>
		public void Refresh()
		{
			lock (_dialogs)
			{
				if (_refreshPosted)
					return;
				_refreshPosted = true;
			}
			_main.Post(Update);
		}

		// Like the Android renderer, a NavigationPage's push or pop finishes once the page has
		// appeared (so after `await PushAsync(page)` the page has had its Appearing).
		private Task<bool> AfterUpdate()
		{
			var done = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
			lock (_dialogs)
				_waiting.Add(done);
			Refresh();
			return done.Task;
		}

		private void Update()
		{
			List<TaskCompletionSource<bool>> waiting;
			lock (_dialogs)
			{
				_refreshPosted = false;
				waiting = _waiting.ToList();
				_waiting.Clear();
			}
			try
			{
				Show();
			}
			finally
			{
				foreach (var done in waiting)
					done.SetResult(true);
			}
		}

		private void Show()
		{
			var app = _application;
			if (app?.MainPage == null)
				return;
			var modals = app.NavigationProxy.ModalStack;
			var top = modals.Count > 0 ? modals[modals.Count - 1] : app.MainPage;
			var shown = new List<Page>();
			var newFront = Collect(top, shown);

			var hidden = _shown.Where(page => !shown.Contains(page)).Reverse().ToList();
			var front = _front;
			_shown = shown;
			_front = newFront;
			foreach (var page in hidden)
			{
				Log("hidden", page);
				((IPageController)page).SendDisappearing();
			}
			foreach (var page in shown)
			{
				Watch(page);
				Enable(page);
			}
			foreach (var page in shown)
				((IPageController)page).SendAppearing();
			ShowLists();
			if (newFront != front)
			{
				Log("shown", newFront);
				FrontChanged?.Invoke(newFront);
			}

			// Android lays the page out after it has appeared.
			_main.Post(() =>
			{
				if (_shown.Count == 0 || _shown[0] != top)
					return;
				var screen = Device.Info.ScaledScreenSize;
				var bounds = new Rectangle(0, 0, screen.Width, screen.Height);
				if (top.Bounds != bounds)
					top.Layout(bounds);
				else
					top.ForceLayout();
			});
		}

		/// <summary>Adds the page and the pages it shows; returns the innermost page in front.</summary>
		private Page Collect(Page page, List<Page> shown)
		{
			shown.Add(page);
			switch (page)
			{
				case NavigationPage navigation:
					var current = navigation.CurrentPage;
					var stack = navigation.Navigation.NavigationStack;
					// A page being popped has already left the screen, though it is still on the stack.
					if (_popping.TryGetValue(navigation, out var popped) && popped == current && stack.Count > 1)
						current = stack[stack.Count - 2];
					return current != null ? Collect(current, shown) : page;
				case FlyoutPage flyout:
					var menu = flyout.Flyout != null ? Collect(flyout.Flyout, shown) : page;
					var detail = flyout.Detail != null ? Collect(flyout.Detail, shown) : page;
					return flyout.IsPresented ? menu : detail;
				case IPageContainer<Page> container:
					return container.CurrentPage != null ? Collect(container.CurrentPage, shown) : page;
				default:
					return page;
			}
		}

		private void Watch(Page page)
		{
			if (_watched.TryGetValue(page, out _))
				return;
			_watched.Add(page, null);
			if (page is NavigationPage || page is FlyoutPage || page is IPageContainer<Page>)
				page.PropertyChanged += OnContainerChanged;
			// As the Android FlyoutPage renderer does: the back key closes the open drawer.
			if (page is FlyoutPage flyout)
				flyout.BackButtonPressed += (sender, e) =>
				{
					if (!flyout.IsPresented || !((IFlyoutPageController)flyout).CanChangeIsPresented)
						return;
					e.Handled = true;
					flyout.IsPresented = false;
				};
			if (page is NavigationPage navigation)
			{
				var controller = (INavigationPageController)navigation;
				controller.PushRequested += (sender, e) => e.Task = AfterUpdate();
				controller.PopToRootRequested += (sender, e) => e.Task = AfterUpdate();
				controller.PopRequested += (sender, e) =>
				{
					_popping[navigation] = e.Page;
					e.Task = AfterUpdate();
				};
			}
			page.DescendantAdded += (sender, e) =>
			{
				if (e.Element is VisualElement visual && !(visual is Page))
					Enable(visual);
			};
		}

		private void OnContainerChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == nameof(NavigationPage.CurrentPage) || e.PropertyName == nameof(FlyoutPage.Detail) || e.PropertyName == nameof(FlyoutPage.Flyout)
				|| e.PropertyName == nameof(FlyoutPage.IsPresented))
			{
				if (sender is NavigationPage navigation)
					_popping.Remove(navigation);
				Refresh();
			}
		}

		// As each Android renderer does for its element: the page and every view on it.
		private void Enable(Page page)
		{
			page.IsPlatformEnabled = true;
			foreach (var element in ((IElementController)page).LogicalChildren.SelectMany(Descendants))
			{
				if (element is VisualElement visual && !(visual is Page))
					Enable(visual);
			}
		}

		private static readonly ConditionalWeakTable<VisualElement, object> Enabled = new ConditionalWeakTable<VisualElement, object>();

		private void Enable(VisualElement visual)
		{
			visual.IsPlatformEnabled = true;
			if (Enabled.TryGetValue(visual, out _))
				return;
			Enabled.Add(visual, null);
			visual.FocusChangeRequested += (sender, e) => e.Result = Focus(visual, e.Focus);
			if (visual is ScrollView scroll)
				scroll.ScrollToRequested += (sender, e) => ScrollTo(scroll, e);
			if (visual is ListView list)
			{
				// A list whose items change shows its rows anew.
				list.PropertyChanged += (sender, e) =>
				{
					if (e.PropertyName == nameof(ListView.IsVisible) || e.PropertyName == nameof(ListView.ItemsSource) || e.PropertyName == nameof(ListView.IsGroupingEnabled))
						Refresh();
				};
				var items = ((ITemplatedItemsView<Cell>)list).TemplatedItems;
				((INotifyCollectionChanged)items).CollectionChanged += (sender, e) => Refresh();
				items.GroupedCollectionChanged += (sender, e) => Refresh();
			}
		}

		/// <summary>A view in a list's row: enabled as the row's Android view is made.</summary>
		internal static void EnableAll(View view)
		{
			foreach (var visual in Descendants(view).OfType<VisualElement>())
				Phone.Screen.Enable(visual);
		}

		/// <summary>
		/// As an Android view taking or losing the focus tells its renderer: the view's IsFocused
		/// changes (Focused / Unfocused), and the view that had the focus loses it.
		/// </summary>
		public static bool Focus(VisualElement visual, bool focus)
		{
			if (focus && _focused != null && _focused != visual)
				Focus(_focused, false);
			_focused = focus ? visual : _focused == visual ? null : _focused;
			((IElementController)visual).SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, focus);
			return true;
		}

		/// <summary>The lists on the pages shown show their rows; lists no longer shown hide theirs.</summary>
		internal void ShowLists()
		{
			var lists = new HashSet<ListRows>(_shown.SelectMany(page => ((IElementController)page).LogicalChildren.SelectMany(ShownDescendants))
				.OfType<ListView>().Select(ListRows.For));
			foreach (var list in _lists.Where(list => !lists.Contains(list)))
				list.Hide();
			_lists = lists;
			foreach (var list in lists)
				list.Show();
		}

		private static IEnumerable<Element> ShownDescendants(Element element) =>
			element is VisualElement visual && !visual.IsVisible ? Enumerable.Empty<Element>() : Descendants(element, ShownDescendants);

		// As the scroll view's renderer does: ScrollToAsync moves the position, kept within the
		// content, then reports the scroll finished, which ends the awaited task. At once: a second
		// request before the first finished would replace the first's task, which then never ends.
		private static void ScrollTo(ScrollView scroll, ScrollToRequestedEventArgs e)
		{
			var controller = (IScrollViewController)scroll;
			var point = e.Mode == ScrollToMode.Element
				? controller.GetScrollPositionForElement((VisualElement)e.Element, e.Position)
				: new Point(e.ScrollX, e.ScrollY);
			controller.SetScrolledPosition(
				Math.Max(0, Math.Min(point.X, scroll.ContentSize.Width - scroll.Width)),
				Math.Max(0, Math.Min(point.Y, scroll.ContentSize.Height - scroll.Height)));
			controller.SendScrollFinished();
		}

		private static IEnumerable<Element> Descendants(Element element) => Descendants(element, Descendants);

		private static IEnumerable<Element> Descendants(Element element, Func<Element, IEnumerable<Element>> children)
		{
			if (element is Page)
				yield break;
			yield return element;
			foreach (var child in ((IElementController)element).LogicalChildren)
			foreach (var descendant in children(child))
				yield return descendant;
		}

		private static void Log(string what, Page page) => Console.WriteLine($"[screen] {what}: {Name(page)}");

		/// <summary>The page's type, e.g. Common.UI.Pages.Login.LoginPage&lt;LoginViewModel&gt;, and its title.</summary>
		public static string Name(Page page) => TypeName(page.GetType(), true) + (string.IsNullOrEmpty(page.Title) ? "" : " \"" + page.Title + "\"");

		private static string TypeName(Type type, bool full)
		{
			var name = full ? type.FullName ?? type.Name : type.Name;
			if (!type.IsGenericType)
				return name;
			name = (full ? type.Namespace + "." : "") + type.Name;
			return name.Substring(0, name.IndexOf('`')) + "<" + string.Join(", ", type.GetGenericArguments().Select(t => TypeName(t, false))) + ">";
		}

		private string NextReply()
		{
			return Replies.TryDequeue(out var reply) ? reply : null;
		}

		private void Record(Dialog dialog)
		{
			lock (_dialogs)
				_dialogs.Add(dialog);
			Console.WriteLine("[dialog] " + dialog);
		}

		private void OnAlert(Page page, AlertArguments args)
		{
			var reply = NextReply();
			var accept = args.Accept != null && (reply == null || reply == args.Accept);
			var dialog = new Dialog
			{
				Kind = DialogKind.Alert,
				Page = page,
				Title = args.Title,
				Message = args.Message,
				Buttons = new[] { args.Cancel, args.Accept }.Where(b => b != null).ToArray(),
				Answer = accept ? args.Accept : args.Cancel
			};
			Record(dialog);
			// The user taps after the dialog has shown.
			_main.Post(() => args.SetResult(accept));
		}

		private void OnActionSheet(Page page, ActionSheetArguments args)
		{
			var buttons = (args.Buttons ?? Enumerable.Empty<string>()).Where(b => b != null).ToList();
			if (args.Destruction != null)
				buttons.Add(args.Destruction);
			if (args.Cancel != null)
				buttons.Add(args.Cancel);
			var answer = NextReply() ?? buttons.FirstOrDefault();
			Record(new Dialog
			{
				Kind = DialogKind.ActionSheet,
				Page = page,
				Title = args.Title,
				Buttons = buttons,
				Answer = answer
			});
			_main.Post(() => args.SetResult(answer));
		}

		private void OnPrompt(Page page, PromptArguments args)
		{
			var answer = NextReply() ?? args.InitialValue ?? string.Empty;
			Record(new Dialog
			{
				Kind = DialogKind.Prompt,
				Page = page,
				Title = args.Title,
				Message = args.Message,
				Buttons = new[] { args.Cancel, args.Accept }.Where(b => b != null).ToArray(),
				Answer = answer
			});
			_main.Post(() => args.SetResult(answer));
		}
	}
}
