using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;

namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor {

	/// <summary>
	/// The bounds of text within a view line.
	/// </summary>
	public struct TextBounds {
		/// <summary>
		/// Rect.Empty bounds are never merged by TryMerge.
		/// </summary>
		public static readonly TextBounds Empty = new TextBounds(Rect.Empty, FlowDirection.LeftToRight);

		private Rect rect;
		private FlowDirection flowDirection;
		/// <summary>
		/// Stored inverted so that default(TextBounds) and every constructed value report IsYValid
		/// as true.
		/// </summary>
		private bool isYInvalid;

		/// <summary>
		/// Negative sizes are clamped to 0 because WPF's Rect constructor throws on a negative
		/// width or height.
		/// </summary>
		public TextBounds(double x, double y, double width, double height, FlowDirection flowDirection)
			: this(new Rect(x, y, Math.Max(0, width), Math.Max(0, height)), flowDirection) {
		}

		public TextBounds(Rect rect, FlowDirection flowDirection) {
			this.rect = rect;
			this.flowDirection = flowDirection;
			this.isYInvalid = false;
		}

		public double X { get { return rect.X; } }
		public double Y { get { return rect.Y; } }
		public double Left { get { return rect.Left; } }
		public double Top { get { return rect.Top; } }
		public double Right { get { return rect.Right; } }
		public double Bottom { get { return rect.Bottom; } }
		public double Width { get { return rect.Width; } }
		public double Height { get { return rect.Height; } }
		public Rect Rect { get { return rect; } }
		public FlowDirection FlowDirection { get { return flowDirection; } }
		public bool IsLeftToRight { get { return flowDirection == FlowDirection.LeftToRight; } }
		public bool IsYValid {
			get { return !isYInvalid; }
			set { isYInvalid = !value; }
		}

		/// <summary>
		/// Extends these bounds by the specified adjacent bounds of the same flow direction.
		/// </summary>
		/// <returns><c>true</c> if the bounds were merged.</returns>
		internal bool TryMerge(TextBounds other) {
			if ((other.flowDirection != this.flowDirection) || (this.rect.IsEmpty) || (other.rect.IsEmpty))
				return false;
			// Adjacent means touching within half a unit on either side: [0,10] merges with
			// [10.4,20] but not with [11,20]. Vertical position is not checked, and the union
			// spans both heights.
			if ((Math.Abs(other.Left - this.Right) > 0.5) && (Math.Abs(this.Left - other.Right) > 0.5))
				return false;
			this.rect.Union(other.rect);
			return true;
		}
	}

	internal static class FocusHelper {
		public static bool IsFocusWithin(DependencyObject element) {
			UIElement uiElement = element as UIElement;
			// IsKeyboardFocusWithin covers only UIElements. The fallback walks up from the focused
			// element, using the logical parent where there is no visual one.
			if ((uiElement != null) && uiElement.IsKeyboardFocusWithin)
				return true;
			DependencyObject focused = Keyboard.FocusedElement as DependencyObject;
			while (focused != null) {
				if (focused == element)
					return true;
				focused = (focused is Visual) ? VisualTreeHelper.GetParent(focused) : LogicalTreeHelper.GetParent(focused);
			}
			return false;
		}
	}

	internal static class VisualHelper {
		public static GeneralTransform GetTransformToAncestor(Visual visual, Visual ancestor) {
			// Returns identity instead of calling TransformToAncestor, which throws when the
			// visual is not a descendant.
			if ((visual == ancestor) || (!visual.IsDescendantOf(ancestor)))
				return Transform.Identity;
			return visual.TransformToAncestor(ancestor);
		}

		public static GeneralTransform GetTransformToDescendant(Visual visual, Visual descendant) {
			if ((visual == descendant) || (!visual.IsAncestorOf(descendant)))
				return Transform.Identity;
			return visual.TransformToDescendant(descendant);
		}
	}

	internal static class VisualTreeHelperExtended {
		public static DependencyObject GetAncestor(DependencyObject element, Type ancestorType) {
			while (element != null) {
				// The search starts at the parent, so the element itself is never returned even
				// when it matches.
				element = (element is Visual) ? VisualTreeHelper.GetParent(element) : LogicalTreeHelper.GetParent(element);
				if ((element != null) && ancestorType.IsInstanceOfType(element))
					return element;
			}
			return null;
		}
	}

	internal static class DispatcherHelper {
		public static void Invoke<T>(DispatcherObject target, Action<T> action, T argument) {
			// Runs inline with no target or dispatcher, or when already on the dispatcher thread.
			// Otherwise Dispatcher.Invoke blocks the caller until the action has run.
			if ((target == null) || (target.Dispatcher == null) || target.Dispatcher.CheckAccess())
				action(argument);
			else
				target.Dispatcher.Invoke(action, argument);
		}
	}

	internal static class NativeMethods {
		/// <summary>
		/// The Win32 function returns the double-click interval in milliseconds.
		/// </summary>
		[DllImport("user32.dll")]
		public static extern int GetDoubleClickTime();
	}

	internal static class ImeCompositionHelper {
		/// <summary>
		/// Lets the view take IME text composition input.
		/// </summary>
		public static void Attach(FrameworkElement element) {
			InputMethod.SetIsInputMethodEnabled(element, true);
			InputMethod.SetPreferredImeState(element, InputMethodState.DoNotCare);
		}
	}
}

namespace QuaneniaSoftware.Compatibility {
	using System.Windows;

	internal static class DependencyPropertyEx {
		public static DependencyPropertyKey RegisterReadOnly(string name, System.Type propertyType, System.Type ownerType, PropertyMetadata typeMetadata) {
			return DependencyProperty.RegisterReadOnly(name, propertyType, ownerType, typeMetadata);
		}
	}
}

namespace QuaneniaSoftware.Products.SyntaxEditor {
	internal enum SRName {
		ExEditActionCannotRecord,
		ExInvalidCaretWidth,
		ExUnableToRetrieveTextBoundsForOffset
	}

	internal static class SR {
		public static string GetString(SRName name) {
			switch (name) {
				case SRName.ExEditActionCannotRecord:
					return "The edit action cannot be recorded in a macro.";
				case SRName.ExInvalidCaretWidth:
					return "The caret width must be between 1 and 8.";
				case SRName.ExUnableToRetrieveTextBoundsForOffset:
					// The caller fills {0} with the offset.
					return "Unable to retrieve the text bounds for offset {0}.";
				// A name without text falls back to the enum name.
				default:
					return name.ToString();
			}
		}
	}
}

namespace QuaneniaSoftware.Properties {
	internal static class Resources {
		internal static string TextViewLine_ToStringFormat {
			get { return "TextViewLine: {0}"; }
		}
	}
}

// Namespaces the files import that hold nothing the part calls
namespace QuaneniaSoftware.Windows.Chrome { internal static class NamespaceAnchor { } }
namespace QuaneniaSoftware.Properties.Shared { internal static class NamespaceAnchor { } }
namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.Dragging { internal static class NamespaceAnchor { } }
namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.Primitives.Events { internal static class NamespaceAnchor { } }
namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.Primitives.Implementation { internal static class NamespaceAnchor { } }

/// <summary>
/// Hidden resource ids; each id's text is its name.
/// </summary>
internal enum MessageId {
	TextViewLineToString
}

/// <summary>
/// Hidden string access; strings are returned unchanged and ids give their names.
/// </summary>
internal static class Module {
	internal static string a(string text, int key) {
		return text;
	}

	internal static string Get(MessageId id) {
		return id.ToString();
	}
}
