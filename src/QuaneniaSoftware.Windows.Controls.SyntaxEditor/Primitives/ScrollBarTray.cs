#define CODE_ANALYSIS

using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;

namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.Primitives {

	/// <summary>Represents a tray for holding scroll bars.</summary>
	[DesignTimeVisible(false)]
	public class ScrollBarTray : ContentControl {

		/// <summary>Identifies the <see cref="Orientation"/> dependency property.</summary>
		public static readonly DependencyProperty OrientationProperty = DependencyProperty.Register("Orientation", typeof(Orientation), typeof(ScrollBarTray), new FrameworkPropertyMetadata(Orientation.Horizontal));

		/// <summary>Initializes the static resources for the <see cref="ScrollBarTray"/> class.</summary>
		[SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline")]
		static ScrollBarTray() {
			IsTabStopProperty.OverrideMetadata(typeof(ScrollBarTray), new FrameworkPropertyMetadata(false));
			DefaultStyleKeyProperty.OverrideMetadata(typeof(ScrollBarTray), new FrameworkPropertyMetadata(typeof(ScrollBarTray)));
			FocusableProperty.OverrideMetadata(typeof(ScrollBarTray), new FrameworkPropertyMetadata(false));
		}

		/// <summary>Gets or sets the orientation of the tray.</summary>
		public Orientation Orientation {
			get { return (Orientation)this.GetValue(OrientationProperty); }
			set { this.SetValue(OrientationProperty, value); }
		}

	}

}
