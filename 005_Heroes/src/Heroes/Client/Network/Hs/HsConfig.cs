namespace Heroes.Client.Network.Hs
{
    /// <summary>
    /// Frame settings of an HsSession: receive buffer, hex session key, compression and encryption.
    /// </summary>
    public class HsConfig
    {
        public int ReceiveBufferSize { get; set; }

        public string Key { get; set; }

        public bool Compression { get; set; }

        public bool Encryption { get; set; }
    }
}
