// Stand-in for Xamarin.Forms' Android platform (Xamarin.Forms.Platform.Android and FormsMaterial):
// Forms.Init, the AppCompat activity, the renderers that the project uses and their registration.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Android.OS;
using StandIn;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;
using AView = Android.Views.View;

[assembly: ExportRenderer(typeof(Entry), typeof(EntryRenderer))]
[assembly: ExportRenderer(typeof(Button), typeof(ButtonRenderer))]

namespace Xamarin.Forms
{
	public sealed class ExportRendererAttribute : HandlerAttribute
	{
		public ExportRendererAttribute(Type handler, Type target) : base(handler, target) { }
	}

	public static class Forms
	{
		static string[] flags = new string[0];

		public static Context Context { get; private set; }

		/// <summary>Flags take effect at the next Init.</summary>
		public static void SetFlags(params string[] flags) => Forms.flags = flags;

		public static void Init(Context activity, Bundle bundle)
		{
			Context = activity;
			Device.PlatformServices = new AndroidPlatformServices();
			Device.SetFlags(flags);
			DependencyService.Register<SystemResourcesProvider>();
			// Registers the renderers: this assembly's defaults first, then the app's, which win.
			Registrar.RegisterAll(new[] { typeof(ExportRendererAttribute) });
			Phone.Show("Xamarin.Forms initialised, flags: " + string.Join(", ", flags));
		}

		sealed class SystemResourcesProvider : ISystemResourcesProvider
		{
			public IResourceDictionary GetSystemResources() => new ResourceDictionary();
		}

		sealed class AndroidPlatformServices : IPlatformServices
		{
			/// <summary>
			/// Fixed at false in this stub; on Android it is true on any thread other than the main
			/// looper's.
			/// </summary>
			public bool IsInvokeRequired => false;
			public OSAppTheme RequestedTheme => OSAppTheme.Light;
			public string RuntimePlatform => Device.Android;

			public void BeginInvokeOnMainThread(Action action)
			{
				// Runs the action at once on the caller's thread when no MainLooper is current,
				// whereas Xamarin.Forms on Android always posts it to the main looper.
				if (SynchronizationContext.Current is MainLooper looper) looper.Post(_ => action(), null);
				else action();
			}

			public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();
			public string GetHash(string input) => GetMD5Hash(input);
			public string GetMD5Hash(string input) => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(input))).ToLowerInvariant();
			public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => size switch { NamedSize.Micro => 10, NamedSize.Small => 14, NamedSize.Large => 22, _ => 18 };
			public Color GetNamedColor(string name) => Color.Default;
			/// <summary>
			/// These three throw in this stub, so Forms image streams, isolated storage and
			/// animation tickers cannot be used.
			/// </summary>
			public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => throw new NotSupportedException();
			public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();
			public Ticker CreateTicker() => throw new NotSupportedException();
			public void OpenUriAction(Uri uri) => Phone.Show("open " + uri);
			public void QuitApplication() { }
			public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest();
			/// <summary>
			/// The callback runs on a thread-pool thread here, not on the main thread as in
			/// Xamarin.Forms.
			/// </summary>
			public void StartTimer(TimeSpan interval, Func<bool> callback) => Task.Run(async () => { do await Task.Delay(interval); while (callback()); });
		}
	}

	public static class FormsMaterial
	{
		public static void Init(Context context, Bundle bundle) => Phone.Show("Xamarin.Forms Material initialised");
	}
}

namespace Xamarin.Forms.Platform.Android
{
	using Application = Xamarin.Forms.Application;

	public class FormsAppCompatActivity : global::Android.App.Activity
	{
		public static int ToolbarResource { get; set; }
		public static int TabLayoutResource { get; set; }

		protected override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
			foreach (int layout in new[] { ToolbarResource, TabLayoutResource }.Where(id => id != 0))
				if (Resources.File(layout) == null) throw new global::Android.Content.Res.Resources.NotFoundException(layout);
			Phone.Show($"{GetType().Name} inflates {string.Join(", ", new[] { ToolbarResource, TabLayoutResource }.Where(id => id != 0).Select(Resources.GetResourceEntryName))}");
		}

