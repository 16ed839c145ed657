using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using LineViewLib;

namespace LineView.Tests
{
	/// <summary>
	/// Drives forms and controls as a user would: their own handlers and mouse events.
	/// </summary>
	static class Ui
	{
		const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

		public static object Call(object target, string method, params object[] args)
		{
			return target.GetType().GetMethod(method, Any).Invoke(target, args);
		}

		/// <summary>Clicks a menu item or button of the form: its own handler, with the item as sender.</summary>
		public static void Click(object form, string item)
		{
			Call(form, item + "_Click", Field<object>(form, item), System.EventArgs.Empty);
		}

		public static T Field<T>(object target, string name)
		{
			return (T)target.GetType().GetField(name, Any).GetValue(target);
		}

		public static void Mouse(Control c, string evt, int x, int y)
		{
			typeof(Control).GetMethod("On" + evt, Any).Invoke(c, new object[] { new MouseEventArgs(MouseButtons.Left, 1, x, y, 0) });
		}

		public static void Drag(Control c, Point from, Point to)
		{
			Mouse(c, "MouseDown", from.X, from.Y);
			Mouse(c, "MouseMove", to.X, to.Y);
			Mouse(c, "MouseUp", to.X, to.Y);
		}

		public static void Tap(Control c, Point p)
		{
			Mouse(c, "MouseDown", p.X, p.Y);
			Mouse(c, "MouseUp", p.X, p.Y);
		}

		/// <summary>The map control joined to a form as MainFrm joins it: sized, initialised, then parented.</summary>
		public static LineViewCtl Host(Form form)
		{
			form.ClientSize = new Size(240, 258);
			LineViewCtl viewer = new LineViewCtl();
			viewer.Bounds = new Rectangle(0, 0, form.Width, form.Height);
			viewer.Init();
			viewer.Parent = form;
			return viewer;
		}

		public static Point ScreenOf(LineViewCtl viewer, double cx, double cy)
		{
			return LineViewCtl.CPointToPoint(cx, cy, viewer.CurrentView);
		}
	}
}
