// Stands in for the BigQueue.Typed package (not available): a persistent FIFO queue on disk with
// the members BigQueueWrapper calls. Each item is one JSON file named by its sequence number.
using System.Text.Json;

namespace BigQueue.Typed
{
    public class BigQueue<T>
    {
        private readonly string _directory;

        public BigQueue(string directory)
        {
            _directory = directory;
            Directory.CreateDirectory(directory);
        }

        public void Enqueue(T item)
        {
            var last = Items().LastOrDefault();
            var next = last is null ? 0 : long.Parse(Path.GetFileNameWithoutExtension(last)) + 1;
            var tmp = Path.Combine(_directory, $"{next:D19}.tmp");
            File.WriteAllText(tmp, JsonSerializer.Serialize(item));
            File.Move(tmp, Path.Combine(_directory, $"{next:D19}.item"));
        }

        public bool TryPeek(out T result)
        {
            var head = Items().FirstOrDefault();
            if (head is null)
            {
                result = default!;
                return false;
            }
            result = JsonSerializer.Deserialize<T>(File.ReadAllText(head))!;
            return true;
        }

        public bool TryDequeue()
        {
            var head = Items().FirstOrDefault();
            if (head is null) return false;
            File.Delete(head);
            return true;
        }

        private IEnumerable<string> Items() => Directory.GetFiles(_directory, "*.item").Order(StringComparer.Ordinal);
    }
}
