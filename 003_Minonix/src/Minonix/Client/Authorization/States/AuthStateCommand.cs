namespace Minonix.Client.Authorization.States
{
    /// <summary>
    /// Commands of the Auth scene machine, in the order AuthBootstrap runs them.
    /// </summary>
    public enum AuthStateCommand
    {
        None,
        LoadLocalization,
        ShowDisconnectReason,
        CheckConnection,
        Initialize,
        Authenticate,
        Complete
    }
}
