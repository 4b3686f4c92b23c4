// Stand-in for the embedded browser engine and the chart web-resources assembly, a renderer that
// cannot be had here. It only keeps the engine state and hands out page addresses; the chart and
// the options dialog are drawn by plain WPF controls instead of a web page.
using System;
using System.Collections.Generic;

namespace JalvoNix.Charting.ChartControl
{
    public static class BrowserEngine
    {
        private static readonly object _lock = new object();
        private static readonly HashSet<string> _openPages = new HashSet<string>();

        /// <summary>
        /// Process-wide, since the adapter shuts the engine down through a fresh presenter.
        /// </summary>
        public static bool IsInitialized { get; private set; }

        public static string ExecutionPath { get; private set; }

        public static bool WebResourcesLoaded { get; private set; }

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
                _openPages.Clear();
                WebResourcesLoaded = false;
                IsInitialized = false;
            }
        }

        public static void PreloadWebResources()
        {
            WebResourcesLoaded = true;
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
                var address = string.Format("chart://{0}/{1}", pageName, Guid.NewGuid());
                _openPages.Add(address);
                return address;
            }
        }

        public static void ClosePage(string address)
        {
            lock (_lock)
            {
                if (address != null)
                {
                    _openPages.Remove(address);
                }
            }
        }
    }
}
