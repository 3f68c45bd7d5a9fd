#pragma warning disable 1591

namespace DrasaTia.Droid {
	
	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "12.2.0.153")]
	public partial class Resource {
		static Resource() {
			global::Android.Runtime.ResourceIdManager.UpdateIdValues();
		}
		
		public partial class Drawable {
			public const int top_icon=2131165933;
		}
		
		public partial class Layout {
			public const int splash_layout=2131427328;
			public const int tabs=2131427329;
			public const int toolbar=2131427330;
		}
		
		public partial class Raw {
			public const int beep=2131689472;
		}
	}
}
#pragma warning restore 1591
