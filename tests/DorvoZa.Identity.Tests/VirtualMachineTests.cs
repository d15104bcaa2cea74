#nullable disable

namespace DorvoZa.Identity.Tests;

/// <summary>
/// The VM (global F29A8F0A) carries no protected code and no hidden strings in this build: its
/// entry methods and UA25FF72 must end at once in the VM's clear exception.
/// </summary>
public class VirtualMachineTests
{
    static async Task<NotSupportedException> EndsAtOnce(Func<object> call)
    {
        // The call runs on its own task so that a hang fails the test instead of stalling it.
        var run = Task.Run(() => Record.Exception(call));
        var thrown = await run.WaitAsync(TimeSpan.FromSeconds(10));
        var absent = Assert.IsType<NotSupportedException>(thrown);
        Assert.Contains("absent from this build", absent.Message);
        return absent;
    }

    [Fact]
    public async Task Entry_methods_and_hidden_strings_end_in_the_absent_code_exception()
    {
        // As DirectUpdaterClasses calls them: a fresh machine, the arguments as a collection
        // expression, and the protected method's id. A984421C goes through its dispatch loop.
        var root = Directory.CreateTempSubdirectory().FullName;
        await EndsAtOnce(() => (Task)new F29A8F0A().A984421C([root, root, null, null, CancellationToken.None, null, 0u, 0ul, null], 131064));
        await EndsAtOnce(() => new F29A8F0A().K8A8CC85([null, CancellationToken.None], 36931));
        await EndsAtOnce(() => (bool)new F29A8F0A().G4811DBB([root, null, CancellationToken.None], 66857883));

        // As IdentityConfig.Provider.cs reads its hidden strings.
        var hidden = await EndsAtOnce(() => F29A8F0A.UA25FF72(1008007416u));
        Assert.Contains("hidden strings", hidden.Message);
    }
}
