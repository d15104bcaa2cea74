using System.Buffers.Binary;
using System.Diagnostics;
using System.IO.Pipes;
using DorvoZa.Identity;

namespace DorvoZa.Identity.Tests;

/// <summary>
/// The broker child's own start, DorvoZa.Identity.Program.Main. The test plays its parent and no
/// more: it opens the pipe, sets DORVOZA_IDENTITY_PIPE / DORVOZA_IDENTITY_PARENT, runs Main and answers
/// the handshake with raw frames (u16 kind, u32 length, body; little-endian).
/// </summary>
public class BrokerChildTests
{
    const string KeysetRejected = "Shloqja e verifikuar aset delet.";
    const string NotVerified = "DorvoZa s'arriti ta verifikoje Identitetin.";
    static readonly SemaphoreSlim OneChild = new(1, 1);

    /// <summary>The parent's end of the pipe, listening before the child starts.</summary>
    static NamedPipeServerStream Parent(string name) =>
        new(name, PipeDirection.InOut, 1, PipeTransmissionMode.Byte, PipeOptions.Asynchronous);

    static async Task<(ushort Kind, byte[] Body)> ReadFrame(Stream pipe)
    {
        var header = new byte[6];
        await pipe.ReadExactlyAsync(header).AsTask().WaitAsync(TimeSpan.FromSeconds(10));
        var body = new byte[BinaryPrimitives.ReadUInt32LittleEndian(header.AsSpan(2))];
        await pipe.ReadExactlyAsync(body).AsTask().WaitAsync(TimeSpan.FromSeconds(10));
        return (BinaryPrimitives.ReadUInt16LittleEndian(header), body);
    }

    static async Task WriteFrame(Stream pipe, ushort kind, byte[] body)
    {
        var frame = new byte[6 + body.Length];
        BinaryPrimitives.WriteUInt16LittleEndian(frame, kind);
        BinaryPrimitives.WriteUInt32LittleEndian(frame.AsSpan(2), (uint)body.Length);
        body.CopyTo(frame, 6);
        await pipe.WriteAsync(frame);
        await pipe.FlushAsync();
    }

    /// <summary>
    /// Runs the child's Main with the parent's variables set (process-wide, so one child at a time) and
    /// lets the test play the parent meanwhile. Returns the exit code and what the child showed.
    /// </summary>
    static async Task<(int Exit, string Shown)> RunChild(string? pipe, string? parent, Func<Task> playParent)
    {
        await OneChild.WaitAsync();
        var error = Console.Error;
        var shown = new StringWriter();
        Environment.SetEnvironmentVariable("DORVOZA_IDENTITY_PIPE", pipe);
        Environment.SetEnvironmentVariable("DORVOZA_IDENTITY_PARENT", parent);
        Console.SetError(shown);
        try
        {
            var child = Task.Run(() => DorvoZa.Identity.Program.Main([]));
            await playParent();
            var exit = await child.WaitAsync(TimeSpan.FromSeconds(30));
            return (exit, shown.ToString());
        }
        finally
        {
            Console.SetError(error);
            Environment.SetEnvironmentVariable("DORVOZA_IDENTITY_PIPE", null);
            Environment.SetEnvironmentVariable("DORVOZA_IDENTITY_PARENT", null);
            OneChild.Release();
        }
    }

    static string PipeName() => "dorvoza-child-" + Guid.NewGuid().ToString("N");

    static string Me => Environment.ProcessId.ToString();

    // ---- The job: the child connects to its parent and does the handshake ----

    [Fact]
    public async Task Child_greets_its_parent_and_stops_at_the_keyset_it_cannot_verify()
    {
        var name = PipeName();
        using var parent = Parent(name);
        (ushort Kind, byte[] Body) ready = (0, []);
        var (exit, shown) = await RunChild(name, Me, async () =>
        {
            await parent.WaitForConnectionAsync().WaitAsync(TimeSpan.FromSeconds(10));
            ready = await ReadFrame(parent);
            await WriteFrame(parent, DorvoZa.Identity.Program.CommandReady, []);
            // The asset keyset: its signed format and the authority's key are not in this project.
            await WriteFrame(parent, AssetManifest.Reply, [1, 2, 3, 4]);
        });

        Assert.Equal(DorvoZa.Identity.Program.ControlReady, ready.Kind);
        Assert.Empty(ready.Body);
        Assert.Equal(69, exit);
        Assert.Contains(NotVerified, shown);
    }

    // ---- Rules and error paths of the handshake ----

