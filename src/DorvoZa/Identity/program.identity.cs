/*
 * Runs the identity helper process. It connects as a client to a named pipe, ties its lifetime to
 * a parent process and performs a ready handshake. It then verifies and acknowledges a signed
 * asset keyset, restores the identity session, wires workers and decision handlers, and hands the
 * pipe to IdentityHost until it returns. One CancellationTokenSource governs everything and is
 * cancelled when the parent exits or on shutdown. The *Moved flags mark resources as handed off,
 * and the finally block disposes only those whose flag is false. Failures before the session is
 * managed show a local message; later failures are reported to the peer through the journey and a
 * failure frame.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.IO.Pipes;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

namespace DorvoZa.Identity;

internal static partial class Program
{
    [DllImport("kernel32.dll", EntryPoint = "WaitForSingleObject")]
    private static extern uint WaitForSingleObject(IntPtr handle, uint milliseconds);

    internal static ReadOnlyMemory<byte> FailureReply(IdentitySession session)
    => session.FailureReply();

    internal static (ushort Status, ReadOnlyMemory<byte> Body) AssetFailureReply(
        IdentitySession session,
        ushort command,
        ulong context,
        ulong sequence,
        byte[] nonce,
        Exception error)
    => session.AssetFailureReply(command, context, sequence, nonce, error);

    internal static IdentityJourney CreateIdentityJourney(
        IdentityChannel channel,
        Func<bool> identityCommand)
    => new IdentityJourney(channel, identityCommand);

    /// <summary>
    /// The reply is written before the session records it. If the write throws, the session is left
    /// unchanged and the journey is not completed.
    /// </summary>
    internal static async Task WriteObservedReply(
        IdentityChannel channel,
        IdentitySession session,
        IdentityJourney journey,
        ushort reply,
        ReadOnlyMemory<byte> body,
        CancellationToken cancel)
    {
        await channel.WriteAsync(reply, body, cancel);
        session.RecordBiometricRecovery(body);
        journey.Complete(session.Complete());
        session.EmitDiagnostics(channel, cancel);
    }

    public static async Task<int> Main(string[] args)
    {
        // An empty or missing DORVOZA_IDENTITY_PIPE falls back to the built-in pipe name.
        var pipe = Environment.GetEnvironmentVariable("DORVOZA_IDENTITY_PIPE") is { Length: > 0 }
            ? Environment.GetEnvironmentVariable("DORVOZA_IDENTITY_PIPE")!
            : AppIdentity.IdentityPipeName;
        // A missing parent variable parses as 0, which the first check inside the try turns into
        // exit code 66.
        var parent = long.Parse(Environment.GetEnvironmentVariable("DORVOZA_IDENTITY_PARENT") ?? "0", CultureInfo.InvariantCulture);
        // identityCommand is never reassigned, so every call to it returns false. The journey
        // predicate and the record reader below still route through it.
        var identityCommand = () => false;
        // Becomes true once the session is restored; from then on, failures are reported over the
        // pipe instead of through ShowFailure.
        var managed = false;
        var lifetime = new CancellationTokenSource();
        Process? parentProcess = null;
        NamedPipeClientStream? stream = null;
        Stream? binaryChannel = null;
        Task? parentWatch = null;
        IdentityChannel? channel = null;
        IdentitySession? session = null;
        Update.UpdateWorker? release = null;
        Update.ModelWorker? model = null;
        // While a *Moved flag is true, the finally block skips disposing the matching resource.
        var channelMoved = false;
        var streamMoved = false;
        var watchMoved = false;
        var journeyComplete = false;
        // Placeholder journey over an empty channel, so the catch blocks always have a journey to
        // drop. Its predicate reads journeyComplete through the closure, so later assignments
        // change what it reports.
        var journey = CreateIdentityJourney(EmptyIdentityChannel.Instance, () => journeyComplete);
        var lifetimeMoved = false;
        var sessionMoved = false;
        var releaseMoved = false;
        var modelMoved = false;
        try
        {
            if (parent <= 0)
            {
                ShowFailure(Localize("Ownerpipe tapeelname eshlipe."));
                return 66;
            }

            stream = new NamedPipeClientStream(".", pipe, PipeDirection.InOut, PipeOptions.Asynchronous);
            // Connection is bounded by GuiTimeoutMilliseconds and by the lifetime token. A timeout
            // reaches the general catch, which at this point shows a local failure and returns 69.
            await stream.ConnectAsync(GuiTimeoutMilliseconds, lifetime.Token).ConfigureAwait(false);
            parentProcess = Process.GetProcessById((int)parent);
            // When the parent exits, the continuation cancels lifetime, which aborts every later
            // await on lifetime.Token. The continuation has no options, so it also runs when the
            // wait itself is cancelled.
            parentWatch = parentProcess.WaitForExitAsync(lifetime.Token)
                .ContinueWith(_ => lifetime.Cancel(), TaskScheduler.Default);

            binaryChannel = stream;
            channel = new IdentityChannel(binaryChannel, lifetime.Token);
            // Handshake: send ControlReady, then require the peer's first frame to be
            // CommandReady, otherwise exit with 67 before reading anything else.
            await channel.WriteAsync(ControlReady, lifetime.Token).ConfigureAwait(false);
            (ushort ready, _) = await channel.ReadAsync(lifetime.Token).ConfigureAwait(false);
            if (ready != CommandReady)
            {
                ShowFailure(Localize("Autentiqueshlin nuk pergiigi dore."));
                return 67;
            }

            // This acknowledgement writer serves the initial keyset verification and is passed to
            // IdentityHost later.
            Func<byte[], CancellationToken, Task> acknowledgeKeyset = (record, cancel) =>
                channel.WriteAsync(AssetManifest.Command, record, cancel).AsTask();
            Update.SignedAssetKeyset assets;
            try
            {
                (ushort keysetReply, var keysetBody) = await channel.ReadAsync(lifetime.Token).ConfigureAwait(false);
                // The keyset frame must be the AssetManifest reply kind with a body of 1 to 8192
                // bytes. Anything else throws InvalidDataException and ends in the
                // verification-failure exit.
                if (keysetReply != AssetManifest.Reply || keysetBody.Length is <= 0 or > OrdinaryAuthorityMessage.MaximumBytes)
                    throw new InvalidDataException();
                assets = await Update.AssetManifest.VerifyAndAcknowledge(
                    keysetBody,
                    DateTimeOffset.UtcNow,
                    acknowledgeKeyset,
                    lifetime.Token).ConfigureAwait(false);
            }
            catch (OperationCanceledException)
            {
                // Rethrown so cancellation reaches the silent OperationCanceledException handler
                // rather than the verification-failure path.
                throw;
            }
            catch (Exception error) when (
                !lifetime.Token.IsCancellationRequested
                && error is InvalidDataException or JsonException or FormatException or CryptographicException or AuthenticationTagMismatchException)
            {
                ShowFailure(Localize("Shloqja e verifikuar aset delet. Hapi u mbajt nga materiali lokal i nenshkruar."));
                return 69;
            }
            // Restore gets callbacks bound to the channel and lifetime token, one for recording
            // verified updates and one for rejecting contradicted finance decisions.
            session = await IdentitySession.Restore(
                channel,
                update => AutomaticUpdate.RecordVerified(channel, update, lifetime.Token),
                decision => Finance.RejectContradictedDecision(channel, decision, lifetime.Token),
                lifetime.Token).ConfigureAwait(false);
            managed = true;
            var finalPassport = ReadOnlyMemory<byte>.Empty;
            // From here until the reset before IdentityHost.Run, these resources count as handed
            // off. An exception during wiring therefore does not dispose them in finally.
            lifetimeMoved = true;
            sessionMoved = true;
            channelMoved = true;
            streamMoved = true;
            watchMoved = true;
            // The update worker starts from the session's recorded update and the verified keyset
            // root. The owner comparison with the current logon identity is evaluated once, when
            // the worker is constructed.
            release = new Update.UpdateWorker(
                session.RecordedUpdate(),
                assets.Root,
                update => SignedManifestInstaller.Prepare(channel, session, update, lifetime.Token),
                cancel => Transport.CheckForUpdate(session.Passport, cancel),
                SignedManifestInstaller.RootPublicationSink(session),
                authority => Finance.Choose(channel, session.Passport, authority, lifetime.Token),
                SignedManifestInstaller.TransactionPublicationSink(session),
                session.OwnerMatches(ControlIdentity.CurrentOwnerLogonId()),
                lifetime.Token);
            releaseMoved = true;
            model = new Update.ModelWorker(lifetime.Token);
            modelMoved = true;
            finalPassport = session.FirstPassport();
            AutomaticUpdate.Run(channel, session, release, lifetime.Token);
            // The lambda stores VerifyUnlock's outcome in the captured unlockAssertion. Only an
            // explicit true lets the body reach ReadyStepUp; null or false returns false.
            bool? unlockAssertion = null;
            Func<ReadOnlyMemory<byte>, CancellationToken, Task<bool>> unlock = async (body, cancel) =>
            {
                unlockAssertion = AuthenticatorDecisions.VerifyUnlock(body);
                if (unlockAssertion != true)
                    return false;
                return await channel.ReadyStepUp(CommandUnlockExecutor, body, cancel).ConfigureAwait(false);
            };
            Func<ReadOnlyMemory<byte>, CancellationToken, Task> writeAsset = (assetBody, cancel) =>
                channel.WriteAsync(AssetManifest.Reply, assetBody, cancel).AsTask();
            // A single round trip: one ControlReply frame out, then the next frame in, which must
            // be CommandControl or the call throws InvalidDataException.
            Func<ReadOnlyMemory<byte>, CancellationToken, Task<ReadOnlyMemory<byte>>> edge = async (request, cancel) =>
            {
                await channel.WriteAsync(ControlReply, request, cancel).ConfigureAwait(false);
                (ushort reply, var body) = await channel.ReadAsync(cancel).ConfigureAwait(false);
                if (reply != CommandControl)
                    throw new InvalidDataException();
                return body;
            };
            // The frame kind for readiness requests is taken from channel.Account() once, before
            // any request is sent.
            var identityVersion = channel.Account();
            Func<ReadOnlyMemory<byte>, CancellationToken, Task<ushort>> readinessEdge = async (request, cancel) =>
            {
                await channel.WriteAsync(identityVersion, request, cancel).ConfigureAwait(false);
                var (reply, body) = await channel.ReadAsync(cancel).ConfigureAwait(false);
                // The reply must be CommandUpdate carrying exactly one byte, which becomes the
                // result; for example, a body of {2} yields 2.
                if (reply != CommandUpdate || body.Length != 1)
                    throw new InvalidDataException();
                return body.Span[0];
            };
            // Stays true while Resume wires the handlers, so the placeholder journey reports
            // completion. It is reset to false before the live journey is created.
            journeyComplete = true;
            AuthenticatorDecisions.Resume(
                channel,
                session,
                release,
                model,
                unlock,
                async (body, cancel) =>
                {
                    var completion = BiometricCompletion.Verify(body);
                    // Accepted only when the session holds a recovery decision that changes policy
                    // and a pending policy completion matching its protocol, registration and
                    // expiry; otherwise the handler returns false.
                    if (session.RecoveryDecision is not { PolicyWillChange: true }
                        || AuthenticatorDecisions.PendingPolicyCompletion is not { } expected
                        || !completion.Matches(expected.Protocol, expected.Registration, expected.ExpiresAt))
                        return false;
                    // The body is read as completion.ManifestLength leading bytes, then the
                    // manifest, then the attestation. With 40 leading bytes and a 100-byte
                    // manifest, the manifest is bytes 40..139 and the attestation starts at 140.
                    // Checked casts throw OverflowException for lengths above int.MaxValue, and
                    // Slice throws when a range runs past the body.
                    var offset = completion.ManifestLength;
                    var manifest = ControlPolicy.VerifyManifest(
                        body.Slice(offset, checked((int)completion.Header.manifestLength)),
                        session.Passport,
                        completion.Header.verifierSequence,
                        session.Audience);
                    offset += checked((int)completion.Header.manifestLength);
                    var attestation = ControlPolicy.VerifyAttestation(
                        body.Slice(offset, checked((int)completion.Header.attestationLength)),
                        manifest);
                    // Because && short-circuits, the generated policy is completed only after the
                    // step-up returns true.
                    return await channel.ReadyStepUp(
                        CommandBiometricCompletionExecutor,
                        body,
                        cancel).ConfigureAwait(false)
                        && AuthenticatorDecisions.CompleteGeneratedPolicy(channel, session, manifest, attestation);
                },
                fastConfirm: async (body, cancel) =>
                {
                    var checkpoint = FastConfirm.Decode(body);
                    // The checkpoint must pass the non-interactive operation check and its own
                    // approval. Only then is its re-encoded form, not the raw body, sent for
                    // step-up.
                    if (!NonInteractiveOperation(
                        checkpoint.Nonce,
                        checkpoint.Operation,
                        checkpoint.Target,
                        checkpoint.ExpiresAt))
                        return false;
                    if (!checkpoint.Approve())
                        return false;
                    return await channel.ReadyStepUp(
                        CommandFastConfirmGrant, checkpoint.Encoded, cancel).ConfigureAwait(false);
                },
                biometricConfirm: async (body, cancel) =>
                {
                    var checkpoint = BiometricConfirm.Decode(body);
                    // Besides the operation check, a biometric grant needs an active release
                    // action, a matching settlement version and a 32-byte verification transcript
                    // hash, which Approve then consumes.
                    if (!Release.WithinAction
                        || checkpoint.SettlementVersion != Release.Version
                        || Release.VerificationTranscriptSha256(
                                checkpoint.OperationHash, checkpoint.NonHuman, checkpoint.Canceled)
                            is not { Length: 32 } verification
                        || !NonInteractiveOperation(
                            checkpoint.Nonce, checkpoint.Operation, checkpoint.Target, checkpoint.ExpiresAt))
                        return false;
                    if (!checkpoint.Approve(verification))
                        return false;
                    return await channel.ReadyStepUp(
                        CommandBiometricConfirmGrant, checkpoint.Encoded, cancel).ConfigureAwait(false);
                },
                identity: async (body, cancel) =>
                {
                    // The step-up carries the signed passport receipt, not the incoming body.
                    var receipt = UserEntity.SignPassport(body);
                    return await channel.ReadyStepUp(
                        CommandPassportReceipt, receipt, cancel).ConfigureAwait(false);
                },
                recordUpdate: update => AutomaticUpdate.RecordVerified(channel, update, lifetime.Token),
                establishFinanceEpoch: epoch => Finance.EstablishObservedEpoch(epoch, channel, lifetime.Token),
                token: lifetime.Token);

            // Rebuilds a length-prefixed frame. Values under 4 read nothing; otherwise the first
            // four bytes hold remaining big-endian and the rest comes from the binary stream. For
            // remaining = 10, the frame starts 00 00 00 0A and 6 bytes are read; a short stream
            // makes ReadExactly throw EndOfStreamException.
            Func<int, bool> record = remaining =>
            {
                if (remaining < 4)
                    return identityCommand();
                var frame = new byte[remaining];
                frame[0] = (byte)((remaining >> 24) & 0xFF);
                frame[1] = (byte)((remaining >> 16) & 0xFF);
                frame[2] = (byte)((remaining >> 8) & 0xFF);
                frame[3] = (byte)(remaining & 0xFF);
                binaryChannel!.ReadExactly(frame, 4, remaining - 4);
                try
                {
                    BibloRecords.Parse(frame);
                    return identityCommand();
                }
                finally
                {
                    // Clearing in finally wipes the frame whether Parse succeeds or throws.
                    Array.Clear(frame);
                }
            };

            // Listener is entered on the placeholder journey, before it is replaced below.
            journey.Enter(IdentityStage.Listener);
            // Clearing the flags hands disposal back to finally, which releases these resources
            // once IdentityHost.Run returns or throws.
            releaseMoved = false;
            modelMoved = false;
            watchMoved = false;
            sessionMoved = false;
            channelMoved = false;
            lifetimeMoved = false;
            journeyComplete = false;
            // The live journey writes through the real channel and reports completion when
            // journeyComplete or identityCommand is true.
            journey = CreateIdentityJourney(channel, () => journeyComplete || identityCommand());
            // Execute receives the shared channel, session, record reader and journey. The
            // remaining arguments are version and digest values plus the callbacks IdentityHost
            // may invoke.
            await IdentityHost.Run(
                final => IdentityHost.Execute(channel, session, record, final, journey, lifetime.Token),
                journey.Enter,
                pipe,
                parent,
                Update.UpdateVersion.Current,
                UserEntity.ProtocolFingerprintHex,
                assets.Version,
                Event.CurrentPublicationSha256AsHex,
                Event.CriticalObservationDataVersion,
                assets.FingerprintHex,
                release.Current,
                journey.Complete,
                lifetime.Token,
                edge,
                exchange: (body, cancel) => channel.WriteAsync(CommandFinanceExchange, body, cancel).AsTask(),
                readiness: session.AccountReadiness(readinessEdge, lifetime.Token),
                establishFinanceEpoch: Finance.EstablishObservedEpoch,
                completeUpdate: request => UpdateCompletion.Record(channel, request, lifetime.Token),
                manifest: request => UpdateVerifier.ReadDeviceManifest(channel, request, lifetime.Token),
                chooseFinance: (passport, authority, cancel) =>
                    Finance.Choose(channel, passport, authority, cancel),
                writeAsset: writeAsset,
                publishCatalog: release.Catalog.Store,
                acknowledgeKeyset: acknowledgeKeyset,
                iconSha256: Icon.CurrentSha256AsHex,
                iconBytes: Icon.Value,
                iconVersion: Icon.Version,
                screensSha256: Screens.CurrentSha256AsHex,
                screensBytes: Screens.Value,
                screensVersion: Screens.Version,
                modelSha256: model.Model.Sha256AsHex,
                modelBytes: model.Model,
                modelVersion: Model.Version);
            return 0;
        }
        catch (InteractiveAccessException controlled)
        {
            // For phases from BodyLimit onward, while lifetime is cancelled, a new
            // InvalidDataException is thrown. Raised inside a catch, it bypasses the sibling
            // handlers, runs finally and leaves Main.
            if (controlled.Phase >= AssetResponsePhase.BodyLimit && lifetime.Token.IsCancellationRequested)
                throw new InvalidDataException();
            // Diagnostics are published before any cleanup or reply is attempted.
            foreach (var diagnostic in controlled.Transient)
                SensitiveDiagnostics.PublishTransient(diagnostic.Bytes);
            if (controlled.Failure != IdentityFailure.None)
                SensitiveDiagnostics.PublishFailureDetail(controlled.Failure);
            if (controlled.IsCanceled && binaryChannel is not null)
            {
                // A cancelled browser transport has no protocol reply after the
                // transport itself fails. Drop the binary atomically while the
                // pipe stream still owns wire ordering, then clean up locally.
                journey.Drop(controlled.Stage, controlled.Failure, IdentityRevocationState.NotAttempted);
                binaryChannel = null;
                // The discard write gets at most 250 ms; cleanup continues whichever task finishes
                // first.
                await Task.WhenAny(
                    stream?.WriteAsync(ControlIdentity.LocalDiscard()).AsTask()
                        ?? Task.CompletedTask,
                    Task.Delay(250)).ConfigureAwait(false);
                stream?.Dispose();
                channel?.Dispose();
                lifetime.Cancel();
                if (parentWatch is not null)
                    await Task.WhenAny(parentWatch, Task.Delay(2000)).ConfigureAwait(false);
                if (session is not null)
                    await session.DisposeAsync().ConfigureAwait(false);
                parentProcess?.Dispose();
                parentWatch = null;
                // With session now null, the reply block below is skipped, so a cancelled
                // transport sends only the local discard frame.
                session = null;
                parentProcess = null;
            }
            // For managed failures, the drop records NotAttempted revocation for cancellations and
            // Unavailable otherwise. A refresh rejection then gets its dedicated frame, and any
            // other failure gets the session's failure reply.
            if (managed && channel is not null && session is not null)
            {
                await journey.Drop(
                    controlled.Stage,
                    controlled.Failure,
                    controlled.IsCanceled
                        ? IdentityRevocationState.NotAttempted
                        : IdentityRevocationState.Unavailable);
                await channel.WriteAsync(
                    controlled.Failure == IdentityFailure.RefreshRejected
                        ? ControlIdentity.RefreshRejected()
                        : FailureReply(session!));
            }
            // The exception's exit code is kept only for Cancelled or Timeout failures or for
            // codes 67 and 69. For example, Transport with ExitCode 69 returns 69, but Transport
            // with ExitCode 12 returns 0.
            return controlled.Failure == IdentityFailure.Cancelled
                || controlled.Failure == IdentityFailure.Timeout
                || controlled.ExitCode == 67 || controlled.ExitCode == 69
                ? controlled.ExitCode
                : 0;
        }
        catch (OperationCanceledException) when (managed)
        {
            // Once the session is managed, cancellation is recorded as a Listener-stage drop and
            // still exits 0.
            await journey.Drop(IdentityStage.Listener, IdentityFailure.Cancelled, IdentityRevocationState.Unavailable);
            return 0;
        }
        catch (OperationCanceledException)
        {
            // Cancellation before the session is managed exits 0 without any report.
            return 0;
        }
        catch
        {
            // Any other failure exits 69: it is reported over the pipe when managed and shown
            // locally otherwise.
            if (managed && channel is not null && session is not null)
            {
                await journey.Drop(IdentityStage.Listener, IdentityFailure.Transport, IdentityRevocationState.Unavailable);
                await channel.WriteAsync(FailureReply(session));
            }
            else
            {
                ShowFailure(Localize("DorvoZa s'arriti ta verifikoje Identitetin. Hapi u mbajt mbyllur."));
            }
            return 69;
        }
        finally
        {
            // Only resources whose *Moved flag is false are disposed here.
            if (!channelMoved)
                channel?.Dispose();
            if (!streamMoved)
                stream?.Dispose();
            // Cancelling before the watch wait lets WaitForExitAsync end, and the wait is capped
            // at two seconds.
            lifetime.Cancel();
            if (parentWatch is not null && !watchMoved)
                await Task.WhenAny(parentWatch, Task.Delay(2000)).ConfigureAwait(false);
            // Disposed regardless of flags; the cancelled-transport path has already set it to
            // null.
            parentProcess?.Dispose();
            if (session is not null && !sessionMoved)
                await session.DisposeAsync().ConfigureAwait(false);
            if (release is not null && !releaseMoved)
                await release.DisposeAsync().ConfigureAwait(false);
            if (model is not null && !modelMoved)
                await model.DisposeAsync().ConfigureAwait(false);
            if (!lifetimeMoved)
                lifetime.Dispose();
        }
    }
}