		protected void LoadApplication(Application application)
		{
			Application.Current = application ?? throw new ArgumentNullException(nameof(application));
			// Only sets Application.Current and records the page; the real activity also sets up
			// the platform and renders the main page.
			Phone.Show($"Forms app {application.GetType().FullName} loaded, page: {application.MainPage?.GetType().Name} \"{application.MainPage?.Title}\"");
		}

		/// <summary>The Forms page handles Back first; otherwise Android's default.</summary>
		public override void OnBackPressed()
		{
			if (Application.Current?.MainPage?.SendBackButtonPressed() != true) base.OnBackPressed();
		}
	}

	public interface IVisualElementRenderer : IRegisterable
	{
		VisualElement Element { get; }
		AView View { get; }
		void SetElement(VisualElement element);
	}

	public class ElementChangedEventArgs<TElement> : EventArgs where TElement : Element
	{
		public ElementChangedEventArgs(TElement oldElement, TElement newElement) { OldElement = oldElement; NewElement = newElement; }
		public TElement OldElement { get; }
		public TElement NewElement { get; }
	}

	public abstract class ViewRenderer<TView, TNativeView> : IVisualElementRenderer where TView : View where TNativeView : AView
	{
		protected ViewRenderer(Context context) { Context = context; }
		protected ViewRenderer() : this(Forms.Context) { }

		protected Context Context { get; }
		public TView Element { get; private set; }
		public TNativeView Control { get; private set; }
		VisualElement IVisualElementRenderer.Element => Element;
		AView IVisualElementRenderer.View => Control;

		protected void SetNativeControl(TNativeView control) => Control = control;
		protected virtual void OnElementChanged(ElementChangedEventArgs<TView> e) { }

		public void SetElement(VisualElement element)
		{
			var old = Element;
			Element = (TView)element;
			OnElementChanged(new ElementChangedEventArgs<TView>(old, Element));
		}
	}

	public class EntryRenderer : ViewRenderer<Entry, global::Android.Widget.EditText>
	{
		public EntryRenderer(Context context) : base(context) { }
		public EntryRenderer() { }

		protected override void OnElementChanged(ElementChangedEventArgs<Entry> e)
		{
			if (Control == null) SetNativeControl(new global::Android.Widget.EditText(Context));
			Control.Text = e.NewElement?.Text;
			base.OnElementChanged(e);
		}
	}

	public class ButtonRenderer : ViewRenderer<Button, global::Android.Widget.Button>
	{
		public ButtonRenderer(Context context) : base(context) { }

		protected override void OnElementChanged(ElementChangedEventArgs<Button> e)
		{
			if (Control == null) SetNativeControl(new global::Android.Widget.Button(Context));
			Control.Text = e.NewElement?.Text;
			base.OnElementChanged(e);
		}
	}

	public static class Platform
	{
		static readonly BindableProperty RendererProperty = BindableProperty.CreateAttached("Renderer", typeof(IVisualElementRenderer), typeof(Platform), null);

		public static IVisualElementRenderer GetRenderer(VisualElement bindable) => (IVisualElementRenderer)bindable.GetValue(RendererProperty);
		public static void SetRenderer(VisualElement bindable, IVisualElementRenderer value) => bindable.SetValue(RendererProperty, value);

		/// <summary>Makes the element's renderer through the Registrar, as the platform draws it.</summary>
		public static IVisualElementRenderer CreateRendererWithContext(VisualElement element, Context context)
		{
			// Throws when nothing is registered, where Xamarin.Forms falls back to a default
			// renderer.
			var renderer = Registrar.Registered.GetHandlerForObject<IVisualElementRenderer>(element, context) ?? throw new InvalidOperationException("No renderer for " + element.GetType());
			renderer.SetElement(element);
			SetRenderer(element, renderer);
			return renderer;
		}
	}
}
