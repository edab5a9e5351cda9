/*
 * Static helpers shared across the app: a rolling log of recent user operations, lookups from
 * numeric medium and liquid-level ids to names and densities, GPS string parsing, and a support
 * email sender. Entries recorded by AddOperation are prepended to every message SendEmailToSupport
 * builds, so each report carries the latest actions.
 */
using NorvaTra.Entities;
using Rg.Plugins.Popup.Pages;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using MimeKit;
using MailKit.Net.Smtp;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;

namespace LorreNor
{
    public class GlobalHelperEx
    {
        /// <summary>
        /// Indexed in parallel with mediumDensity by the same medium id, so reordering one array
        /// means reordering the other.
        /// </summary>
        static string[] mediumTypes = new string[] { "LNG", "LOX", "LIN", "LAr", "LCO2", "GH2", "CNG", "He" };
        static float[] mediumDensity = new float[] { 0.42f, 1.143f, 0.81f, 1.402f, 1.024f, 0.09f, 0f, 0.1786f };
        static List<string> operationList = new List<string>();

        public static void AddOperation(string msg)
        {
            // Trims the oldest entry only once the count exceeds 20, so the list settles at 21
            // entries: at 21, one is removed and one added.
            if(operationList.Count > 20)
            {
                operationList.RemoveAt(0);
            }
            operationList.Add(string.Format("{0}: {1}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), msg));
        }

        public static float GetMediumDensity(int id)
        {
            // Example: id 1 returns 1.143; id 6 returns 0 because its slot holds 0; id 8 or -1 is
            // out of range and returns -1.
            if (id >= 0 && id < mediumDensity.Length)
            {
                float temp = mediumDensity[id];
                if (temp == 0.0f)
                {
                    return 0;
                }
                return temp;
            }
            return -1;
        }

        public static string GetMediumTypeName(int id)
        {
            if (id >= 0 && id < mediumTypes.Length)
            {
                return mediumTypes[id];
            }
            return "N/A";
        }


        public static void SendEmailToSupport(string subject, string body)
        {
            try
            {
                var server = "smtp.qq.com";
                var fromAddress = "support@mail.example";
                var fromPass = "<SMTP_PASSWORD>";
                var prefix = "Operation List: \r\n";
                // Each logged entry becomes its own CRLF-terminated line ahead of the caller's
                // body text.
                foreach(var item in operationList)
                {
                    prefix += item + "\r\n";
                }


                var mimeMsg = new MimeMessage();
                mimeMsg.From.Add(new MailboxAddress("service", fromAddress));
                mimeMsg.To.Add(new MailboxAddress("support", "support@mail.example"));
                mimeMsg.Subject = subject;
                mimeMsg.Body = new TextPart("plain") { Text = prefix + body };

                using (var client = new SmtpClient())
                {
                    // Port 465 with true as the third argument opens an SSL connection at once
                    // instead of upgrading after connecting.
                    client.Connect(server, 465, true);

                    client.Authenticate(fromAddress, fromPass);

                    client.Send(mimeMsg);
                    client.Disconnect(true);
                }
            }catch(Exception)
            {
                //吃掉错误
            }
            
        }

        public static bool ParseGpsLocation(string loc, ref double lng, ref double lat)
        {
            if(string.IsNullOrEmpty(loc))
            {
                return false;
            }
            // Expects longitude first, then latitude, e.g. "121.5,31.2" gives lng 121.5 and lat
            // 31.2; any count other than two parts returns false and leaves both untouched.
            var tokens = loc.Split(',');
            if (tokens.Length == 2)
            {
                try
                {
                    // Parsing follows the current culture; if the latitude parses but the
                    // longitude throws, lat has already been overwritten while the method returns
                    // false.
                    lat = double.Parse(tokens[1]);
                    lng = double.Parse(tokens[0]);
                    return true;
                }
                catch { }
            }
            return false;
        }
        
        public static string GetLiquidLevlString(int? levelId)
        {
            try
            {
                if (levelId == null) { return "NULL"; }
                switch (levelId)
                {
                    case (int)LiquidLevel.Critical:
                        return App.ResLoader["app_public_liquidlevel_critical_s"].Value;
                    case (int)LiquidLevel.Full:
                        return App.ResLoader["app_public_liquidlevel_full_s"].Value;
                    case (int)LiquidLevel.Normal:
                        return App.ResLoader["app_public_liquidlevel_normal_s"].Value;
                    case (int)LiquidLevel.OrderLevel:
                        return App.ResLoader["app_public_liquidlevel_order_s"].Value;
                    case (int)LiquidLevel.Unknown:
                        return "N/A";
                    case (int)LiquidLevel.Empty:
                        return App.ResLoader["app_public_liquidlevel_empty_s"].Value;
                }
            }catch(Exception)
            {

            }
            // Reached for ids with no matching case and when a resource lookup throws, returning
            // the raw number as text.
            return levelId.Value.ToString();
        }

    }
}
