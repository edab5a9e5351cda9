/*
 * Android renderer for MyEntry that shows an icon at the entry's right end and swaps it for a
 * clear button while text is present. SetIcon installs the normal icon and a text-change handler.
 * That handler flips drawables on empty/non-empty transitions and attaches OnDrawableTouchListener
 * only while text exists, and a tap on the clear icon empties the field.
 */
using System;
using Xamarin.Forms.Platform.Android;
using Xamarin.Forms;
using Android.Content;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using Android.Text;
using Android.Text.Method;
using Android.Graphics;
using Android.Support.V7.View.Menu;
using Android.Views.InputMethods;
using System.ComponentModel;
using Android.App;

[assembly: ExportRenderer(typeof(Plugin.XControlLib.UI.MyEntry), typeof(Plugin.XControlLib.UI.Droid.MyEntryRenderer))]
namespace Plugin.XControlLib.UI.Droid	
{
	class MyEntryRenderer : EntryRenderer
	{

		FontDrawable iconNormal;
		FontDrawable iconClear;
		OnDrawableTouchListener touchListener;
		/// <summary>
		/// Starts true so the first typed text switches to the clear icon; later changes act only
		/// on transitions.
		/// </summary>
		bool isTextEmpty;

		public MyEntryRenderer(Context ctx) : base(ctx)
		{
			isTextEmpty = true;
		}

		protected override void OnElementChanged(Xamarin.Forms.Platform.Android.ElementChangedEventArgs<Entry> e)
		{
			base.OnElementChanged(e);

			if (Control != null)
			{
				Control.SetBackgroundColor(Android.Graphics.Color.Transparent);
			}

			var view = Element as MyEntry;
			if (view != null)
			{
				// The normal icon needs both a glyph and a font family; otherwise iconNormal stays
				// null and nothing shows while the field is empty.
				if (!string.IsNullOrEmpty(view.IconString) && !string.IsNullOrEmpty(view.IconFontFamily))
					iconNormal = new FontDrawable(Android.App.Application.Context, view.IconString, view.IconColor.ToAndroid(), view.IconFontSize, view.IconFontFamily);

				iconClear = new FontDrawable(Android.App.Application.Context, "\uf057", view.IconColor.ToAndroid(), view.IconFontSize, "FontAwesome.ttf");

				SetIcon(view);
			}
		}

		protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			base.OnElementPropertyChanged(sender, e);
		}

		private void SetIcon(MyEntry view)
		{
			// Without an icon string, compound drawables are removed and no handler or listener is
			// set up, so no clear button appears.
			if (!string.IsNullOrEmpty(view.IconString))
			{
				try
				{
					if (iconNormal != null)
						Control.SetCompoundDrawablesWithIntrinsicBounds(null, null, iconNormal, null);

					Control.AfterTextChanged += Control_AfterTextChanged;
					touchListener = new OnDrawableTouchListener();
					touchListener.iconNormal = iconNormal;
					touchListener.iconClear = iconClear;
				}
				catch (Exception e)
				{
					Console.WriteLine(e.Message);
				}
			}
			else
			{
				Control.SetCompoundDrawablesWithIntrinsicBounds(0, 0, 0, 0);
			}
		}

		void Control_AfterTextChanged(object sender, AfterTextChangedEventArgs e)
		{
			if (string.IsNullOrEmpty(Control.Text))
			{
				if (isTextEmpty == false)
				{
					isTextEmpty = true;
					Control.SetCompoundDrawablesWithIntrinsicBounds(null, null, iconNormal, null);
					Control.SetOnTouchListener(null);
				}
			}
			else
			{
				if (isTextEmpty == true)
				{
					isTextEmpty = false;
					Control.SetCompoundDrawablesWithIntrinsicBounds(null, null, iconClear, null);
					Control.SetOnTouchListener(touchListener);
				}
			}

		}
	}

	public class OnDrawableTouchListener : Java.Lang.Object, Android.Views.View.IOnTouchListener
	{
		public Android.Graphics.Drawables.Drawable iconNormal;
		public Android.Graphics.Drawables.Drawable iconClear;

		public bool OnTouch(Android.Views.View v, MotionEvent e)
		{
			if (v is EditText && e.Action == MotionEventActions.Up)
			{
				EditText et = (EditText)v;
				// Index 2 is the right drawable; without one, the touch passes through.
				if (et.GetCompoundDrawables()[2] != null)
				{
					// GetX and Width are both relative to the view, so the hit area is the
					// drawable's width at the view's right end wherever the view stands.
					if (e.GetX() >= (et.Width - et.GetCompoundDrawables()[2].Bounds.Width()))
					{
						// For a 400-pixel view with a 48-pixel icon, a release at x 352 or more
						// lands here; emptying the text also makes AfterTextChanged restore the
						// normal icon and drop this listener.
						et.Text = string.Empty;

						if (iconNormal != null)
							et.SetCompoundDrawablesRelativeWithIntrinsicBounds(null, null, iconNormal, null);

						// Only this path consumes the event; other touches return false so editing
						// works normally.
						return true;
					}
				}
			}
			return false;
		}

	}
}
