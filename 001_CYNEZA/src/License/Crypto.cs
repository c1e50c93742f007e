/*
 * Computes MACTripleDES keyed hashes of license text, with a 16-byte key built from an IPv4
 * address string. createHash(string) and checkHash use the current request's remote address, while
 * the XML overload and createHashFromString use a fixed address. Each public method lowercases and
 * URL-decodes its input, takes the ASCII bytes, computes the MAC and renders it as text. checkHash
 * recomputes the hash and compares it with a supplied value. Any failure is rethrown wrapped, with
 * the original as inner exception.
 */
using System;
using System.Text;
using System.Web;
using System.Security.Cryptography;

namespace CYNEZA.License
{
    public class Crypto
    {
        /// <summary>
        /// Private, so the class is used only through its static methods.
        /// </summary>
        private Crypto()
        {

        }

        public static string createHash(string input)
        {
            try
            {
                // Collapses doubled backslashes, then URL-decodes; the lowercased result is
                // decoded once more below, so doubly escaped percent sequences end up fully
                // decoded.
                input = HttpUtility.UrlDecode(input.Replace(@"\\\\",@"\").Replace(@"\\",@"\"));

                // Needs a live HttpContext, and the key, and so the hash, differs for each client
                // address.
                string ipAddress = HttpContext.Current.Request.ServerVariables["REMOTE_ADDR"].ToString();

                byte[] clearBytes = System.Text.Encoding.ASCII.GetBytes(HttpContext.Current.Server.UrlDecode(input.ToLower()));
                
                //Ip Address Key
                byte[] key = createKeyFromIp(ipAddress);
                MACTripleDES mc = new MACTripleDES(key);

                byte[] hashBytes = mc.ComputeHash(clearBytes);
                StringBuilder hash = new StringBuilder();

                for (int i = 0; i < hashBytes.Length; i++)
                {
                    // Decimal bytes with no separator, so the length varies: bytes 7 and 200 give
                    // "7200".
                    hash.Append(hashBytes[i].ToString());
                }


                return hash.ToString();
            }
            catch (Exception ex)
            {
                throw new Exception("Error creating hash !", ex);
            }

        }

        public static string createHash(System.Xml.XmlDocument doc)
        {

            try
            {
                for (int i = 0; i < doc.ChildNodes.Item(0).ChildNodes.Count; i++)
                {
                    if (doc.ChildNodes.Item(0).ChildNodes.Item(i).Name.ToLower() == "validationkey")
                    {
                        // This changes the caller's document, so the validation key is left out of
                        // the hashed text.
                        doc.ChildNodes.Item(0).RemoveChild(doc.ChildNodes.Item(0).ChildNodes.Item(i));
                    }
                }

                string input = doc.InnerXml.Replace("\n", "").Replace("\r", "");

                string ipAddress = "203.0.113.10";
                byte[] clearBytes = System.Text.Encoding.ASCII.GetBytes(HttpUtility.UrlDecode(input.ToLower()));

                //Ip Address Key
                byte[] key = createKeyFromIp(ipAddress);
                MACTripleDES mc = new MACTripleDES(key);

                byte[] hashBytes = mc.ComputeHash(clearBytes);
                StringBuilder hash = new StringBuilder();

                for (int i = 0; i < hashBytes.Length; i++)
                {
                    hash.Append(hashBytes[i].ToString());
                }


                return hash.ToString();
            }
            catch (Exception ex)
            {
                throw new Exception("Error creating hash !", ex);
            }

        }


        public static string createHashFromString(string input)
        {
            try
            {
                string ipAddress = "203.0.113.10";

                byte[] clearBytes = System.Text.Encoding.ASCII.GetBytes(HttpUtility.UrlDecode(input.ToLower()));

                //Ip Address Key
                byte[] key = createKeyFromIp(ipAddress);
                MACTripleDES mc = new MACTripleDES(key);

                byte[] hashBytes = mc.ComputeHash(clearBytes);
                StringBuilder hash = new StringBuilder();

                for (int i = 0; i < hashBytes.Length; i++)
                {
                    // A dash goes before every even byte index after the first, so eight bytes
                    // give four groups of four uppercase hex digits.
                    if (i > 0 && i % 2 == 0)
                        hash.Append("-");
                    hash.Append(hashBytes[i].ToString("x2").ToUpper());

                }


                return hash.ToString();
            }
            catch (Exception ex)
            {
                throw new Exception("Error creating hash !", ex);
            }

        }


        #region Private Key
        private static byte[] createKeyFromIp(string ip)
        {
            ip = "255.99.32.101." + ip;
            // Four fixed parts plus four address parts must make exactly eight, so IPv6 or
            // malformed input throws; byte.Parse also throws on parts above 255.
            string[] ipParts = ip.Split(".".ToCharArray());

            if (ipParts.Length != 8)
            {
                throw new Exception("hash input string is not valid");
            }
            byte[] key = new byte[16];
            // Pass 1 writes parts 0-7 to key[0..7] and pass 2 overwrites even indices 0-14 with
            // them; key[1],[3],[5],[7] keep parts 1,3,5,7 and key[9],[11],[13],[15] stay zero.
            for (int i = 1; i <= 2; i++)
            {
                for (int j = 0; j < 8; j++)
                {
                    key[j * i] = byte.Parse(ipParts[j]);
                }
            }

            return key;
        }


        #endregion


        public static bool checkHash(string input, string inputHash)
        {
            // Uses the request-address overload, so a hash matches only for the same input from
            // the same client address.
            if (createHash(input) == inputHash)
                return true;

            return false;
        }
    }
}
