// Stand-in for user32 PostMessage/SendMessage to the native host window: an in-process event instead.
namespace IZLocalization
{
	public delegate void Win32MessageHandler(int hWnd, int msg, int wParam, uint lParam);

	/// <summary>
	/// Stand-in for user32 PostMessage/SendMessage, which notify the native host window. Here the
	/// host runs in the same process and subscribes to MessagePosted instead.
	/// </summary>
	public static class Win32APICalls
	{
		public static event Win32MessageHandler MessagePosted;

		public static bool PostMessage(int hWnd, int msg, int wParam, uint lParam)
		{
			Win32MessageHandler handler = MessagePosted;
			if (handler != null)
				handler(hWnd, msg, wParam, lParam);
			return handler != null;
		}

		public static int SendMessage(int hWnd, int msg, int wParam, int lParam)
		{
			PostMessage(hWnd, msg, wParam, (uint)lParam);
			return 0;
		}
	}
}
