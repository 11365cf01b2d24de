using System.Text;

namespace GARDAREL
{
    /// <summary>
    /// ** Decides whether the radio accepted a command
    /// </summary>
    internal class SerialResultChecker
    {
        /// <summary>
        /// Check the bytes received so far
        /// </summary>
        /// <returns>null while the reply is not complete, true when accepted, false when rejected</returns>
        internal virtual bool? Check(SerialManager.ReceiveResult result)
        {
            if (result.Data.Length == 0)
            {
                return null;
            }
            return result.Data[0] == SerialManager.Ack;
        }
    }

    /// <summary>
    /// ** Cvrrq: the Ack is followed by the version text and a CR
    /// </summary>
    internal class VersionResultChecker : SerialResultChecker
    {
        internal override bool? Check(SerialManager.ReceiveResult result)
        {
            bool? accepted = base.Check(result);
            if (accepted != true)
            {
                return accepted;
            }
            int end = System.Array.IndexOf(result.Data, (byte)'\r');
            if (end < 0)
            {
                return null;
            }
            YCE01Utility.version = Encoding.ASCII.GetString(result.Data, 1, end - 1);
            return true;
        }
    }
}
