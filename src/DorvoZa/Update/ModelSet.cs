/*
 * Parses and validates a model manifest listing data files, a notice file and the archive that
 * carries them. Load reads the JSON under a 16 MiB cap, requires a fixed field set and matching
 * schema and engine contract versions, and recomputes the set identity with Identity to confirm it
 * equals the declared id. It then checks name order, groups entries by their 32-character stem and
 * enforces per-model and whole-set size limits.
 */
using System.Text;
using System.Security.Cryptography;
using System.Text.Json;
using System.Text.RegularExpressions;
namespace DorvoZa.Update
{
    internal sealed record ModelFile(string Name, long Bytes, string Sha256);

    internal sealed record ModelSet(string Id, string CompatibilityId, long ArchiveBytes,
        string ArchiveSha256, IReadOnlyList<ModelFile> Files, ModelFile Notice)
    {
        /// <summary>
        /// Entry names must be exactly 32 lowercase hex digits followed by .dat, anchored at both
        /// ends.
        /// </summary>
        private static readonly Regex Name = new(@"\A[0-9a-f]{32}\.dat\z",
            RegexOptions.CultureInvariant);
        internal const long MaximumModel = 2147483648L; // 2 GiB
        internal const long MaximumSet = 3221225472L;   // 3 GiB

        internal long ExpandedBytes => Files.Sum(file => file.Bytes) + Notice.Bytes;

        private static void Closed(JsonElement value,
            params string[] fields) => ReleaseJson.ClosedDocument(value, fields);

        internal static string Identity(IEnumerable<ModelFile> files)
        {
            // Capacity is each name's length plus 64 digest characters plus two separators, capped
            // at 1 MiB; one 36-character name gives 102.
            StringBuilder identity = new(Math.Min(files
                .Sum(file => file.Name.Length + 64 + 2), 1 << 20));
            // Ordinal sorting makes the digest independent of input order; NUL separates a name
            // from its digest and a newline separates entries.
            foreach (ModelFile entry in files
                .OrderBy(file => file.Name, StringComparer.Ordinal))
            {
                identity.Append(entry.Name).Append('\0')
                    .Append(entry.Sha256).Append('\n');
            }
            byte[] bytes = Encoding.UTF8.GetBytes(identity.ToString());
            return Convert.ToHexStringLower(SHA256.HashData(bytes));
        }

        internal static ModelSet Load(Stream input)
        {
            const int Limit = 16 << 20;
            using MemoryStream memory = new();
            const int BufferBytes = 64 << 10;
            byte[] buffer = new byte[BufferBytes];
            while (true)
            {
                int read = input.Read(buffer, 0, BufferBytes);
                if (read == 0) break;
                // The check runs before writing, so the buffer never grows past 16 MiB (16,777,216
                // bytes).
                if (memory.Length + read > Limit)
                {
                    throw new InvalidDataException(
                        "Model identity exceeds 16 MiB");
                }
                memory.Write(buffer, 0, read);
            }
            using var document = JsonDocument.Parse(memory.ToArray());
            var root = document.RootElement;
            Closed(root, "schemaVersion", "id", "compatibilityId",
                "engineContractVersion", "archiveBytes", "archiveSha256",
                "files", "notice");
            if (root.GetProperty("schemaVersion").GetInt32() != 1
                || root.GetProperty("engineContractVersion").GetInt32()
                    != DorvoZa.Engine.EngineContract.CurrentVersion)
            {
                throw new InvalidDataException(
                    "Unsupported model or engine contract");
            }
            string id = root.GetProperty("id").GetString()!;
            string compatibility = root.GetProperty("compatibilityId")
                .GetString()!;
            const int IdLimit = 1024;
            // Both identifiers must be 1 to 1024 bytes once encoded as UTF-8; an empty string
            // fails the lower bound.
            if (Encoding.UTF8.GetByteCount(id) is < 1 or > IdLimit
                || Encoding.UTF8.GetByteCount(compatibility) is < 1
                    or > IdLimit)
            {
                throw new InvalidDataException("Malformed model identity");
            }
            static bool HashToken(string value) =>
                Regex.IsMatch(value, @"\A[0-9a-f]{64}\z",
                    RegexOptions.CultureInvariant);
            ModelFile ReadFile(JsonElement value)
            {
                Closed(value, "name", "bytes", "sha256");
                string name = value.GetProperty("name").GetString()!;
                if (!Name.IsMatch(name))
                {
                    throw new InvalidDataException(
                        $"Unknown model entry {name}");
                }
                string digest = value.GetProperty("sha256").GetString()!;
                if (!HashToken(digest))
                {
                    throw new InvalidDataException(
                        $"Malformed digest for {name}");
                }
                return new(name, ReleaseJson.Integer(value, "bytes"), digest);
            }
            var files = root.GetProperty("files").EnumerateArray()
                .Select(ReadFile).ToArray();
            // The declared id must equal the digest Identity computes over the parsed entries, so
            // any accepted id is 64 lowercase hex characters.
            if (!Identity(files).SequenceEqual(root.GetProperty("id")
                .GetString()!))
            {
                throw new InvalidDataException("Model identity digest mismatch");
            }
            string[] names = files.Select(file => file.Name).ToArray();
            static void Ascending(string[] names, string kind)
            {
                // OrderBy is stable, so equal neighbours pass this check; repeated names are
                // caught by the grouping below.
                if (!names.SequenceEqual(names.OrderBy(value => value,
                    StringComparer.Ordinal)))
                {
                    throw new InvalidDataException(
                        $"Model {kind} are not byte ordered");
                }
            }
            Ascending(names, "entries");
            ModelFile notice = ReadFile(root.GetProperty("notice"));
            // Prepending the notice requires its name to sort at or before the first data file
            // name.
            Ascending(files.Prepend(notice).Select(file => file.Name).ToArray(),
                "entries plus notice");
            int groups = 0;
            bool resident = false;
            // Walks the sorted names in runs that share one 32-character stem; each run counts as
            // one model.
            for (var position = 0; position < names.Length;)
            {
                string stem = names[position][..32];
                int count = 0;
                for (; position < names.Length
                    && names[position].StartsWith(stem,
                        StringComparison.Ordinal); position++, count++) { }
                bool whole = names[position - 1] == stem + ".dat";
                // A run of one must be the whole stem.dat name. A longer run is rejected if its
                // last name is whole, which rejects a repeated name. Otherwise, each suffix after
                // the dot must be 7 or e followed by its 1-based index, with optional leading
                // zeros.
                if (count > 1
                    ? whole || Enumerable.Range(1, count).Any(index =>
                        names[position - count + index - 1][33..]
                        is not [var portion, .. var rest]
                        || rest.TrimStart('0') != index.ToString()
                        || portion is not '7' and not 'e')
                    : !whole)
                {
                    throw new InvalidDataException("Malformed model entries");
                }
                if (!whole)
                {
                    const long ElementCap = 1024L * 1024L * 1024L;
                    long length = files.Skip(position - count)
                        .Take(count).Sum(file => file.Bytes);
                    const int Limb = 9;
                    // For a split model, the limit is eight 1 GiB elements plus the largest of its
                    // non-final parts and the notice; the parts must total more than that.
                    long limit = ElementCap * (Limb - 1) + files
                        .Skip(position - count).Take(count - 1)
                        .Append(notice).Max(file => file.Bytes);
                    if (length <= limit) throw new InvalidDataException(
                        "Model array is not minimally split");
                }
                long model = files.Skip(position - count)
                    .Take(count).Sum(file => file.Bytes);
                if (model > MaximumModel)
                {
                    throw new InvalidDataException(
                        "Model exceeds the 2 GiB limit");
                }
                // Marks an unsplit model that uses the full 2 GiB, which the set budget rejects
                // when there is more than one model.
                resident |= whole && model == MaximumModel;
                groups++;
            }
            // Data files may total at most 3 GiB. With more than one model, the set also fails if
            // a whole model is exactly 2 GiB or if 13 GiB minus the data total plus the notice
            // size is below 2 GiB.
            if (files.Sum(file => file.Bytes) > MaximumSet
                || groups > 1 && ((13L << 30) - files.Sum(file => file.Bytes)
                    + notice.Bytes < (2L << 30) || resident))
            {
                throw new InvalidDataException("Model exceeds its SD budget");
            }
            string archive = root.GetProperty("archiveSha256").GetString()!;
            if (!HashToken(archive)) throw new InvalidDataException(
                "Malformed model archive digest");
            return new(id, compatibility,
                ReleaseJson.Integer(root, "archiveBytes", 1), archive,
                files, notice);
        }
    }
}
