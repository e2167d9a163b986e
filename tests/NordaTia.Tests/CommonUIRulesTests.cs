/*
 * Checks the shared UI pieces: PhoneMaskBehavior on an Entry, the opacity and visibility
 * converters, and the host-name view models that build or tidy the server address. The mask tests
 * drive an Entry the way keyboard edits arrive, setting CursorPosition before Text, and the two
 * backspace cases show that the result depends on where the cursor was. Phone.Install runs once in
 * the static constructor, before any test creates an Entry. The host-name tests need the running
 * app, so they sit in the AppState collection and call RunningApp.Ensure before each test.
 */
using System.Collections.Generic;
using System.Globalization;
using Common.Resources.Multilingual;
using Common.UI.Behaviors;
using Common.UI.Converters;
using Common.UI.ViewModels.HostName;
using NordaTia.StandIns;
using Xamarin.Forms;
using Xunit;

namespace NordaTia.Tests
{
    public class CommonUIRulesTests
    {
        /// <summary>
        /// Each X is a digit slot; every other character is a literal that appears only as the
        /// digits reach it, so "5" shows as "+1 (5".
        /// </summary>
        private const string Mask = "+1 (XXX) XXX-XXXX";

        static CommonUIRulesTests()
        {
            Phone.Install();
        }

        private static Entry PhoneEntry(string text = null)
        {
            var entry = new Entry { Text = text };
            entry.Behaviors.Add(new PhoneMaskBehavior { Mask = Mask });
            return entry;
        }

        /// <summary>Types as the keyboard does: the character goes in at the cursor.</summary>
        private static void Type(Entry entry, string keys)
        {
            foreach (var key in keys)
            {
                var text = entry.Text ?? string.Empty;
                // Moving the cursor to the end before each key makes every key an append, as when
                // typing at the end of the field.
                entry.CursorPosition = text.Length;
                entry.Text = text + key;
            }
        }

        /// <summary>
        /// For "55a5-1" the letter and dash are dropped and the four digits fill four slots, giving
        /// "+1 (555) 1"; with eleven digits, the digit beyond the ten slots is dropped.
        /// </summary>
        [Theory]
        [InlineData("5", "+1 (5")]
        [InlineData("555123", "+1 (555) 123")]
        [InlineData("5551234567", "+1 (555) 123-4567")]
        [InlineData("55512345678", "+1 (555) 123-4567")]
        [InlineData("55a5-1", "+1 (555) 1")]
        public void TypedDigitsFillTheMaskSlots(string keys, string shown)
        {
            var entry = PhoneEntry();

            Type(entry, keys);

            Assert.Equal(shown, entry.Text);
        }

        [Theory]
        // Backspace at the end takes the last digit and the literals before it.
        [InlineData(10, "+1 (555) ", "+1 (555")]
        // Backspace on the space after ")" steps back over the literals and takes the digit before.
        [InlineData(9, "+1 (555)1", "+1 (551")]
        public void DeletingStepsBackToTheDigitBeforeTheCursor(int cursor, string afterBackspace, string shown)
        {
            var entry = PhoneEntry();
            Type(entry, "5551");

            // After "5551" the text is "+1 (555) 1", ten characters. Cursor 10 with the last
            // character gone is a backspace at the end, and the trailing ") " goes too. Cursor 9
            // with the space at index 8 gone must take the third 5, and the 1 then moves up into
            // its slot.
            entry.CursorPosition = cursor;
            entry.Text = afterBackspace;

            Assert.Equal(shown, entry.Text);
        }

        [Theory]
        [InlineData(true, 1.0)]
        [InlineData(false, 0.6)]
        public void DisabledRowsAreDimmed(bool enabled, double opacity)
        {
            // An enabled row gets full opacity and a disabled one 0.6.
            Assert.Equal(opacity, new DisableOpacityConverter().Convert(enabled, typeof(double), null, CultureInfo.InvariantCulture));
        }

