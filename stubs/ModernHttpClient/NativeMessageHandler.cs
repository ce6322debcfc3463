// Stand-in for the ModernHttpClient package (pinning fork: NativeMessageHandler, TLSConfig, Pin),
// written from this app's calls only. NuGet does not serve that package here.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Security;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace ModernHttpClient
{
    /// <summary>
    /// A host and the "sha256/..." hashes of the public keys accepted for it.
    /// </summary>
    public class Pin
    {
        public string Hostname { get; set; }
        public string[] PublicKeys { get; set; }
    }

    public class TLSConfig
    {
        public List<Pin> Pins { get; set; }
        public bool DangerousAcceptAnyServerCertificateValidator { get; set; }
    }

    /// <summary>
    /// An HttpClientHandler that pins: a TLS connection to a host with pins is accepted only when
    /// the server's public key hash is one of them; any other certificate error is refused.
    /// Plain http and hosts without pins behave as with HttpClientHandler.
    /// </summary>
    public class NativeMessageHandler : HttpClientHandler
    {
        private readonly TLSConfig tlsConfig;

        public bool DisableCaching { get; set; }

        public NativeMessageHandler() : this(false, null)
        {
        }

        public NativeMessageHandler(bool throwOnCaptiveNetwork, TLSConfig tlsConfig)
        {
            this.tlsConfig = tlsConfig;
            if (tlsConfig != null)
            {
                ServerCertificateCustomValidationCallback = Validate;
            }
        }

        private static int pending;

        /// <summary>
        /// Requests sent whose answer has not been read yet, in this process (the device stand-in waits for them).
        /// </summary>
        public static int Pending => pending;

        protected override async System.Threading.Tasks.Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, System.Threading.CancellationToken cancellationToken)
        {
            if (DisableCaching)
            {
                request.Headers.CacheControl = new System.Net.Http.Headers.CacheControlHeaderValue { NoCache = true, NoStore = true };
            }
            System.Threading.Interlocked.Increment(ref pending);
            try
            {
                var response = await base.SendAsync(request, cancellationToken);
                // The headers are in; the request stays pending until its content is read too.
                await response.Content.LoadIntoBufferAsync();
                return response;
            }
            finally
            {
                System.Threading.Interlocked.Decrement(ref pending);
            }
        }

        private bool Validate(HttpRequestMessage request, X509Certificate2 certificate, X509Chain chain, SslPolicyErrors errors)
        {
            if (tlsConfig.DangerousAcceptAnyServerCertificateValidator)
            {
                return true;
            }
            var host = request.RequestUri.Host;
            var pin = tlsConfig.Pins?.FirstOrDefault(p => string.Equals(p.Hostname, host, StringComparison.OrdinalIgnoreCase));
            if (pin == null)
            {
                return errors == SslPolicyErrors.None;
            }
            if ((errors & ~SslPolicyErrors.RemoteCertificateChainErrors) != SslPolicyErrors.None || certificate == null)
            {
                return false;
            }
            return pin.PublicKeys != null && pin.PublicKeys.Contains("sha256/" + PublicKeyHash(certificate));
        }

        // Base64 of the SHA-256 of the certificate's SubjectPublicKeyInfo, the form of the pins.
        private static string PublicKeyHash(X509Certificate2 certificate)
        {
            using (var sha = SHA256.Create())
            {
                return Convert.ToBase64String(sha.ComputeHash(SubjectPublicKeyInfo(certificate.RawData)));
            }
        }

        // Walks the DER of the certificate: Certificate > TBSCertificate > its 7th element
        // (after version, serial, signature, issuer, validity, subject) is SubjectPublicKeyInfo.
        private static byte[] SubjectPublicKeyInfo(byte[] der)
        {
            int pos = 0;
            ReadHeader(der, ref pos);             // Certificate
            ReadHeader(der, ref pos);             // TBSCertificate
            if (der[pos] == 0xA0)                 // [0] version
            {
                Skip(der, ref pos);
            }
            for (int i = 0; i < 5; i++)           // serial, signature, issuer, validity, subject
            {
                Skip(der, ref pos);
            }
            int start = pos;
            Skip(der, ref pos);
            return der.Skip(start).Take(pos - start).ToArray();
        }

        private static int ReadHeader(byte[] der, ref int pos)
        {
            pos++;
            int length = der[pos++];
            if ((length & 0x80) != 0)
            {
                int bytes = length & 0x7F;
                length = 0;
                for (int i = 0; i < bytes; i++)
                {
                    length = (length << 8) | der[pos++];
                }
            }
            return length;
        }

        private static void Skip(byte[] der, ref int pos)
        {
            int length = ReadHeader(der, ref pos);
            pos += length;
        }
    }
}
