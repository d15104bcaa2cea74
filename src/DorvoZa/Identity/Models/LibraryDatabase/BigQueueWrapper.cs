/*
 * Stores objects of type T in a string-typed BigQueue by turning each into JSON with
 * Newtonsoft.Json on enqueue and turning it back on dequeue. Dequeue polls until an item appears
 * or the token is cancelled.
 */
using System.Threading;
using BigQueue.Typed;
using Newtonsoft.Json;

namespace DorvoZa.Identity.Models.LibraryDatabase
{
    public class BigQueueWrapper<T> where T : class
    {
        private BigQueue<string> _queue;

        /// <summary>
        /// This is NOT thread-safe nor synchronized.
        /// </summary>
        public BigQueueWrapper(BigQueue<string> q)
        {
            _queue = q;
        }

        public void Enqueue(T t)
        {
            var json = JsonConvert.SerializeObject(t);
            _queue.Enqueue(json);
        }

        /// <summary>
        /// Polls every 10 ms rather than blocking. Cancellation is checked before each peek, so
        /// once it is requested null is returned even if an item is waiting. Peek reads the head
        /// and TryDequeue then removes it.
        /// </summary>
        public T? Dequeue(CancellationToken tk)
        {
            while (true)
            {
                if (tk.IsCancellationRequested)
                {
                    return null;
                }
                if (_queue.TryPeek(out var result))
                {
                    _queue.TryDequeue();
                    return JsonConvert.DeserializeObject<T>(result);
                }
                Thread.Sleep(10);
            }
        }
    }
}
