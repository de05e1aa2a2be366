namespace calvaTra.Updating.Synchronization
{
    /// <summary>
    /// Direction of synchronization: local to remote or the reverse, with Unknown as zero.
    /// </summary>
    public enum SyncMode
    {
        Unknown,
        LocalToRemote,
        RemoteToLocal,
    }
}
