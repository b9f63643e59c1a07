using ixbenex;
using ixbenex.Models;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc.Testing;
using System.Collections.Generic;
using System.Net.Http;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace lorbetec_api.Tests
{
    //L'API telle que Program la démarre, dans un mode donné
    public class ApiFactory : WebApplicationFactory<Program>
    {
        private readonly Dictionary<string, string> mSettings;

        public ApiFactory(AppParams.APP_MODE _mode, Dictionary<string, string> _settings = null)
        {
            mSettings = _settings ?? new Dictionary<string, string>();
            mSettings["D_MODE"] = _mode.ToString();
        }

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
    }
}
