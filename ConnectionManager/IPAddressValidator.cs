using System.Net;

namespace ConnectionManager
{
    class IPAddressValidator
    {
        /// <summary>
        /// Tenta di trasformare un IP in IPAddress, in caso di parsing non riuscito lancia eccezione
        /// </summary>
        /// <param name="ip">Indirizzo da parsare</param>
        /// <exception cref="System.FormatException"/> 
        /// <exception cref="System.ArgumentNullException"/>
        internal static void Parse(string ip)
        {
            IPAddress.Parse(ip);
            // IPAddress.Parse also accepts short forms such as "10.1" and IPv6, so exactly four
            // dot-separated parts are required.
            string[] split = ip.Split('.');
            if (split.Length != 4)
                throw new System.FormatException();
            // Rejects empty parts, as in "1.2..3".
            foreach (string s in split)
            {
                if (s == "")
                    throw new System.FormatException();
            }
        }
    }
}
