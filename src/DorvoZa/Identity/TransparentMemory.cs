using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace DorvoZa.Identity;

/// <summary>
/// A specialized container for sensitive data that resides in pinned unmanaged memory. Designed for storing raw, 
/// immutable text or byte data without intermediate managed copies.
/// スペシャライズドコンテナは、マネージドコピーを作成することなく、ピン・アンマネージド・メモリーに常駐します
/// </summary>
class TransparentMemory<T> where T : unmanaged
{
#region F E I L D S / P R O P S

    /// <summary>
    /// Only valid while the handle stays allocated; a pointer kept after Dispose points at memory
    /// that may move.
    /// </summary>
    public unsafe T* UnsafePointer
    {
        get
        {
            GCHandleMustBeValid();
            return (T*)HandleMemory.AddrOfPinnedObject().ToPointer();
        }
    }


    /// <summary>
    /// Subclasses own the handle: they allocate it pinned and are responsible for freeing it.
    /// </summary>
    public GCHandle HandleMemory { get; protected set; }

    #endregion // F E I L D S / P R O P S

    #region H E L P E R S :: V A L I D A T I O N

    /// <summary>
    /// Any one of these conditions means there is no pinned target, and reading the address would
    /// give a meaningless or zero pointer.
    /// </summary>
    protected unsafe void GCHandleMustBeValid()
    {
        if (!HandleMemory.IsAllocated || HandleMemory.Target is null || HandleMemory.AddrOfPinnedObject() == IntPtr.Zero)
            throw new InvalidOperationException("GCHandle for sensitive memory store failed to capture pinned memory.");
    }

    #endregion // H E L P E R S :: V A L I D A T I O N
}
