namespace DalmeVio.Communication.ICommunicationBridge;

/// <summary>
/// The side of a command bridge that RequestEndpoint pushes responses into.
/// </summary>
public interface IWriteCommunicationBridge
{
    CommandStack RetrieveCommands();
}

/// <summary>
/// The side of a command bridge that ResponseEndpoint reads responses from.
/// </summary>
public interface IReadCommunicationBridge
{
    CommandStack RetrieveCommands();
}
