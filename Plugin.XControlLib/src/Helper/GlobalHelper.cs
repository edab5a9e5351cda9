using System;
using System.Net.NetworkInformation;
using Acr.UserDialogs;

namespace Plugin.XControlLib.Helper
{
    public static class GlobalHelper
    {
        /// <summary>
        /// Shows a short toast.
        /// </summary>
        public static void ShowToast(string msg)
        {
            UserDialogs.Instance.Toast(msg);
        }

        /// <summary>
        /// "1.0.20" gives 1000020: each dotted part counts a thousand times the next one, for at
        /// most three parts, so versions compare part by part. A part that is not a number counts 0.
        /// </summary>
        public static int GetVersionNum(string version)
        {
            int num = 0;
            string[] parts = (version ?? "").Split('.');
            for (int i = 0; i < 3; i++)
            {
                int part = 0;
                if (i < parts.Length)
                {
                    int.TryParse(parts[i], out part);
                }
                num = num * 1000 + part;
            }
            return num;
        }

        /// <summary>
        /// Whether the machine has a network up.
        /// </summary>
        public static bool IsNetworkOk()
        {
            return NetworkInterface.GetIsNetworkAvailable();
        }

        /// <summary>
        /// Seconds since 1970-01-01 UTC.
        /// </summary>
        public static int DateTime2UnixTimestamp(this DateTime time)
        {
            return (int)(time.ToUniversalTime() - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
        }
    }
}
