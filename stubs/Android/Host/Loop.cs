// Stand-in for Android's main looper on this machine, which has no Android: one UI thread with a SynchronizationContext.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.ExceptionServices;
using System.Threading;

namespace Android.Host
{
	sealed class Loop : SynchronizationContext
	{
		readonly PriorityQueue<Action, (long, long)> queue = new PriorityQueue<Action, (long, long)>();
		readonly List<Exception> errors = new List<Exception>();
		readonly Thread thread;
		long seq, lastBusy;
		int pending;
		bool busy, stopped;

		public Loop()
		{
			thread = new Thread(Run) { IsBackground = true, Name = "UI" };
			thread.Start();
		}

		static long Now => Stopwatch.GetTimestamp() * 1000 / Stopwatch.Frequency;

		public bool OnThread => Thread.CurrentThread == thread;

		public override void Post(SendOrPostCallback d, object state) => Post(() => d(state));

		public override void Send(SendOrPostCallback d, object state) => Invoke(() => d(state));

		public override void OperationStarted() => Interlocked.Increment(ref pending);

		public override void OperationCompleted() => Interlocked.Decrement(ref pending);

		public void Post(Action action, long delayMillis = 0)
		{
			lock (queue)
			{
				queue.Enqueue(action, (Now + Math.Max(0, delayMillis), seq++));
				Monitor.PulseAll(queue);
			}
		}

		void Run()
		{
			SetSynchronizationContext(this);
			while (true)
			{
				Action action;
				lock (queue)
				{
					while (true)
					{
						if (stopped)
						{
							return;
						}
						if (queue.TryPeek(out action, out var key) && key.Item1 <= Now)
						{
							queue.Dequeue();
							busy = true;
							break;
						}
						Monitor.Wait(queue, queue.Count > 0 ? (int)Math.Max(1, key.Item1 - Now) : 100);
					}
				}
				try
				{
					action();
				}
				catch (Exception e)
				{
					lock (errors)
					{
						// An exception from a posted action is kept and rethrown later by Settle,
						// while on Android an uncaught exception on the main thread ends the app.
						errors.Add(e);
					}
				}
				lock (queue)
				{
					busy = false;
					lastBusy = Now;
				}
			}
		}

		public void Invoke(Action action)
		{
			if (OnThread)
			{
				action();
				return;
			}
			if (stopped)
			{
				throw new ObjectDisposedException(nameof(Android.Host.Device));
			}
			using var done = new ManualResetEventSlim();
			Exception error = null;
			Post(() =>
			{
				try
				{
					action();
				}
				catch (Exception e)
				{
					error = e;
				}
				finally
				{
					done.Set();
				}
			});
			done.Wait();
			if (error != null)
			{
				ExceptionDispatchInfo.Capture(error).Throw();
			}
		}

		public void Settle(long quietMillis = 200, long maxMillis = 4000)
		{
			if (OnThread)
			{
				return;
			}
			var end = Now + maxMillis;
			while (Now < end)
			{
				Thread.Sleep(20);
				lock (queue)
				{
					var due = queue.TryPeek(out _, out var key) && key.Item1 <= Now + 20;
					if (!busy && !due && pending == 0 && Now - lastBusy >= quietMillis)
					{
						break;
					}
				}
			}
			ThrowErrors();
		}

		public void Sleep(double seconds)
		{
			Thread.Sleep(TimeSpan.FromSeconds(seconds));
			Settle();
		}

		public void ThrowErrors()
		{
			Exception first = null;
			lock (errors)
			{
				if (errors.Count > 0)
				{
					first = errors[0];
					errors.Clear();
				}
			}
			if (first != null)
			{
				ExceptionDispatchInfo.Capture(first).Throw();
			}
		}

		public void Stop()
		{
			lock (queue)
			{
				stopped = true;
				Monitor.PulseAll(queue);
			}
			if (!OnThread)
			{
				thread.Join();
			}
		}
	}
}
