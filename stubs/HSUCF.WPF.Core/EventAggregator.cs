// Stand-in for the outside UI framework's event aggregator (HSUCF.WPF.Core): hands a published
// value to every subscriber that handles its type, or only to the named targets.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace HSUCF.WPF.Core
{
    public interface IHandle<T>
    {
        void MsgHandle(T value, string srcHandleID);
    }

    public interface IEventAggregator
    {
        void Subscribe(object handler);
        void Subscribe(object handler, string id);
        void Publish<T>(T value);
        void Publish<T>(T value, bool async, string srcHandleID, params string[] targetIds);
    }

    public class EventAggregator : IEventAggregator
    {
        private readonly List<KeyValuePair<WeakReference, string>> handlers = new List<KeyValuePair<WeakReference, string>>();

        public void Subscribe(object handler)
        {
            Subscribe(handler, null);
        }

        public void Subscribe(object handler, string id)
        {
            lock (handlers)
            {
                handlers.RemoveAll(h => !h.Key.IsAlive || h.Key.Target == handler);
                handlers.Add(new KeyValuePair<WeakReference, string>(new WeakReference(handler), id));
            }
        }

        public void Publish<T>(T value)
        {
            Publish(value, false, null);
        }

        public void Publish<T>(T value, bool async, string srcHandleID, params string[] targetIds)
        {
            List<IHandle<T>> targets = new List<IHandle<T>>();
            lock (handlers)
            {
                foreach (KeyValuePair<WeakReference, string> h in handlers)
                {
                    IHandle<T> target = h.Key.Target as IHandle<T>;
                    if (target != null && (targetIds == null || targetIds.Length == 0 || Array.IndexOf(targetIds, h.Value) >= 0))
                    {
                        targets.Add(target);
                    }
                }
            }
            foreach (IHandle<T> target in targets)
            {
                if (async)
                {
                    IHandle<T> t = target;
                    Task.Run(() => t.MsgHandle(value, srcHandleID));
                }
                else
                {
                    target.MsgHandle(value, srcHandleID);
                }
            }
        }
    }
}
