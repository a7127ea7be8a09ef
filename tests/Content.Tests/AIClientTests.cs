/*
 * Tests the chat client built for an OpenAI-compatible endpoint against an in-process HTTP server.
 * LocalChatServer listens on a free loopback port and records each chat request in LastRequest. It
 * answers with an assistant message that echoes the last user prompt, plus a call to the first
 * offered tool. The first test inspects both the recorded request and the parsed response, and the
 * second points the client at a path the server rejects with 404. A server is created for each
 * test instance and stopped in Dispose, which ends its serve loop.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;
using System.Threading.Tasks;
using BRASATEC.Desktop.Data.Lighthouse.AI;
using Xunit;

namespace Content.Tests
{
    public class AIClientTests : IDisposable
    {
        private readonly LocalChatServer _server = new LocalChatServer();

        public void Dispose() => _server.Dispose();

        [Fact]
        public async Task AskingTheClientSendsThePromptAndToolsAndParsesTheAnswer()
        {
            IAIClient client = new AIClientFactory().CreateClient(new AIModel("OpenAI-Compatible", "local-model"), "key-1", _server.Endpoint);
            var tool = new AIToolDefinition("list_questions", "Lists the survey's questions.", "{\"type\":\"object\",\"properties\":{}}");

            var response = await client.ChatAsync(
                new[] { AIChatMessage.FromSystem("You help with surveys."), AIChatMessage.FromUser("How many questions?") },
                new[] { tool },
                CancellationToken.None);

            var request = _server.LastRequest;
            Assert.Equal("local-model", (string)request["model"]);
            Assert.Equal("How many questions?", LocalChatServer.TextOf(request["messages"].AsArray().Last()));
            Assert.Equal("list_questions", (string)request["tools"][0]["function"]["name"]);

            Assert.Equal("You asked: How many questions?", response.Text);
            var call = Assert.Single(response.ToolCalls);
            Assert.Equal("list_questions", call.Name);
            // The server builds the tool arguments as a JSON string holding the prompt under
            // "question", so ArgumentsJson has to be parsed before that field can be read.
            Assert.Equal("How many questions?", (string)JsonNode.Parse(call.ArgumentsJson)["question"]);
            // Tools were offered, so the answer carries a tool call with finish_reason tool_calls.
            Assert.True(response.RequiresToolResults);
        }

        [Fact]
        public async Task AFailedRequestBecomesAnAIClientException()
        {
            // The request goes under /v1/missing, so its path cannot end in /v1/chat/completions,
            // and the server replies 404.
            IAIClient client = new AIClientFactory().CreateClient(new AIModel("OpenAI-Compatible", "local-model"), "key-1", _server.Endpoint + "/missing");

            await Assert.ThrowsAsync<AIClientException>(() => client.ChatAsync(new[] { AIChatMessage.FromUser("Hi") }, null, CancellationToken.None));
        }

        /// <summary>
        /// A local stand-in for an OpenAI-compatible chat server: it echoes the last user message
        /// and calls the first tool offered, with the message as its argument.
        /// </summary>
        private sealed class LocalChatServer : IDisposable
        {
            private readonly HttpListener _listener = new HttpListener();

            public LocalChatServer()
            {
                // Binding a TcpListener to port 0 lets the system pick a free port; the probe is
                // then stopped so that HttpListener can take that port.
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                int port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();

                // Endpoint carries /v1 while the prefix covers the whole port, so requests to any
                // path reach Serve, where the path check decides.
                Endpoint = $"http://127.0.0.1:{port}/v1";
                _listener.Prefixes.Add($"http://127.0.0.1:{port}/");
                _listener.Start();
                Task.Run(Serve);
            }

            public string Endpoint { get; }

            public JsonNode LastRequest { get; private set; }

            public static string TextOf(JsonNode message)
            {
                // Content may be a single string or an array of parts, whose text fields are
                // joined with no separator.
                var content = message["content"];
                return content is JsonArray parts ? string.Concat(parts.Select(p => (string)p["text"])) : (string)content;
            }

            private async Task Serve()
            {
                while (_listener.IsListening)
                {
                    HttpListenerContext context;
                    try
                    {
                        // Stopping or closing the listener makes this wait throw, and returning
                        // here is how the loop ends on Dispose.
                        context = await _listener.GetContextAsync();
                    }
                    catch (Exception)
                    {
                        return;
                    }

                    string body;
                    using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                        body = reader.ReadToEnd();

                    if (!context.Request.Url.AbsolutePath.EndsWith("/v1/chat/completions"))
                    {
                        context.Response.StatusCode = 404;
                        context.Response.Close();
                        continue;
                    }

                    var request = JsonNode.Parse(body);
                    // Only requests on the chat path are recorded, so a 404 leaves LastRequest
                    // unchanged.
                    LastRequest = request;
                    // Takes the last message whose role is user; Last throws if the request has
                    // none.
                    string prompt = TextOf(request["messages"].AsArray().Last(m => (string)m["role"] == "user"));
                    var message = new JsonObject { ["role"] = "assistant", ["content"] = "You asked: " + prompt };
                    if (request["tools"] is JsonArray tools && tools.Count > 0)
                    {
                        message["tool_calls"] = new JsonArray(new JsonObject
                        {
                            ["id"] = "call_1",
                            ["type"] = "function",
                            ["function"] = new JsonObject
                            {
                                ["name"] = (string)tools[0]["function"]["name"],
                                ["arguments"] = new JsonObject { ["question"] = prompt }.ToJsonString()
                            }
                        });
                    }
                    var answer = new JsonObject
                    {
                        ["id"] = "chatcmpl-1",
                        ["object"] = "chat.completion",
                        ["created"] = 0,
                        ["model"] = (string)request["model"],
                        ["choices"] = new JsonArray(new JsonObject
                        {
                            ["index"] = 0,
                            ["message"] = message,
                            ["finish_reason"] = message["tool_calls"] == null ? "stop" : "tool_calls"
                        }),
                        ["usage"] = new JsonObject { ["prompt_tokens"] = 1, ["completion_tokens"] = 1, ["total_tokens"] = 2 }
                    };

                    byte[] bytes = Encoding.UTF8.GetBytes(answer.ToJsonString());
                    context.Response.ContentType = "application/json";
                    // The length comes from the encoded byte count, not the string length, because
                    // UTF-8 can use several bytes per character.
                    context.Response.ContentLength64 = bytes.Length;
                    context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                    context.Response.Close();
                }
            }

            public void Dispose()
            {
                _listener.Stop();
                _listener.Close();
            }
        }
    }
}
