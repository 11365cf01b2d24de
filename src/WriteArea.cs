namespace GARDAREL
{
    /// <summary>
    /// ** Flash area that the firmware is written to
    /// </summary>
    internal class WriteArea
    {
        internal WriteArea(int position, int size)
        {
            Position = position;
            Size = size;
        }

        /// <summary>
        /// Flash address of the area's first byte
        /// </summary>
        internal int Position { get; private set; }

        /// <summary>
        /// Number of bytes in the area
        /// </summary>
        internal int Size { get; private set; }
    }
}
