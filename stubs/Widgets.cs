// Stand-in for Mono.Android's views, widgets, dialogs, graphics, media and the Wi-Fi and telephony
// services: what they would draw or play is recorded in StandIn.Phone.Shown.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Content.Res;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using StandIn;

namespace Android.Graphics
{
	public struct Color
	{
		readonly uint argb;
		public Color(int argb) { this.argb = (uint)argb; }

		public static Color Transparent => new Color(0);
		public static Color Black => new Color(unchecked((int)0xFF000000));
		public static implicit operator int(Color color) => (int)color.argb;
	}
}

namespace Android.Graphics.Drawables
{
	public class Drawable { }

	public class GradientDrawable : Drawable
	{
		public int? Color { get; private set; }
		public void SetColor(int argb) => Color = argb;
	}
}

namespace Android.Text
{
	[Flags]
	public enum InputTypes { Null = 0, ClassText = 1, TextFlagNoSuggestions = 0x80000 }
}

namespace Android.Views
{
	public class View
	{
		public View(Context context) { Context = context; }

		public Context Context { get; }
		public Drawable Background { get; private set; }
		public void SetBackgroundDrawable(Drawable background) => Background = background;

		public event EventHandler<LongClickEventArgs> LongClick;
		public bool PerformLongClick()
		{
			var e = new LongClickEventArgs(true);
			LongClick?.Invoke(this, e);
			return LongClick != null && e.Handled;
		}

		public event EventHandler Click;
		public bool PerformClick()
		{
			Click?.Invoke(this, EventArgs.Empty);
			return Click != null;
		}

		public class LongClickEventArgs : EventArgs
		{
			public LongClickEventArgs(bool handled) { Handled = handled; }
			public bool Handled { get; set; }
		}
	}
}

namespace Android.Widget
{
	public class TextView : View
	{
		public TextView(Context context) : base(context) { }

		public string Text { get; set; }
		public Android.Text.InputTypes InputType { get; set; } = Android.Text.InputTypes.ClassText;
		public void SetRawInputType(Android.Text.InputTypes type) => InputType = type;
		public ColorStateList HintTextColors { get; private set; }
		public void SetHintTextColor(ColorStateList colors) => HintTextColors = colors;
	}

	public class EditText : TextView
	{
		public EditText(Context context) : base(context) { }
	}

	public class Button : TextView
	{
		public Button(Context context) : base(context) { }
	}

	public class ListView : View
	{
		internal Action<int> ItemClicked;
		public ListView(Context context) : base(context) { }
		public bool PerformItemClick(View view, int position, long id) { ItemClicked?.Invoke(position); return ItemClicked != null; }
	}

	public enum ToastLength { Short = 0, Long = 1 }

	public class Toast
	{
		readonly string text;
		Toast(string text) { this.text = text; }

		/// <summary>
		/// The duration is ignored, and Show only records the text.
		/// </summary>
		public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast(text);
		public void Show() => Phone.Show("toast: " + text);
	}
}

namespace Android.App
{
	public enum DialogButtonType { Positive = -1, Negative = -2 }
	public enum ProgressDialogStyle { Spinner = 0, Horizontal = 1 }

	public class Dialog
	{
		public Dialog(Context context) { Context = context; }

		public Context Context { get; }
		public string Title { get; private set; }
		public bool IsShowing { get; private set; }
		public void SetTitle(string title) => Title = title;
		public void SetCancelable(bool flag) => Cancelable = flag;
		internal bool Cancelable = true;
		public event EventHandler CancelEvent;

		public void Show()
		{
			IsShowing = true;
			Phone.Dialogs.Add(this);
			Phone.Show("dialog shown: " + this);
		}

		public void Dismiss()
		{
			if (!IsShowing) return;
			IsShowing = false;
			Phone.Dialogs.Remove(this);
			Phone.Show("dialog dismissed: " + this);
		}

		/// <summary>What Back or a touch outside does: cancels where the dialog is cancelable.</summary>
		public void Cancel()
		{
			// Here Cancel does nothing on a dialog that is not cancelable, whereas Android's
			// cancel() cancels it anyway; the flag there only blocks Back and touches outside.
			if (!Cancelable) return;
			CancelEvent?.Invoke(this, EventArgs.Empty);
			Dismiss();
		}

		public override string ToString() => Title;
	}

	public class AlertDialog : Dialog
	{
		readonly Dictionary<DialogButtonType, Android.Widget.Button> buttons = new Dictionary<DialogButtonType, Android.Widget.Button>();
		internal string[] Items;
		internal bool[] CheckedItems;

		public AlertDialog(Context context) : base(context) { ListView = new ListView(context); }

