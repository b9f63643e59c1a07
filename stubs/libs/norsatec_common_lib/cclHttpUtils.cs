// Stand-in for norsatec_common_lib (Common.Utils.HttpUtils): the maker's library can't be had here.
// Real HTTP through IHttpClientFactory; a non-success status throws CustomInternalException with that status code.
using norsatec_common_lib.Common.Exceptions;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace norsatec_common_lib.Common.Utils.HttpUtils
{
    public class cclHttpUtils
    {
        private readonly IHttpClientFactory mClientFactory;
        private readonly string mBaseUrl;

        public cclHttpUtils(IHttpClientFactory _clientFactory, string _baseUrl)
        {
            mClientFactory = _clientFactory;
            mBaseUrl = (_baseUrl ?? string.Empty).TrimEnd('/');
        }

        public Task<string> GetRequest(string _apiUrl, Dictionary<string, string> _queryParams, Dictionary<string, string> _headers)
        {
            string query = _queryParams == null || _queryParams.Count == 0 ? string.Empty
                : "?" + string.Join("&", _queryParams.Select(p => Uri.EscapeDataString(p.Key) + "=" + Uri.EscapeDataString(p.Value)));
            return SendRequest(new HttpRequestMessage(HttpMethod.Get, mBaseUrl + _apiUrl + query), _headers);
        }

        public Task<string> PostRequest(string _apiUrl, HttpContent _content, Dictionary<string, string> _headers)
        {
            return SendRequest(new HttpRequestMessage(HttpMethod.Post, mBaseUrl + _apiUrl) { Content = _content }, _headers);
        }

        private async Task<string> SendRequest(HttpRequestMessage _request, Dictionary<string, string> _headers)
        {
            foreach (KeyValuePair<string, string> header in _headers ?? new Dictionary<string, string>())
            {
                _request.Headers.TryAddWithoutValidation(header.Key, header.Value);
            }
            using HttpResponseMessage response = await mClientFactory.CreateClient().SendAsync(_request);
            string body = await response.Content.ReadAsStringAsync();
            if (!response.IsSuccessStatusCode)
            {
                throw new CustomInternalException((int)response.StatusCode, body, new StackTrace().ToString()) { ReasonPhrase = response.ReasonPhrase };
            }
            return body;
        }
    }
}
