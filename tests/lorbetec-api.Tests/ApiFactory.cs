using ixbenex;
using ixbenex.Models;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc.Testing;
using Newtonsoft.Json;
using stubs_remote;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace lorbetec_api.Tests
{
    //L'API telle que Program la démarre, dans un mode donné, branchée sur le stand-in distant (démarré une fois)
    public class ApiFactory : WebApplicationFactory<Program>
    {
        private static readonly Lazy<WebApplication> mRemote = new Lazy<WebApplication>(() =>
        {
            WebApplication remote = RemoteStandIn.Build(new[] { "--HttpPort=" + FreePort(), "--TdsPort=" + FreePort() });
            remote.StartAsync().Wait();
            return remote;
        });

        private readonly Dictionary<string, string> mSettings;

        public ApiFactory(AppParams.APP_MODE _mode)
        {
            mSettings = new Dictionary<string, string>()
            {
                { "D_MODE", _mode.ToString() },
                { "RemoteApiUrl", RemoteUrl },
                { "TalsaFenApiUrl", RemoteUrl },
                { "RemoteCloudApiUrls:0", RemoteUrl },
                { "ConnectionStrings:AppTokens", string.Format("Server=localhost,{0};User Id=lorbetec;Password=lorbetec;Encrypt=false", Remote.Configuration["TdsPort"]) }
            };
        }

        public static WebApplication Remote => mRemote.Value;
        public static string RemoteUrl => "http://localhost:" + Remote.Configuration["HttpPort"];
        //Le même stand-in sous une URL absente de RemoteCloudApiUrls
        public static string UnlistedRemoteUrl => "http://127.0.0.1:" + Remote.Configuration["HttpPort"];

        protected override void ConfigureWebHost(IWebHostBuilder _builder)
        {
            foreach (KeyValuePair<string, string> setting in mSettings)
            {
                _builder.UseSetting(setting.Key, setting.Value);
            }
        }

        public static HttpRequestMessage Request(HttpMethod _method, string _url, Dictionary<string, string> _headers, HttpContent _content = null)
        {
            HttpRequestMessage request = new HttpRequestMessage(_method, _url) { Content = _content };
            foreach (KeyValuePair<string, string> header in _headers)
            {
                request.Headers.Add(header.Key, header.Value);
            }
            return request;
        }

        public static StringContent Json(object _value)
        {
            return new StringContent(JsonConvert.SerializeObject(_value), Encoding.UTF8, "application/json");
        }

        public static async Task<T> Read<T>(HttpResponseMessage _response)
        {
            return JsonConvert.DeserializeObject<T>(await _response.Content.ReadAsStringAsync());
        }

        //Connexion comme le front : identifiants chiffrés RSA avec la clé publique du stand-in
        public async Task<HttpResponseMessage> Login(string _username, string _password, string _remoteCloudApi = null)
        {
            using RSA rsa = RSA.Create();
            rsa.ImportFromPem(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "../../../../../stubs/libs/keys/public.pem")));
            Func<string, string> encrypt = text => Convert.ToBase64String(rsa.Encrypt(Encoding.UTF8.GetBytes(text), RSAEncryptionPadding.Pkcs1));
            return await CreateClient().SendAsync(Request(HttpMethod.Post, "api/Auth/Login", new Dictionary<string, string>() { { "REMOTE-CLOUD-API", _remoteCloudApi ?? RemoteUrl } },
                Json(new { UserName = encrypt(_username), Password = encrypt(_password) })));
        }

        //En-têtes des actions mandatées, après connexion
        public async Task<Dictionary<string, string>> SignIn(string _username, string _password)
        {
            AppAuthenticatedToken token = await Read<AppAuthenticatedToken>(await Login(_username, _password));
            return new Dictionary<string, string>()
            {
                { "XSRF-RP", token.XsrfRPToken }, { "ACCESS-TOKEN-RP", token.AccessTokenRP }, { "TARGETIDENTIFIER", "BIJOU" }, { "REMOTE-CLOUD-API", RemoteUrl }
            };
        }

        private static int FreePort()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }
    }
}
