/*
 * Android renderer for ExtendedTimePicker whose dialog offers minutes only in steps of the
 * element's MinuteInterval. The interval is checked and stored in a static on the nested dialog
 * class before each dialog is built. The dialog's minute picker works in slot indices, so the
 * starting minute is divided by the interval and the chosen index is multiplied back. The result
 * then reaches UpdateDuration, which writes the element's Time and the short-time text.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Text.Format;
using Android.Views;
using Android.Widget;
using Common.UI.CustomControls;
using Xamarin.Forms.Platform.Android;

namespace Common.UI.Droid.CustomControlRenderers
{
	public class ExtendedTimePickerRenderer : TimePickerRenderer
	{
		public ExtendedTimePickerRenderer(Context context) : base(context)
		{

		}

		ExtendedTimePicker Picker => (ExtendedTimePicker)Element;

		protected override TimePickerDialog CreateTimePickerDialog(int hours, int minutes)
		{
			// Only intervals from 1 to 30 that divide 60 are kept; anything else falls back to 1.
			// For example, 15 gives four slots, while 7 or 0 gives 1.
			TimePickerDialogIntervals.MinuteInterval = Picker.MinuteInterval > 0 && 60 % Picker.MinuteInterval == 0 && Picker.MinuteInterval < 31 ? Picker.MinuteInterval : 1;
			return new TimePickerDialogIntervals(
				Context,
				UpdateDuration,
				Element.Time.Hours,
				Element.Time.Minutes,
				DateFormat.Is24HourFormat(Context));
		}

		void UpdateDuration(object sender, TimePickerDialog.TimeSetEventArgs e)
		{
			Element.Time = new TimeSpan(e.HourOfDay, e.Minute, 0);
			Control.Text = (DateTime.Today + Element.Time).ToString("t");
		}

		public class TimePickerDialogIntervals : TimePickerDialog
		{
			public static int MinuteInterval { get; set; }

			/// <summary>
			/// For a start minute of 40 with interval 15, the dialog opens on index 2 (shown as
			/// 30), and picking index 3 reports minute 45 to the callback.
			/// </summary>
			public TimePickerDialogIntervals(Context context, EventHandler<TimePickerDialog.TimeSetEventArgs> callBack, int hourOfDay, int minute, bool is24HourView) : base(context, 3,
				(sender, e) => callBack(sender, new TimePickerDialog.TimeSetEventArgs(e.HourOfDay, e.Minute * MinuteInterval)), hourOfDay, minute / MinuteInterval, is24HourView)
			{

			}

			protected TimePickerDialogIntervals(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
			{

			}

			public override void SetView(View view)
			{
				// The minute picker is reshaped before the base class takes the view.
				SetupMinutePicker(view);
				base.SetView(view);
			}

			private void SetupMinutePicker(View view)
			{
				NumberPicker miniutePicker = FindMinuteNumberPicker(view as ViewGroup);

				if (miniutePicker != null)
				{
					miniutePicker.MinValue = 0;
					// With interval 15, the range is 0 to 3 and the labels are 00, 15, 30 and 45.
					miniutePicker.MaxValue = (60 / MinuteInterval) - 1;
					List<string> displayedMinutes = new List<string>();
					for (int i = 0; i < 60; i += MinuteInterval)
					{
						displayedMinutes.Add(i.ToString("00"));
					}

					miniutePicker.SetDisplayedValues(displayedMinutes.ToArray());
				}
			}

			/// <summary>
			/// Searches depth first for the first NumberPicker whose MaxValue is 59, treating it as
			/// the minute spinner. It returns null if none is found, and then the picker is left
			/// unchanged.
			/// </summary>
			private NumberPicker FindMinuteNumberPicker(ViewGroup viewGroup)
			{
				for (int i = 0; i < viewGroup.ChildCount; i++)
				{
					View child = viewGroup.GetChildAt(i);

					if (child is NumberPicker)
					{
						var numberPicker = (NumberPicker)child;
						if (numberPicker.MaxValue == 59)
						{
							return numberPicker;
						}
					}
					else if (child is ViewGroup)
					{
						NumberPicker childResult = FindMinuteNumberPicker((ViewGroup)child);
						if (childResult != null)
						{
							return childResult;
						}
					}
				}
				return null;
			}
		}
	}
}
