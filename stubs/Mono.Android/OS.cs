// Stand-in for Android (no Android SDK can be had here): android.os. The main Looper is the one
// UI message loop: the thread that calls Looper.Loop runs every message posted to it, in order.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;

namespace Android.OS
{
    public class Bundle : Java.Lang.Object
    {
    }

    public sealed class Looper : Java.Lang.Object
    {
        [ThreadStatic]
        static Looper mine;

        readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();

        Looper()
        {
            Thread = Thread.CurrentThread;
        }

        public MessageQueue Queue { get; } = new MessageQueue();

        public static MessageQueue MyQueue()
        {
            return mine?.Queue;
        }

        public static Looper MainLooper { get; private set; }

        public Thread Thread { get; }

        public static Looper MyLooper()
        {
            return mine;
        }

        public static void Prepare()
        {
            if (mine != null)
                throw new InvalidOperationException("Only one Looper may be created per thread");
            mine = new Looper();
        }

        /// <summary>Makes this thread's looper the main one; a new start of the phone makes a new one.</summary>
        public static void PrepareMainLooper()
        {
            Prepare();
            MainLooper = mine;
            SynchronizationContext.SetSynchronizationContext(new LooperSynchronizationContext(mine));
        }

        /// <summary>Runs the messages of this thread's looper until Quit; the idle handlers run each time the queue empties.</summary>
        public static void Loop()
        {
            var me = mine;
            me.Queue.RunIdleHandlers();
            foreach (var message in me.queue.GetConsumingEnumerable())
            {
                try
                {
                    message();
                }
                catch (Exception ex)
                {
                    // The loop logs and goes on; on Android an uncaught exception on the main
                    // thread ends the app.
                    Console.WriteLine("Uncaught exception on the main thread: " + ex);
                }
                if (me.queue.Count == 0)
                    me.Queue.RunIdleHandlers();
            }
        }

        public void Quit()
        {
            queue.CompleteAdding();
        }

        internal bool Enqueue(Action message)
        {
            if (queue.IsAddingCompleted)
                return false;
            try
            {
                queue.Add(message);
                return true;
            }
            catch (InvalidOperationException)
            {
                return false;
            }
        }
    }

    public sealed class MessageQueue : Java.Lang.Object
    {
        readonly List<IIdleHandler> idleHandlers = new List<IIdleHandler>();

        public interface IIdleHandler
        {
            /// <summary>Returns whether to stay registered.</summary>
            bool QueueIdle();
        }

        public void AddIdleHandler(IIdleHandler handler)
        {
            lock (idleHandlers)
            {
                idleHandlers.Add(handler);
            }
        }

        public void RemoveIdleHandler(IIdleHandler handler)
        {
            lock (idleHandlers)
            {
                idleHandlers.Remove(handler);
            }
        }

        internal void RunIdleHandlers()
        {
            IIdleHandler[] handlers;
            lock (idleHandlers)
            {
                handlers = idleHandlers.ToArray();
            }
            foreach (var handler in handlers)
            {
                bool keep;
                try
                {
                    keep = handler.QueueIdle();
                }
                catch (Exception ex)
                {
                    Console.WriteLine("Uncaught exception in an idle handler: " + ex);
                    // A throwing handler stays registered here; Android logs it and removes it.
                    keep = true;
                }
                if (!keep)
                    RemoveIdleHandler(handler);
            }
        }
    }

    sealed class LooperSynchronizationContext : SynchronizationContext
    {
        readonly Looper looper;

        public LooperSynchronizationContext(Looper looper)
        {
            this.looper = looper;
        }

        public override void Post(SendOrPostCallback d, object state)
        {
            looper.Enqueue(() => d(state));
        }

        public override void Send(SendOrPostCallback d, object state)
        {
            if (Looper.MyLooper() == looper)
            {
                d(state);
                return;
            }
            using (var done = new ManualResetEventSlim())
            {
                looper.Enqueue(() =>
                {
                    try { d(state); } finally { done.Set(); }
                });
                done.Wait();
            }
        }

        public override SynchronizationContext CreateCopy()
        {
            return this;
        }
    }

    public class Handler : Java.Lang.Object
    {
        readonly Looper looper;

        public Handler(Looper looper)
        {
            this.looper = looper;
        }

        public bool Post(Action action)
        {
            return looper.Enqueue(action);
        }

        public bool PostDelayed(Action action, long delayMillis)
        {
            Timer timer = null;
            timer = new Timer(_ =>
            {
                timer.Dispose();
                looper.Enqueue(action);
            }, null, delayMillis, Timeout.Infinite);
            // True even if the looper quits before the delay ends; Android returns false once its
            // looper is quitting.
            return true;
        }
    }

    public enum BuildVersionCodes
    {
        Kitkat = 19,
        Lollipop = 21,
        M = 23,
        N = 24,
        O = 26,
        P = 28,
        Q = 29,
    }

    public static class Build
    {
        public static class VERSION
        {
            /// <summary>The phone played here runs Android 10.</summary>
            public static BuildVersionCodes SdkInt => BuildVersionCodes.Q;
        }
    }

    [Flags]
    public enum WakeLockFlags
    {
        Partial = 1,
    }

    public sealed class PowerManager : Java.Lang.Object
    {
        public static PowerManager FromContext(Android.Content.Context context)
        {
            return new PowerManager();
        }

        public WakeLock NewWakeLock(WakeLockFlags levelAndFlags, string tag)
        {
            return new WakeLock();
        }

        /// <summary>The CPU never sleeps here, so a wake lock only counts its holders.</summary>
        public sealed class WakeLock : Java.Lang.Object
        {
            public bool IsHeld { get; private set; }

            public void Acquire()
            {
                IsHeld = true;
            }

            public void Release()
            {
                // One Release clears the lock however often it was acquired; Android wake locks
                // are reference-counted by default.
                IsHeld = false;
            }
        }
    }
}
