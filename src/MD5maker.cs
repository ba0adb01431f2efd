/*
 * Builds MD5 hex strings from input mixed with LauncherConfig.SALTKEY. Each new instance hashes a
 * fresh GUID seed, the salt and the current minute into HashToken and keeps the seed in GuidSeed,
 * so the launcher can pass both to the game. GetRandPath is deterministic instead: the same input
 * and salt always give the same string.
 */
using System;
using System.Text;
using System.Security.Cryptography;

namespace LauncherBase
{
    public class MD5maker
    {
        string hashtoken;
        string guidseed;

        /// <summary>
        /// Because the current minute is part of the input, two instances built from the same seed
        /// within the same minute give the same token, and the token changes when the minute
        /// changes. The seed must be set first, since it is the start of the hash input.
        /// </summary>
        public MD5maker()
        {
            SetGuidSeed();
            string hashInput = guidseed + LauncherConfig.SALTKEY + DateTime.Now.Minute.ToString();

            StringBuilder sb = new StringBuilder();
            using (MD5 md5 = MD5.Create())
            {
                byte[] data = md5.ComputeHash(Encoding.UTF8.GetBytes(hashInput));
                for (int i = 0; i < data.Length; ++i)
                {
                    // One fixed format string per byte of the 16-byte MD5 digest, appended in
                    // order.
                    sb.Append(data[i].ToString(ck.aib(1495864135)));
                }
            }
            HashToken = sb.ToString();
        }
        public string HashToken
        {
            get
            {
                return hashtoken;
            }
            set
            {
                hashtoken = value;
            }
        }
        public string GuidSeed
        {
            get
            {
                return guidseed;
            }
            set
            {
                guidseed = value;
            }
        }
        void SetGuidSeed()
        {
            var guid = Guid.NewGuid();
            GuidSeed = guid.ToString().Replace(ck.aib(1495864156), string.Empty);
        }

        public static string GetRandPath(string input)
        {
            MD5 md5 = MD5.Create();

            StringBuilder sb = new StringBuilder();

            input += LauncherConfig.SALTKEY;
            // ASCII encoding turns each non-ASCII character into '?', so inputs that differ only
            // in such characters hash to the same path.
            byte[] source = Encoding.ASCII.GetBytes(input);

            byte[] hash = md5.ComputeHash(source);
            md5.Dispose();

            for (int i = 0; i < hash.Length; i++)
            {
                sb.Append(hash[i].ToString(ck.aib(1495864135)));
            }
            return sb.ToString();
        }
    }
}
