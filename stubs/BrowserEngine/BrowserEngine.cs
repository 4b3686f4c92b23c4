// Stand-in for the embedded browser engine and the chart web-resources assembly, a renderer that
// cannot be had here. It only keeps the engine state and hands out page addresses; the chart and
// the options dialog are drawn by plain WPF controls instead of a web page.
using System;

namespace JalvoNix.Charting.ChartControl
{
    public static class BrowserEngine
    {
        private static readonly object _lock = new object();

        /// <summary>
        /// Process-wide, since the adapter shuts the engine down through a fresh presenter.
        /// </summary>
        private static bool IsInitialized { get; set; }

        public static string ExecutionPath { get; private set; }

        public static bool Initialize(string executionPath)
        {
            lock (_lock)
            {
                if (!IsInitialized)
                {
                    ExecutionPath = executionPath;
                    IsInitialized = true;
                }
                return IsInitialized;
            }
        }

        public static void Shutdown()
        {
            lock (_lock)
            {
                IsInitialized = false;
            }
        }

        /// <summary>
        /// No web resources here: the chart is drawn by WPF controls.
        /// </summary>
        public static void PreloadWebResources()
        {
        }

        /// <summary>
        /// Opens a page of the given kind and returns its address.
        /// </summary>
        public static string OpenPage(string pageName)
        {
            lock (_lock)
            {
                if (!IsInitialized)
                {
                    throw new InvalidOperationException("The browser engine is not initialized.");
                }
                return string.Format("chart://{0}/{1}", pageName, Guid.NewGuid());
            }
        }

        /// <summary>
        /// No page is rendered, so there is nothing to free.
        /// </summary>
        public static void ClosePage(string address)
        {
        }
    }
}
