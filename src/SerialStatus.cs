namespace GARDAREL
{
    /// <summary>
    /// ** Status of a serial exchange
    /// </summary>
    internal enum SerialStatus
    {
        Success,
        Error,
        Processing,
        Cancel
    }
}
