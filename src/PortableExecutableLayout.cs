/*
 * Blittable structs that mirror the on-disk PE/COFF headers. NewHeaderOffset in the DOS header
 * locates the NT headers, and each section header describes one section's size and location.
 * NtHeaders covers only the signature and file header. SizeOfOptionalHeader gives the byte count
 * between the end of the file header and the section table.
 */
using System.IO;
using System.Net.Http.Headers;
using System.Runtime.InteropServices;

internal static class PortableExecutableLayout
{
    /// <summary>
    /// Pack = 1 keeps fields byte-adjacent, so the 4-byte signature plus the 20-byte FileHeader
    /// make 24 bytes, matching the file layout.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct NtHeaders
    {
        public uint Signature;
        public FileHeader File;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct FileHeader
    {
        public ushort Machine;
        public ushort NumberOfSections;
        public uint TimeDateStamp;
        public uint PointerToSymbolTable;
        public uint NumberOfSymbols;
        /// <summary>
        /// The byte length of the optional header that follows this struct; the section table
        /// starts after it.
        /// </summary>
        public ushort SizeOfOptionalHeader;
        public ushort Characteristics;
    }

    /// <summary>
    /// Every field here is naturally aligned, so default sequential layout already gives the
    /// 40-byte on-disk size without an explicit Pack.
    /// </summary>
    public struct SectionHeader
    {
        /// <summary>
        /// The 8-byte section name is held as one long rather than a byte array, which keeps the
        /// struct blittable.
        /// </summary>
        public long Name;
        public uint VirtualSize;
        public uint VirtualAddress;
        public uint SizeOfRawData;
        public uint PointerToRawData;
        public uint PointerToRelocations;
        public uint PointerToLinenumbers;
        public ushort NumberOfRelocations;
        public ushort NumberOfLinenumbers;
        public uint Characteristics;
    }

    /// <summary>
    /// Thirty ushorts plus the final uint make the 64-byte DOS header.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DosHeader
    {
        public ushort Magic;
        public ushort BytesOnLastPage;
        public ushort PagesInFile;
        public ushort Relocations;
        public ushort HeaderParagraphs;
        public ushort MinimumExtraParagraphs;
        public ushort MaximumExtraParagraphs;
        public ushort InitialStackSegment;
        public ushort InitialStackPointer;
        public ushort Checksum;
        public ushort InitialInstructionPointer;
        public ushort InitialCodeSegment;
        public ushort RelocationTableAddress;
        public ushort OverlayNumber;
        public ushort Reserved0;
        public ushort Reserved1;
        public ushort Reserved2;
        public ushort Reserved3;
        public ushort OemId;
        public ushort OemInfo;
        public ushort Reserved4;
        public ushort Reserved5;
        public ushort Reserved6;
        public ushort Reserved7;
        public ushort Reserved8;
        public ushort Reserved9;
        public ushort Reserved10;
        public ushort Reserved11;
        public ushort Reserved12;
        public ushort Reserved13;
        /// <summary>
        /// File offset of the NT headers, where the Signature field of NtHeaders begins.
        /// </summary>
        public uint NewHeaderOffset;
    }
}
