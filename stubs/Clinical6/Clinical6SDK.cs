// Stand-in for the Clinical6 SDK (not served): the calls the app makes to its server, over HTTP and JSON.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using Clinical6SDK.Models;
using Newtonsoft.Json;

namespace Clinical6SDK
{
    public class Clinical6Instance
    {
        static readonly HttpClient Http = new HttpClient();

        public Clinical6Instance()
        {
            Current = this;
        }

        // The client that models such as Device save through: the one created last.
        internal static Clinical6Instance Current { get; private set; }

        public string BaseUrl { get; set; }

        public string AuthToken { get; set; }

        public Device Device { get; set; }

        // Asks the server to email a password-reset link to the address.
        public Task ResetPassword(string email) => Send(HttpMethod.Post, "mobile_users/reset_password", new { email });

        // Sends a finished flow's answers, by step.
        public Task SaveFlowAnswers(string flow, IDictionary<string, string> answers) => Send(HttpMethod.Post, "flow_answers", new { flow, answers });

        internal async Task<string> Send(HttpMethod method, string path, object body)
        {
            var request = new HttpRequestMessage(method, BaseUrl.TrimEnd('/') + "/" + path)
            {
                Content = new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json")
            };
            if (!string.IsNullOrEmpty(AuthToken))
                request.Headers.Authorization = new AuthenticationHeaderValue("Token", AuthToken);
            var response = await Http.SendAsync(request);
            response.EnsureSuccessStatusCode();
            return await response.Content.ReadAsStringAsync();
        }
    }
}

namespace Clinical6SDK.Models
{
    public class Device
    {
        [JsonProperty("id")]
        public int? Id { get; set; }

        [JsonProperty("mobile_application_key")]
        public string MobileApplicationKey { get; set; }

        [JsonProperty("technology")]
        public string Technology { get; set; }

        [JsonProperty("push_id")]
        public string PushId { get; set; }

        // Creates the device on the server, or updates it when it has an id; returns what the server answers.
        public async Task<Device> Save()
        {
            var client = Clinical6Instance.Current;
            var json = Id == null
                ? await client.Send(HttpMethod.Post, "devices", this)
                : await client.Send(new HttpMethod("PATCH"), "devices/" + Id, this);
            return JsonConvert.DeserializeObject<Device>(json);
        }
    }

    public class Notification
    {
        public string Title { get; set; }

        public string Message { get; set; }

        public DateTime? CreatedAt { get; set; }
    }
}
