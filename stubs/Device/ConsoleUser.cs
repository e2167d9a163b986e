// Stands in for the phone's touchscreen, keyboard and back key, for a person at the host's console:
// the page in front is printed as text (its labels, fields, buttons, tappable views, pickers, list
// rows and the inputs inside them, each input numbered; an input-transparent view is no input, the
// touch lands on the parent that takes it), and lines typed on the console act on it:
//   look            print the page in front again
//   tap N           tap input N (button, tappable view, switch, check box, list row)
//   type N text     focus field N, type the text (replaces what is there) and leave the field
//   enter N         the keyboard's return key on field N (a search bar's search key)
//   pick N value    set picker N: an item's text, a date yyyy-MM-dd, a time HH:mm
//   swipe N left    drag row N sideways (left or right) to open its panel
//   refresh N       pull list N down to refresh it
//   answer TEXT     the button (or prompt text) for the next alert or action sheet
//   back            the back key
//   sleep, resume   the app to the background and back (home key, then the app's icon)
//   push TYPE K=V   tap a push notification with this data (e.g. push NEW_MESSAGE MESSAGE_ID=90016)
//   quit            stop the app
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;
using Common.UI.CustomControls;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace NordaTia.StandIns
{
	public static class ConsoleUser
	{
		private static readonly List<Action> Inputs = new List<Action>();
		private static readonly List<InputView> Fields = new List<InputView>();
		private static int _shownVersion;
		private const string Commands = "[phone] commands: look, tap N, type N text, enter N, pick N value, swipe N left|right, refresh N, answer TEXT, back, sleep, resume, push TYPE KEY=value..., quit";

		/// <summary>Prints the page in front whenever it changes, and reads commands from the console.</summary>
		public static void Start()
		{
			Phone.Screen.FrontChanged += page => LookSoon();
			LookSoon();
			new Thread(ReadCommands) { IsBackground = true, Name = "console user" }.Start();
			Console.WriteLine(Commands);
		}

		// Prints once the page in front has had a moment to load, unless another came in front.
		private static void LookSoon()
		{
			var version = Interlocked.Increment(ref _shownVersion);
			Phone.MainQueue.StartTimer(TimeSpan.FromMilliseconds(700), () =>
			{
				if (version == _shownVersion)
					Look();
				return false;
			});
		}

		private static void ReadCommands()
		{
			string line;
			while ((line = Console.ReadLine()) != null)
			{
				line = line.Trim();
				var parts = line.Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
				var command = parts.Length > 0 ? parts[0].ToLowerInvariant() : "look";
				var number = parts.Length > 1 && int.TryParse(parts[1], out var n) ? n : 0;
				try
				{
					switch (command)
					{
						case "look":
							Phone.MainQueue.Invoke(Look);
							break;
						case "tap":
							Phone.MainQueue.Invoke(() => Input(number, Inputs)());
							break;
						case "type":
							var text = parts.Length > 2 ? parts[2] : string.Empty;
							var field = Phone.MainQueue.Invoke(() => Input(number, Fields));
							Phone.MainQueue.Invoke(() => Screen.Focus(field, true));
							Phone.Type(field, text);
							Phone.MainQueue.Invoke(() => Screen.Focus(field, false));
							break;
						case "enter":
							Phone.MainQueue.Invoke(() =>
							{
								switch (Input(number, Fields))
								{
									case Entry entry:
										entry.SendCompleted();
										break;
									case SearchBar search:
										((ISearchBarController)search).OnSearchButtonPressed();
										break;
								}
							});
							break;
						case "pick":
							var value = parts.Length > 2 ? parts[2] : string.Empty;
							Phone.MainQueue.Invoke(() => Pick(Numbered[number - 1], value));
							break;
						case "swipe":
							Swipe(number, parts.Length > 2 ? parts[2].ToLowerInvariant() : string.Empty);
							break;
						case "refresh":
							Phone.MainQueue.Invoke(() =>
							{
								if (Numbered[number - 1] is ListView list && list.IsPullToRefreshEnabled && list.RefreshAllowed)
									((IListViewController)list).SendRefreshing();
								else
									Console.WriteLine($"[phone] {number} is no list that refreshes");
							});
							break;
						case "answer":
							Phone.Screen.Replies.Enqueue(line.Substring(command.Length).Trim());
							break;
						case "back":
							Phone.MainQueue.Invoke(Back);
							break;
						case "sleep":
							Phone.Sleep();
							break;
						case "resume":
							Phone.Resume();
							break;
						case "push":
							var data = line.Split(' ', StringSplitOptions.RemoveEmptyEntries).Skip(1).Select((pair, i) => i == 0 ? "TYPE=" + pair : pair)
								.Select(pair => pair.Split('=', 2)).ToDictionary(pair => pair[0], pair => (object)(pair.Length > 1 ? pair[1] : string.Empty));
							Phone.MainQueue.Invoke(() => ((Plugin.FirebasePushNotification.FirebasePushNotificationStandIn)Plugin.FirebasePushNotification.CrossFirebasePushNotification.Current).OpenNotification(data));
							break;
						case "quit":
							Phone.MainQueue.Stop();
							return;
						default:
							Console.WriteLine(Commands);
							break;
					}
				}
				catch (ArgumentOutOfRangeException)
				{
					Console.WriteLine($"[phone] no such input {number} on the screen (look prints them)");
				}
			}
		}

		private static T Input<T>(int number, List<T> inputs) => inputs[InputIndex(number, inputs)];

		private static int InputIndex<T>(int number, List<T> inputs)
		{
			if (typeof(T) == typeof(Action))
				return number - 1;
			// Fields share the numbering of all inputs.
			var field = Numbered.ElementAtOrDefault(number - 1) as InputView;
			var index = field == null ? -1 : Fields.IndexOf(field);
			if (index < 0)
				throw new ArgumentOutOfRangeException(nameof(number));
			return index;
		}

		private static readonly List<object> Numbered = new List<object>();

		// The back key: the page in front handles it, else Android would close the app.
		private static void Back()
		{
			var app = Phone.Screen.Application;
			var modals = app.NavigationProxy.ModalStack;
			var top = modals.Count > 0 ? modals[modals.Count - 1] : app.MainPage;
			if (!top.SendBackButtonPressed())
				Console.WriteLine("[phone] back: nothing to go back to (on the phone, the app would close)");
		}

		/// <summary>Prints the page in front, numbering its inputs.</summary>
		public static void Look()
		{
			Inputs.Clear();
			Fields.Clear();
			Numbered.Clear();
			var page = Phone.Screen.CurrentPage;
			if (page == null)
				return;
			Phone.Screen.ShowLists();
			var text = new StringBuilder();
			text.AppendLine($"[screen] ---- {Screen.Name(page)} ----");
			foreach (var child in ((IElementController)page).LogicalChildren)
				Describe(child, text, "  ");
			foreach (var item in page.ToolbarItems)
				AddInput(text, "  ", $"toolbar {item.Text}", item, () => ((IMenuItemController)item).Activate());
			Console.Write(text.ToString());
		}

		// The element's texts and inputs; with inputsOnly (inside a list row) its inputs alone. An
		// input-transparent view (or one in a layout that cascades it) takes no touch.
		private static void Describe(Element element, StringBuilder text, string indent, bool inputsOnly = false, bool transparent = false)
		{
			if (element is Page || !Shows(element))
				return;
			var visual = element as VisualElement;
			var touchless = transparent || visual?.InputTransparent == true;
			switch (element)
			{
				case Image image when !touchless && Tap(image) is Action tapImage:
					AddInput(text, indent, $"tap image {image.Source}", image, tapImage);
					return;
				case Label label:
					var words = label.FormattedText?.ToString() ?? label.Text;
					if (!touchless && Tap(label) is Action tapLabel)
						AddInput(text, indent, $"tap \"{words}\"", label, tapLabel);
					else if (!inputsOnly && !string.IsNullOrWhiteSpace(words))
						text.AppendLine(indent + words.Replace("\n", "\n" + indent));
					return;
				case Button button when touchless:
					if (!inputsOnly && !string.IsNullOrWhiteSpace(button.Text))
						text.AppendLine(indent + button.Text);
					return;
				case Button button:
					AddInput(text, indent, $"button {button.Text}{(button.IsEnabled ? "" : " (disabled)")}", button, () => button.SendClicked());
					return;
				case ImageButton imageButton when !touchless:
					AddInput(text, indent, $"image button {imageButton.Source}", imageButton, () => imageButton.SendClicked());
					return;
				case Entry entry:
					AddField(text, indent, $"field \"{entry.Placeholder}\"{(entry.IsPassword ? " (password)" : "")}: {(entry.IsPassword ? new string('*', entry.Text?.Length ?? 0) : entry.Text)}", entry);
					return;
				case Editor editor:
					AddField(text, indent, $"text box \"{editor.Placeholder}\": {editor.Text}", editor);
					return;
				case SearchBar search:
					AddField(text, indent, $"search \"{search.Placeholder}\": {search.Text}", search);
					return;
				case Switch toggle when !touchless:
					AddInput(text, indent, $"switch {(toggle.IsToggled ? "on" : "off")}", toggle, () => toggle.IsToggled = !toggle.IsToggled);
					return;
				case CheckBox check when !touchless:
					AddInput(text, indent, $"check box {(check.IsChecked ? "[x]" : "[ ]")}", check, () => check.IsChecked = !check.IsChecked);
					return;
				case Picker picker when !touchless:
					var chosen = picker.SelectedIndex >= 0 && picker.SelectedIndex < picker.Items.Count ? picker.Items[picker.SelectedIndex] : string.Empty;
					AddPicker(text, indent, $"picker \"{picker.Title}\": {chosen}", picker);
					return;
				case DatePicker date when !touchless:
					AddPicker(text, indent, $"date {date.Date:yyyy-MM-dd}", date);
					return;
				case TimePicker time when !touchless:
					AddPicker(text, indent, "time " + time.Time.ToString(@"hh\:mm"), time);
					return;
				case InlineDatePicker inline when !touchless:
					AddPicker(text, indent, $"{inline.Mode} wheels: {inline.Date.ToString(WheelFormat(inline.Mode), CultureInfo.InvariantCulture)}", inline);
					return;
				case ListView list:
					DescribeList(list, text, indent, transparent);
					return;
				case CollectionView collection:
					DescribeCollection(collection, text, indent);
					return;
			}
			if (element is View view && !touchless && Tap(view) is Action tap)
			{
				var inner = new StringBuilder();
				foreach (var child in ((IElementController)element).LogicalChildren)
					DescribeText(child, inner);
				var what = inner.ToString().Trim();
				if (what.Length == 0)
					what = FirstImage(view) is Image image ? "image " + image.Source : view.AutomationId;
				else
					what = "\"" + what + "\"";
				AddInput(text, indent, $"tap {what} ({element.GetType().Name})", view, tap);
			}
			var childrenTransparent = transparent || visual?.InputTransparent == true && (element as Layout)?.CascadeInputTransparent != false;
			foreach (var child in ((IElementController)element).LogicalChildren)
				Describe(child, text, indent, inputsOnly, childrenTransparent);
		}

		// Shown: visible, not see-through, and not in grid columns or rows sized 0 (a closed swipe panel).
		private static bool Shows(Element element)
		{
			if (element is VisualElement visual && (!visual.IsVisible || visual.Opacity <= 0))
				return false;
			return !(element is View view && view.Parent is Grid grid)
				|| !Closed(grid.ColumnDefinitions.Select(column => column.Width), Grid.GetColumn(view), Grid.GetColumnSpan(view))
				&& !Closed(grid.RowDefinitions.Select(row => row.Height), Grid.GetRow(view), Grid.GetRowSpan(view));
		}

		private static bool Closed(IEnumerable<GridLength> lengths, int start, int span)
		{
			var spanned = lengths.Skip(start).Take(span).ToList();
			return spanned.Count == span && spanned.All(length => length.IsAbsolute && length.Value <= 0);
		}

		private static Image FirstImage(Element element) =>
			element as Image ?? ((IElementController)element).LogicalChildren.Where(Shows).Select(FirstImage).FirstOrDefault(image => image != null);

		private static void DescribeText(Element element, StringBuilder text)
		{
			if (!Shows(element))
				return;
			if (element is Label label)
				text.Append(' ').Append(label.FormattedText?.ToString() ?? label.Text);
			else if (element is Button button)
				text.Append(' ').Append(button.Text);
			foreach (var child in ((IElementController)element).LogicalChildren)
				DescribeText(child, text);
		}

		// The list as its renderer shows it (ListRows): header, group headers and rows with the
		// inputs inside them, footer. A list that refreshes when pulled down is numbered for refresh.
		private static void DescribeList(ListView list, StringBuilder text, string indent, bool transparent)
		{
			if (list.IsPullToRefreshEnabled && list.RefreshAllowed)
				AddInput(text, indent, "list (refresh N pulls it down):", list, () => Console.WriteLine("[phone] refresh N pulls the list down"));
			else
				text.AppendLine($"{indent}list:");
			var controller = (IListViewController)list;
			if (controller.HeaderElement != null)
				Describe(controller.HeaderElement, text, indent + "  ", false, transparent);
			var rowIndent = indent + (list.IsGroupingEnabled ? "    " : "  ");
			foreach (var row in ListRows.For(list).Rows)
			{
				var cell = row.Cell;
				var words = CellText(cell);
				if (!row.IsHeader)
					AddInput(text, rowIndent, "row " + words, cell, () => TapRow(list, row));
				else if (!string.IsNullOrWhiteSpace(words))
					text.AppendLine(indent + "  " + words);
				if (cell is ViewCell viewCell && viewCell.View != null)
					Describe(viewCell.View, text, (row.IsHeader ? indent : rowIndent) + "    ", true, transparent);
			}
			if (controller.FooterElement != null)
				Describe(controller.FooterElement, text, indent + "  ", false, transparent);
		}

		// A finger on a row: on a SwipeableCell what SwipeableCellRenderer's touch does (down, then
		// up without moving, which SwipeableCell takes for a tap); on other cells the list's item tap.
		private static void TapRow(ListView list, ListRow row)
		{
			if (row.Cell is SwipeableCell swipeable)
			{
				swipeable.OnPanUpdated(new PanUpdatedEventArgs(GestureStatus.Started, 0));
				swipeable.OnPanUpdated(new PanUpdatedEventArgs(GestureStatus.Completed, 0));
			}
			else if (list.IsGroupingEnabled)
				list.NotifyRowTapped(row.Group, row.Index, row.Cell);
			else
				list.NotifyRowTapped(row.Index, row.Cell);
		}

		// As SwipeableCellRenderer's touch for a finger dragging the row sideways by half the screen
		// (past the panel's threshold), one move event at a time, then lifted.
		private static void Swipe(int number, string direction)
		{
			if (direction != "left" && direction != "right")
			{
				Console.WriteLine("[phone] swipe N left, or swipe N right");
				return;
			}
			if (!(Phone.MainQueue.Invoke(() => Numbered[number - 1]) is SwipeableCell cell))
			{
				Console.WriteLine($"[phone] {number} is no row that swipes");
				return;
			}
			var sign = direction == "left" ? -1 : 1;
			Phone.MainQueue.Invoke(() => cell.OnPanUpdated(new PanUpdatedEventArgs(GestureStatus.Started, 0)));
			for (var x = 10.0; x <= Device.Info.ScaledScreenSize.Width / 2; x += 10)
			{
				var totalX = sign * x;
				Phone.MainQueue.Invoke(() => cell.OnPanUpdated(new PanUpdatedEventArgs(GestureStatus.Running, 0, totalX, 0)));
			}
			// Where no panel shows under the finger, it slides off the row (the renderer's Canceled)
			// rather than lifting, which the cell would take for a tap.
			var revealed = Phone.MainQueue.Invoke(() => cell.View is Grid grid && grid.ColumnDefinitions.Any(column => column.Width.IsAbsolute && column.Width.Value > 0));
			if (!revealed)
				Console.WriteLine($"[phone] row {number}: no panel shows on that side");
			Phone.MainQueue.Invoke(() => cell.OnPanUpdated(new PanUpdatedEventArgs(revealed ? GestureStatus.Completed : GestureStatus.Canceled, 0)));
		}

		// What the picker's Android dialog or wheels set: a Picker's item by its text, a date, a time.
		// The dialogs take the focus while open.
		private static void Pick(object element, string value)
		{
			switch (element)
			{
				case Picker picker when picker.Items.IndexOf(value) is int index && index >= 0:
					Dialog(picker, () => picker.SelectedIndex = index);
					return;
				case DatePicker date when DateTime.TryParseExact(value, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out var day):
					Dialog(date, () => date.Date = day);
					return;
				case TimePicker time when TimeSpan.TryParseExact(value, @"hh\:mm", CultureInfo.InvariantCulture, out var clock):
					Dialog(time, () => time.Time = clock);
					return;
				case InlineDatePicker inline when DateTime.TryParseExact(value, WheelFormat(inline.Mode), CultureInfo.InvariantCulture, DateTimeStyles.None, out var wheels):
					// The wheels of the mode's parts; the others keep their value.
					var picked = inline.Mode == InlineDatePicker.DatePickerMode.Date ? wheels.Date + inline.Date.TimeOfDay
						: inline.Mode == InlineDatePicker.DatePickerMode.DateAndTime ? wheels : inline.Date.Date + wheels.TimeOfDay;
					if (picked.Minute % Math.Max(1, inline.MinuteInterval) != 0)
						Console.WriteLine($"[phone] the minute wheel goes by {inline.MinuteInterval}");
					else
						inline.Date = picked < inline.MinimumDate ? inline.MinimumDate : picked > inline.MaximumDate ? inline.MaximumDate : picked;
					return;
				case Picker picker:
					Console.WriteLine($"[phone] the picker offers: {string.Join(", ", picker.Items)}");
					return;
			}
			Console.WriteLine("[phone] pick N value: a picker's item, a date yyyy-MM-dd, a time HH:mm, as look shows them");
		}

		private static string WheelFormat(InlineDatePicker.DatePickerMode mode) =>
			mode == InlineDatePicker.DatePickerMode.Date ? "yyyy-MM-dd" : mode == InlineDatePicker.DatePickerMode.DateAndTime ? "yyyy-MM-dd HH:mm" : "HH:mm";

		private static void Dialog(VisualElement picker, Action set)
		{
			Screen.Focus(picker, true);
			set();
			Screen.Focus(picker, false);
		}

		private static void DescribeCollection(CollectionView collection, StringBuilder text, string indent)
		{
			text.AppendLine($"{indent}list:");
			foreach (var item in collection.ItemsSource?.Cast<object>() ?? Enumerable.Empty<object>())
			{
				var template = collection.ItemTemplate is DataTemplateSelector selector ? selector.SelectTemplate(item, collection) : collection.ItemTemplate;
				var words = new StringBuilder();
				if (template?.CreateContent() is View view)
				{
					view.BindingContext = item;
					DescribeText(view, words);
				}
				else
					words.Append(item);
				var selected = item;
				AddInput(text, indent + "  ", "row " + words.ToString().Trim(), item, () => collection.SelectedItem = selected);
			}
		}

		private static string CellText(Cell cell)
		{
			switch (cell)
			{
				case TextCell textCell:
					return (textCell.Text + " " + textCell.Detail).Trim();
				case ViewCell viewCell when viewCell.View != null:
					var words = new StringBuilder();
					DescribeText(viewCell.View, words);
					return words.ToString().Trim();
				default:
					return cell?.BindingContext?.ToString() ?? string.Empty;
			}
		}

		// A tap on the view: its own tap gesture, else none.
		private static Action Tap(View view)
		{
			var recognizer = view.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault();
			return recognizer == null ? (Action)null : () => recognizer.SendTapped(view);
		}

		private static void AddInput(StringBuilder text, string indent, string description, object element, Action tap)
		{
			Numbered.Add(element);
			Inputs.Add(tap);
			text.AppendLine($"{indent}[{Numbered.Count}] {description}");
		}

		private static void AddPicker(StringBuilder text, string indent, string description, VisualElement picker)
		{
			var number = Numbered.Count + 1;
			AddInput(text, indent, description, picker, () => Console.WriteLine($"[phone] pick {number} value sets it"));
		}

		private static void AddField(StringBuilder text, string indent, string description, InputView field)
		{
			Numbered.Add(field);
			Inputs.Add(() => field.Focus());
			Fields.Add(field);
			text.AppendLine($"{indent}[{Numbered.Count}] {description}");
		}
	}
}
