// Stands in for the phone's touchscreen, keyboard and back key, for a person at the host's console:
// the page in front is printed as text (its labels, fields, buttons, tappable views, list rows,
// each input numbered), and lines typed on the console act on it:
//   look            print the page in front again
//   tap N           tap input N (button, tappable view, switch, check box, list row)
//   type N text     type the text into field N (replaces what is there)
//   enter N         the keyboard's return key on field N
//   back            the back key
//   sleep, resume   the app to the background and back (home key, then the app's icon)
//   push TYPE K=V   tap a push notification with this data (e.g. push NEW_MESSAGE MESSAGE_ID=90016)
//   quit            stop the app
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace NordaTia.StandIns
{
	public static class ConsoleUser
	{
		private static readonly List<Action> Inputs = new List<Action>();
		private static readonly List<InputView> Fields = new List<InputView>();
		private static int _shownVersion;
		private const string Commands = "[phone] commands: look, tap N, type N text, enter N, back, sleep, resume, push TYPE KEY=value..., quit";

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
							Phone.Type(Phone.MainQueue.Invoke(() => Input(number, Fields)), text);
							break;
						case "enter":
							Phone.MainQueue.Invoke(() =>
							{
								if (Input(number, Fields) is Entry entry)
									entry.SendCompleted();
							});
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
			var text = new StringBuilder();
			text.AppendLine($"[screen] ---- {Screen.Name(page)} ----");
			foreach (var child in ((IElementController)page).LogicalChildren)
				Describe(child, text, "  ");
			foreach (var item in page.ToolbarItems)
				AddInput(text, "  ", $"toolbar {item.Text}", item, () => ((IMenuItemController)item).Activate());
			Console.Write(text.ToString());
		}

		private static void Describe(Element element, StringBuilder text, string indent)
		{
			if (element is Page || element is VisualElement visual && (!visual.IsVisible || visual.Opacity <= 0))
				return;
			switch (element)
			{
				case Image image when Tap(image) is Action tapImage:
					AddInput(text, indent, $"tap image {image.Source}", image, tapImage);
					return;
				case Label label:
					var words = label.FormattedText?.ToString() ?? label.Text;
					if (Tap(label) is Action tapLabel)
						AddInput(text, indent, $"tap \"{words}\"", label, tapLabel);
					else if (!string.IsNullOrWhiteSpace(words))
						text.AppendLine(indent + words.Replace("\n", "\n" + indent));
					return;
				case Button button:
					AddInput(text, indent, $"button {button.Text}{(button.IsEnabled ? "" : " (disabled)")}", button, () => button.SendClicked());
					return;
				case ImageButton imageButton:
					AddInput(text, indent, $"image button {imageButton.Source}", imageButton, () => imageButton.SendClicked());
					return;
				case Entry entry:
					AddField(text, indent, $"field \"{entry.Placeholder}\"{(entry.IsPassword ? " (password)" : "")}: {(entry.IsPassword ? new string('*', entry.Text?.Length ?? 0) : entry.Text)}", entry);
					return;
				case Editor editor:
					AddField(text, indent, $"text box \"{editor.Placeholder}\": {editor.Text}", editor);
					return;
				case Switch toggle:
					AddInput(text, indent, $"switch {(toggle.IsToggled ? "on" : "off")}", toggle, () => toggle.IsToggled = !toggle.IsToggled);
					return;
				case CheckBox check:
					AddInput(text, indent, $"check box {(check.IsChecked ? "[x]" : "[ ]")}", check, () => check.IsChecked = !check.IsChecked);
					return;
				case ListView list:
					DescribeList(list, text, indent);
					return;
				case CollectionView collection:
					DescribeCollection(collection, text, indent);
					return;
			}
			if (element is View view && Tap(view) is Action tap)
			{
				var inner = new StringBuilder();
				foreach (var child in ((IElementController)element).LogicalChildren)
					DescribeText(child, inner);
				AddInput(text, indent, $"tap \"{inner.ToString().Trim()}\" ({element.GetType().Name})", view, tap);
			}
			foreach (var child in ((IElementController)element).LogicalChildren)
				Describe(child, text, indent);
		}

		private static void DescribeText(Element element, StringBuilder text)
		{
			if (element is VisualElement visual && (!visual.IsVisible || visual.Opacity <= 0))
				return;
			if (element is Label label)
				text.Append(' ').Append(label.FormattedText?.ToString() ?? label.Text);
			else if (element is Button button)
				text.Append(' ').Append(button.Text);
			foreach (var child in ((IElementController)element).LogicalChildren)
				DescribeText(child, text);
		}

		private static void DescribeList(ListView list, StringBuilder text, string indent)
		{
			var items = ((ITemplatedItemsView<Cell>)list).TemplatedItems;
			text.AppendLine($"{indent}list:");
			if (list.IsGroupingEnabled)
			{
				for (var g = 0; g < items.Count; g++)
				{
					var group = items.GetGroup(g);
					text.AppendLine($"{indent}  {CellText(group.HeaderContent)}");
					for (var i = 0; i < group.Count; i++)
					{
						var (groupIndex, index, cell) = (g, i, group[i]);
						AddInput(text, indent + "    ", "row " + CellText(cell), cell, () => list.NotifyRowTapped(groupIndex, index, cell));
					}
				}
			}
			else
			{
				for (var i = 0; i < items.Count; i++)
				{
					var (index, cell) = (i, items[i]);
					AddInput(text, indent + "  ", "row " + CellText(cell), cell, () => list.NotifyRowTapped(index, cell));
				}
			}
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

		private static void AddField(StringBuilder text, string indent, string description, InputView field)
		{
			Numbered.Add(field);
			Inputs.Add(() => field.Focus());
			Fields.Add(field);
			text.AppendLine($"{indent}[{Numbered.Count}] {description}");
		}
	}
}
