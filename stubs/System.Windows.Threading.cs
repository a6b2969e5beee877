// Stand-in for Windows Phone 7.1 (Silverlight): the UI thread's dispatcher and its timers.
// The phone's clock is its own: time passes only while the phone waits, firing each timer at
// its time in order, so runs repeat. While outside work (a download) is under way, the clock
// keeps pace with the real one until that work posts its result back to the UI thread.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;

namespace System.Windows.Threading
{
    public class Dispatcher : SynchronizationContext
    {
        internal TimeSpan Now;
        internal List<DispatcherTimer> Timers = new List<DispatcherTimer>();
        List<Action> queue = new List<Action>();
        AutoResetEvent posted = new AutoResetEvent(false);
        int outsideWork;

        public void BeginInvoke(Action a)
        {
            lock (queue)
                queue.Add(a);
            posted.Set();
        }

        public override void Post(SendOrPostCallback d, object state) => BeginInvoke(() => d(state));
        public override void OperationStarted() => Interlocked.Increment(ref outsideWork);
        public override void OperationCompleted() => Interlocked.Decrement(ref outsideWork);

        /// <summary>Runs what was posted to the UI thread, in order.</summary>
        internal void RunQueued()
        {
            while (true)
            {
                Action a;
                lock (queue)
                {
                    if (queue.Count == 0)
                        return;
                    a = queue[0];
                    queue.RemoveAt(0);
                }
                Phone.Guard(a);
            }
        }

        /// <summary>Lets the given time pass on the phone.</summary>
        internal void Wait(TimeSpan span)
        {
            var end = Now + span;
            while (true)
            {
                RunQueued();
                var next = Timers.Where(t => t.Due <= end).OrderBy(t => t.Due).FirstOrDefault();
                var until = next?.Due ?? end;
                if (outsideWork > 0 && until > Now)
                {
                    var clock = Stopwatch.StartNew();
                    posted.WaitOne(until - Now);
                    Now += clock.Elapsed < until - Now ? clock.Elapsed : until - Now;
                    continue;
                }
                Now = until;
                if (next == null)
                    return;
                next.Fire();
            }
        }
    }

    public class DispatcherTimer
    {
        public TimeSpan Interval { get; set; }
        public event EventHandler Tick;
        internal TimeSpan Due;

        public void Start()
        {
            var d = Deployment.Current.Dispatcher;
            Due = d.Now + Interval;
            d.Timers.Remove(this);
            d.Timers.Add(this);
        }

        public void Stop() => Deployment.Current.Dispatcher.Timers.Remove(this);

        internal void Fire()
        {
            Due += Interval;
            Phone.Guard(() => Tick?.Invoke(this, EventArgs.Empty));
        }
    }
}
