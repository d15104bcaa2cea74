using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace DorvoZa.Identity;

/// <summary>
/// A managed wrapper around a <see cref="GCHandle"/> [Pinned] holding the backing string, which cannot be mutated.
/// Pin it down via CommunityToolkit.HighPerformance APIs when reading its raw value.</summary>
/// <remarks>
/// CommunityToolkit primer for CryptoSecureString interop (.ToSpan(), .ToCharArray() etc.):
/// 
/// for string.AsSpan()
/// Still creates an unmanaged GCHandle (pinned)
/// Prevents GC from moving/reallocating the string
/// Runtime still may read the string
/// Memory is property handled and cleared on exiting using
/// 
/// for MemoryOwner<char>.Get(value.Lenght)
/// Copies the string into memory owned by something else
/// So bytes move elsewhere
/// Runtime reads, not you
/// 
/// Bottom line: Understand the memory ownership of the underlying char storage when calling any CommunityToolkit
/// </remarks>
/// https://github.com/CommunityToolkit/dotnet/blob/main/CommunityToolkit.HighPerformance/Helpers/MemoryOwner%7BT%7D.cs#L168
/// https://github.com/CommunityToolkit/dotnet/blob/main/CommunityToolkit.HighPerformance/Extensions/StringExtensions.cs#L35
sealed class TransparentString : TransparentMemory<char>, IDisposable
{
#region F E I L D S / P R O P S

    // Implicit conversion by mistake may convert it to immutable string and defeat the software or cpu clear each time
    private string _raw = null!;

    /// <summary>
    /// Set once the handle is freed so a second Dispose, or the finalizer after an explicit
    /// Dispose, does nothing.
    /// </summary>
    private bool _disposed;

    #endregion // F E I L D S / P R O P S

    #region I N I T

    public TransparentString() { }

    /// <summary>
    /// The string is pinned for the whole life of the instance, so the GC cannot move it until
    /// Dispose or the finalizer frees the handle.
    /// </summary>
    public TransparentString(string value) => AssignCore(value);

    int _lastCapacity;

    /// <summary>
    /// Null and empty strings are rejected before anything is pinned, so a constructed instance
    /// always holds a pinned, non-empty value.
    /// </summary>
    private void AssignCore(string? value)
    {
        if (value is null)
            throw new ArgumentNullException(nameof(value));

        if (value.Length == 0)
            throw new ArgumentException($"'{nameof(value)}' cannot be empty string.", nameof(value));

        _raw = value;
        // A pinned handle fixes the string's address; UnsafePointer in the base class relies on
        // this to hand out a raw char pointer.
        HandleMemory = GCHandle.Alloc(_raw, GCHandleType.Pinned);
        _lastCapacity = _raw.Length;
    }

    #endregion // I N I T

    #region D I S P O S E

    /// <summary>
    /// Shared by Dispose and the finalizer; it only releases the handle and leaves the string
    /// contents as they were.
    /// </summary>
    private void Disposal()
    {
        if (_disposed)
            return;

        if (HandleMemory.IsAllocated)
        {
            HandleMemory.Free();
            // Resetting to default makes IsAllocated false, so later pointer reads fail in
            // GCHandleMustBeValid instead of using a freed handle.
            HandleMemory = default;
        }

        _disposed = true;
    }


    public void Dispose()
    {
        Disposal();
        // The handle is already freed at this point, so the finalizer has nothing left to do.
        GC.SuppressFinalize(this);
    }


    ~TransparentString() => Disposal();

    #endregion // D I S P O S E
}