    [Fact]
    public async Task Without_a_parent_id_the_child_exits_66_before_opening_the_pipe()
    {
        var name = PipeName();
        using var parent = Parent(name);
        var (exit, shown) = await RunChild(name, null, () => Task.CompletedTask);

        Assert.Equal(66, exit);
        Assert.Contains("Ownerpipe tapeelname eshlipe.", shown);
        await Assert.ThrowsAsync<TimeoutException>(() => parent.WaitForConnectionAsync().WaitAsync(TimeSpan.FromMilliseconds(300)));
    }

    [Fact]
    public async Task A_parent_that_answers_the_ready_with_another_kind_ends_the_child_with_67()
    {
        var name = PipeName();
        using var parent = Parent(name);
        var (exit, shown) = await RunChild(name, Me, async () =>
        {
            await parent.WaitForConnectionAsync().WaitAsync(TimeSpan.FromSeconds(10));
            await ReadFrame(parent);
            await WriteFrame(parent, DorvoZa.Identity.Program.ControlReady, []);
        });

        Assert.Equal(67, exit);
        Assert.Contains("Autentiqueshlin nuk pergiigi dore.", shown);
    }

    [Theory]
    [InlineData(AssetManifest.Command, 4)] // the first frame after the handshake is not the keyset reply
    [InlineData(AssetManifest.Reply, 0)]   // the keyset reply is empty
    public async Task Only_a_keyset_reply_of_1_to_8192_bytes_follows_the_handshake(ushort kind, int length)
    {
        var name = PipeName();
        using var parent = Parent(name);
        var (exit, shown) = await RunChild(name, Me, async () =>
        {
            await parent.WaitForConnectionAsync().WaitAsync(TimeSpan.FromSeconds(10));
            await ReadFrame(parent);
            await WriteFrame(parent, DorvoZa.Identity.Program.CommandReady, []);
            await WriteFrame(parent, kind, new byte[length]);
        });

        Assert.Equal(69, exit);
        Assert.Contains(KeysetRejected, shown);
    }

    [Fact]
    public async Task When_the_parent_process_exits_the_child_stops_with_0()
    {
        var name = PipeName();
        using var parent = Parent(name);
        using var parentProcess = Process.Start(new ProcessStartInfo("sleep", "60") { UseShellExecute = false })!;
        var (exit, shown) = await RunChild(name, parentProcess.Id.ToString(), async () =>
        {
            await parent.WaitForConnectionAsync().WaitAsync(TimeSpan.FromSeconds(10));
            await ReadFrame(parent);
            await WriteFrame(parent, DorvoZa.Identity.Program.CommandReady, []);
            // The child now waits for the keyset; its parent goes away instead.
            parentProcess.Kill();
        });

        Assert.Equal(0, exit);
        Assert.DoesNotContain(NotVerified, shown);
        Assert.DoesNotContain(KeysetRejected, shown);
    }

    [Fact]
    public async Task A_parent_id_of_no_running_process_ends_the_child_with_69_before_the_ready_frame()
    {
        var name = PipeName();
        using var parent = Parent(name);
        using var gone = Process.Start(new ProcessStartInfo("true") { UseShellExecute = false })!;
        gone.WaitForExit();
        var received = -1;
        var (exit, shown) = await RunChild(name, gone.Id.ToString(), async () =>
        {
            await parent.WaitForConnectionAsync().WaitAsync(TimeSpan.FromSeconds(10));
            received = await parent.ReadAsync(new byte[6]).AsTask().WaitAsync(TimeSpan.FromSeconds(10));
        });

        Assert.Equal(69, exit);
        Assert.Equal(0, received); // the pipe closed without a ControlReady frame
        Assert.Contains(NotVerified, shown);
    }

    [Fact]
    public async Task Without_DORVOZA_IDENTITY_PIPE_the_child_connects_to_the_default_pipe()
    {
        using var parent = Parent(AppIdentity.IdentityPipeName);
        (ushort Kind, byte[] Body) ready = (0, []);
        var (exit, _) = await RunChild(null, Me, async () =>
        {
            await parent.WaitForConnectionAsync().WaitAsync(TimeSpan.FromSeconds(10));
            ready = await ReadFrame(parent);
            parent.Disconnect(); // the parent closes before it answers
        });

        Assert.Equal(DorvoZa.Identity.Program.ControlReady, ready.Kind);
        Assert.Equal(69, exit);
    }

    // ---- Steps that need Windows ----

    [Fact]
    public async Task Owner_logon_check_and_session_restore_need_Windows()
    {
        if (OperatingSystem.IsWindows()) return;
        Assert.Throws<PlatformNotSupportedException>(() => ControlIdentity.CurrentOwnerLogonId());
        await Assert.ThrowsAsync<PlatformNotSupportedException>(() => IdentitySession.Restore(
            EmptyIdentityChannel.Instance, _ => { }, _ => { }, CancellationToken.None));
    }
}