		public string Message { get; private set; }
		public void SetMessage(string message) => Message = message;
		public ListView ListView { get; }
		/// <summary>
		/// Returns the button even before Show, whereas Android's getButton gives null until the
		/// dialog has been shown.
		/// </summary>
		public Android.Widget.Button GetButton(int whichButton) => buttons.TryGetValue((DialogButtonType)whichButton, out var button) ? button : null;

		internal void SetButton(DialogButtonType which, string text, EventHandler<DialogClickEventArgs> handler)
		{
			var button = new Android.Widget.Button(Context) { Text = text };
			button.Click += (s, e) => { handler?.Invoke(this, new DialogClickEventArgs((int)which)); Dismiss(); };
			buttons[which] = button;
		}

		public override string ToString() => string.Join(" | ", new[] { Title, Message, Items == null ? null : string.Join(", ", Items.Select((item, i) => (CheckedItems[i] ? "[x] " : "[ ] ") + item)) }
			.Concat(buttons.Values.Select(b => "(" + b.Text + ")")).Where(s => !string.IsNullOrEmpty(s)));

		public class Builder
		{
			readonly AlertDialog dialog;
			public Builder(Context context) { dialog = new AlertDialog(context); }

			public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) { dialog.SetButton(DialogButtonType.Positive, text, handler); return this; }
			public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler) { dialog.SetButton(DialogButtonType.Negative, text, handler); return this; }

			public Builder SetMultiChoiceItems(string[] items, bool[] checkedItems, EventHandler<DialogMultiChoiceClickEventArgs> handler)
			{
				dialog.Items = items;
				// The array is copied, so the caller's checkedItems never changes, and a null
				// array throws here; Android accepts null and writes each toggle back into the
				// caller's array.
				dialog.CheckedItems = (bool[])checkedItems.Clone();
				dialog.ListView.ItemClicked = which =>
				{
					dialog.CheckedItems[which] = !dialog.CheckedItems[which];
					handler?.Invoke(dialog, new DialogMultiChoiceClickEventArgs(which, dialog.CheckedItems[which]));
				};
				return this;
			}

			public AlertDialog Show() { dialog.Show(); return dialog; }
		}
	}

	public class ProgressDialog : AlertDialog
	{
		public ProgressDialog(Context context) : base(context) { }

		public void SetProgressStyle(ProgressDialogStyle style) => Style = style;
		internal ProgressDialogStyle Style;
		public int Max { get; set; } = 100;
		public int Progress { get; set; }

		public override string ToString() => base.ToString() + (Style == ProgressDialogStyle.Horizontal ? $" | {Progress}/{Max}" : " | spinner");
	}

	public class TimePickerDialog : AlertDialog
	{
		public TimePickerDialog(Context context, EventHandler<TimeSetEventArgs> callBack, int hourOfDay, int minute, bool is24HourView) : base(context)
		{
			UpdateTime(hourOfDay, minute);
			Is24HourView = is24HourView;
			SetButton(DialogButtonType.Positive, "OK", (s, e) => callBack?.Invoke(this, new TimeSetEventArgs(Hour, Minute)));
			SetButton(DialogButtonType.Negative, "Cancel", null);
		}

		internal int Hour, Minute;
		internal bool Is24HourView;
		public void UpdateTime(int hourOfDay, int minuteOfHour) { Hour = hourOfDay; Minute = minuteOfHour; }

		public override string ToString() => $"time {(Is24HourView ? $"{Hour:00}:{Minute:00}" : $"{(Hour + 11) % 12 + 1}:{Minute:00} {(Hour < 12 ? "AM" : "PM")}")} | " + base.ToString();

		public class TimeSetEventArgs : EventArgs
		{
			public TimeSetEventArgs(int hourOfDay, int minute) { HourOfDay = hourOfDay; Minute = minute; }
			public int HourOfDay { get; }
			public int Minute { get; }
		}
	}
}

namespace Android.Media
{
	public class MediaPlayer
	{
		readonly string file;
		MediaPlayer(string file) { this.file = file; Unreleased++; }

		/// <summary>Players created and not yet released, each holding a native player on Android.</summary>
		public static int Unreleased { get; private set; }

		/// <summary>Null where the raw resource has no shipped file, as Android gives.</summary>
		public static MediaPlayer Create(Context context, int resid)
		{
			string file = context.Resources.File(resid);
			return file == null ? null : new MediaPlayer(file);
		}

		public void Start() => Phone.Show("playing " + System.IO.Path.GetFileName(file));

		public void Release() => Unreleased--;
	}
}

namespace Android.Net.Wifi
{
	public class WifiInfo
	{
		public string SSID => Phone.Ssid;
	}

	public class WifiManager
	{
		public WifiInfo ConnectionInfo => new WifiInfo();
	}
}

namespace Android.Telephony
{
	public class TelephonyManager
	{
		public string NetworkOperatorName => Phone.NetworkOperator;
	}
}
