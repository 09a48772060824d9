// Stands in for a phone's UI thread: one thread runs the posted work in order, and this loop is that
// thread's SynchronizationContext, so code after an await in a page goes on there too.
using System;
using System.Collections.Generic;
using System.Threading;

namespace Host
{
    public class MainLoop : SynchronizationContext
    {
        readonly Queue<Action> queue = new Queue<Action>();
        readonly List<Timer> timers = new List<Timer>();
        public Thread Thread { get; } = Thread.CurrentThread;
        public Action<Exception> Error = e => Console.Error.WriteLine(e);
        public bool Stopped { get; private set; }

        public bool IsMainThread => Thread.CurrentThread == Thread;

        public override void Post(SendOrPostCallback d, object state) => Post(() => d(state));

        public void Post(Action action)
        {
            lock (queue)
            {
                if (Stopped)
                    return;
                queue.Enqueue(action);
                Monitor.PulseAll(queue);
            }
        }

        public override void Send(SendOrPostCallback d, object state)
        {
            if (IsMainThread)
            {
                d(state);
                return;
            }
            Exception error = null;
            using (var done = new ManualResetEventSlim())
            {
                Post(() =>
                {
                    try { d(state); }
                    catch (Exception e) { error = e; }
                    finally { done.Set(); }
                });
                done.Wait();
            }
            if (error != null)
                throw new InvalidOperationException("Send failed on the main thread", error);
        }

        public override SynchronizationContext CreateCopy() => this;

        /// <summary>Runs one waiting piece of work; false when there is none.</summary>
        public bool RunOne()
        {
            Action action;
            lock (queue)
            {
                if (queue.Count == 0)
                    return false;
                action = queue.Dequeue();
            }
            try { action(); }
            catch (Exception e) { Error(e); }
            return true;
        }

        /// <summary>Waits up to ms for work to arrive; true when some is waiting.</summary>
        public bool WaitForWork(int ms)
        {
            lock (queue)
            {
                if (queue.Count > 0)
                    return true;
                Monitor.Wait(queue, ms);
                return queue.Count > 0;
            }
        }

        /// <summary>Calls callback on this loop after each interval while it returns true.</summary>
        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(_ => Post(() =>
            {
                if (Stopped)
                    return;
                if (callback())
                    timer.Change(interval, Timeout.InfiniteTimeSpan);
                else
                    Forget(timer);
            }), null, Timeout.Infinite, Timeout.Infinite);
            lock (timers)
                timers.Add(timer);
            timer.Change(interval, Timeout.InfiniteTimeSpan);
        }

        void Forget(Timer timer)
        {
            lock (timers)
                timers.Remove(timer);
            timer.Dispose();
        }

        public void Stop()
        {
            lock (queue)
            {
                Stopped = true;
                queue.Clear();
            }
            lock (timers)
            {
                foreach (var t in timers)
                    t.Dispose();
                timers.Clear();
            }
        }
    }
}