        [Theory]
        // The "no shifts" label of the available shifts page: hidden until the list has loaded.
        [InlineData(null, false)]
        [InlineData(new int[0], true)]
        [InlineData(new[] { 1 }, false)]
        public void TheNoItemsLabelShowsOnlyForALoadedEmptyList(int[] items, bool visible)
        {
            // With NotNull set, null does not count as empty, so the label stays hidden until a
            // list, even an empty one, is present.
            var converter = new IsEmptyConverter { NotNull = true };

            // The array is wrapped in a List<int> while null stays null, so the not-yet-loaded
            // case reaches the converter unchanged.
            Assert.Equal(visible, converter.Convert(items == null ? null : new List<int>(items), typeof(bool), null, CultureInfo.InvariantCulture));
        }

        [Theory]
        [InlineData(null, false)]
        [InlineData("note", true)]
        public void OptionalPartsShowOnlyWithAValue(string value, bool visible)
        {
            // Null hides the part and any string shows it.
            Assert.Equal(visible, new NotNullVisibilityConverter().Convert(value, typeof(bool), null, CultureInfo.InvariantCulture));
        }
    }

    [Collection(AppStateCollection.Name)]
    public class CommonUIAppRulesTests
    {
        public CommonUIAppRulesTests()
        {
            RunningApp.Ensure();
        }

        [Theory]
        [InlineData("acme", "https://acme{0}")]
        [InlineData("  ", "")]
        public void ACompanyNameMakesTheServerAddress(string company, string address)
        {
            var form = new HostNameFormViewModel { HostNameCompany = company };

            Assert.Equal(string.Format(address, HostNameFormViewModel.DefaultPostfix), form.HostName);
        }

        [Theory]
        [InlineData("https://acme{0}", false, "acme")]
        [InlineData("http://10.1.2.3:8080", true, "")]
        public void AStoredAddressOpensInTheModeThatFitsIt(string address, bool adminMode, string company)
        {
            var form = new HostNameFormViewModel();

            // An address ending in DefaultPostfix opens in company mode with the company read back
            // from it. An address with a port opens in admin mode with no company. HostName keeps
            // the given text either way.
            form.SetHostName(string.Format(address, HostNameFormViewModel.DefaultPostfix));

            Assert.Equal(adminMode, form.IsAdminMode);
            // The company can be null in admin mode, hence the fallback to an empty string.
            Assert.Equal(company, form.HostNameCompany ?? "");
            Assert.Equal(string.Format(address, HostNameFormViewModel.DefaultPostfix), form.HostName);
        }

        [Theory]
        [InlineData("acme.example.com", null, true, "https://acme.example.com")]
        [InlineData("http://intranet:8080//", null, true, "http://intranet:8080")]
        [InlineData("https://acme.example.com/", null, true, "https://acme.example.com")]
        [InlineData("", "https://old.example.com", true, "https://old.example.com")]
        [InlineData("", null, false, "")]
        [InlineData("acme corp", null, false, "acme corp")]
        public void AnEnteredAddressIsCheckedAndTidied(string entered, string placeholder, bool valid, string saved)
        {
            // The placeholder is the address already saved; ValidateHostUrl falls back to it when
            // nothing is entered.
            var viewModel = new HostNameViewModel { HostNameFormViewModel = new HostNameFormViewModel { HostNamePlaceholder = placeholder } };
            viewModel.HostNameFormViewModel.HostName = entered;

            Assert.Equal(valid, viewModel.ValidateHostUrl());
            Assert.Equal(saved, viewModel.HostNameFormViewModel.HostName);
            // An error message appears only for a non-empty invalid entry; an empty entry with no
            // placeholder fails without a message.
            Assert.Equal(valid || entered == "" ? "" : CommonLabels.InvalidHostUrlMessage, viewModel.HostNameFormViewModel.HostNameError ?? "");
        }
    }
}
