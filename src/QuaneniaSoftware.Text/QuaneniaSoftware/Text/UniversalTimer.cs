using System;
using System.Threading;

namespace QuaneniaSoftware.Text {

	/// <summary>
	/// A timer whose ticks run on the synchronization context (such as a UI thread) that was current when it was started,
	/// or on a thread-pool thread when there was none.
	/// </summary>
	public class UniversalTimer {

		/// <summary>Handles a tick.</summary>
		public delegate void TickHandler(UniversalTimer timer);

		private readonly TickHandler handler;
		private readonly object syncRoot = new object();
		private Timer timer;
		private SynchronizationContext context;
		private int interval;
		private bool once;
		private int generation;

		/// <summary>Initializes a new instance of the <c>UniversalTimer</c> class.</summary>
		public UniversalTimer(TickHandler handler, int interval) {
			if (handler == null)
				throw new ArgumentNullException("handler");
			this.handler = handler;
			this.Interval = interval;
		}

		/// <summary>Gets or sets the time between ticks, in milliseconds.</summary>
		public int Interval {
			get { return interval; }
			set {
				if (value < 0)
					throw new ArgumentOutOfRangeException("value");
				interval = value;
			}
		}

		/// <summary>Starts ticking every <see cref="Interval"/>; the first tick comes after <paramref name="dueTime"/> milliseconds, or after one interval when it is 0.</summary>
		public void Start(int dueTime) {
			this.Restart(dueTime, false);
		}

		/// <summary>Ticks once, after <paramref name="dueTime"/> milliseconds or, when it is 0, after <paramref name="interval"/> milliseconds, which becomes the <see cref="Interval"/>.</summary>
		public void StartOnce(int dueTime, int interval) {
			this.Interval = interval;
			this.Restart(dueTime, true);
		}

		/// <summary>Stops the timer.</summary>
		public void Stop() {
			lock (syncRoot) {
				generation++;
				if (timer != null) {
					timer.Dispose();
					timer = null;
				}
			}
		}

		private void Restart(int dueTime, bool once) {
			lock (syncRoot) {
				this.Stop();
				this.once = once;
				context = SynchronizationContext.Current;
				int first = (dueTime > 0 ? dueTime : interval);
				int period = (once ? Timeout.Infinite : Math.Max(1, interval));
				int current = generation;
				timer = new Timer(delegate { this.OnTimer(current); }, null, first, period);
			}
		}

		private void OnTimer(int tickGeneration) {
			SynchronizationContext tickContext;
			lock (syncRoot) {
				if (tickGeneration != generation)
					return;
				tickContext = context;
			}
			if (tickContext != null)
				tickContext.Post(delegate { this.Tick(tickGeneration); }, null);
			else
				this.Tick(tickGeneration);
		}

		private void Tick(int tickGeneration) {
			lock (syncRoot) {
				// Ticks of a stopped or restarted run are dropped
				if (tickGeneration != generation)
					return;
				if (once)
					this.Stop();
			}
			handler(this);
		}
	}
}
