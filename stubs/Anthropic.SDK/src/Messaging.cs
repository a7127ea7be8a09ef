// Stand-in for the Anthropic.SDK library's message types (Anthropic.SDK.Messaging): the members
// its callers use, each able to write itself as, or be read from, Messages API JSON.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace Anthropic.SDK.Messaging
{
    public enum RoleType
    {
        User,
        Assistant
    }

    public enum SourceType
    {
        base64,
        url
    }

    public abstract class ContentBase
    {
        internal abstract JsonObject ToJson();

        internal static ContentBase FromJson(JsonNode node)
        {
            switch ((string)node["type"])
            {
                case "text":
                    return new TextContent { Text = (string)node["text"] };
                case "tool_use":
                    return new ToolUseContent { Id = (string)node["id"], Name = (string)node["name"], Input = node["input"]?.DeepClone() };
                default:
                    return new UnknownContent { Json = node.DeepClone() };
            }
        }
    }

    public class TextContent : ContentBase
    {
        public string Text { get; set; }

        internal override JsonObject ToJson() => new JsonObject { ["type"] = "text", ["text"] = Text };
    }

    public class ImageSource
    {
        public SourceType Type { get; set; }
        public string MediaType { get; set; }
        public string Data { get; set; }

        internal JsonObject ToJson() => new JsonObject { ["type"] = Type.ToString(), ["media_type"] = MediaType, ["data"] = Data };
    }

    public class DocumentSource : ImageSource
    {
    }

    public class ImageContent : ContentBase
    {
        public ImageSource Source { get; set; }

        internal override JsonObject ToJson() => new JsonObject { ["type"] = "image", ["source"] = Source?.ToJson() };
    }

    public class DocumentContent : ContentBase
    {
        public DocumentSource Source { get; set; }
        public string Title { get; set; }

        internal override JsonObject ToJson()
        {
            var json = new JsonObject { ["type"] = "document", ["source"] = Source?.ToJson() };
            if (Title != null)
                json["title"] = Title;
            return json;
        }
    }

    public class ToolUseContent : ContentBase
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public JsonNode Input { get; set; }

        internal override JsonObject ToJson() => new JsonObject
        {
            ["type"] = "tool_use",
            ["id"] = Id,
            ["name"] = Name,
            ["input"] = Input?.DeepClone() ?? new JsonObject()
        };
    }

    public class ToolResultContent : ContentBase
    {
        public string ToolUseId { get; set; }
        public List<ContentBase> Content { get; set; }
        public bool? IsError { get; set; }

        internal override JsonObject ToJson()
        {
            var json = new JsonObject
            {
                ["type"] = "tool_result",
                ["tool_use_id"] = ToolUseId,
                ["content"] = new JsonArray((Content ?? new List<ContentBase>()).Select(c => (JsonNode)c.ToJson()).ToArray())
            };
            if (IsError.HasValue)
                json["is_error"] = IsError.Value;
            return json;
        }
    }

    /// <summary>A content block of a kind the callers do not read; kept as sent.</summary>
    internal class UnknownContent : ContentBase
    {
        public JsonNode Json { get; set; }

        internal override JsonObject ToJson() => Json?.DeepClone() as JsonObject ?? new JsonObject();
    }

    public class Message
    {
        public Message()
        {
        }

        public Message(RoleType role, string text)
        {
            Role = role;
            Content = new List<ContentBase> { new TextContent { Text = text } };
        }

        public RoleType Role { get; set; }
        public List<ContentBase> Content { get; set; }

        internal JsonObject ToJson() => new JsonObject
        {
            ["role"] = Role == RoleType.User ? "user" : "assistant",
            ["content"] = new JsonArray((Content ?? new List<ContentBase>()).Select(c => (JsonNode)c.ToJson()).ToArray())
        };
    }

    public class SystemMessage
    {
        public SystemMessage(string text)
        {
            Text = text;
        }

        public string Text { get; set; }

        internal JsonObject ToJson() => new JsonObject { ["type"] = "text", ["text"] = Text };
    }

    public class MessageParameters
    {
        public List<Message> Messages { get; set; }
        public string Model { get; set; }
        public int MaxTokens { get; set; }
        public bool Stream { get; set; }
        public List<SystemMessage> System { get; set; }
        public List<Common.Tool> Tools { get; set; }

        internal JsonObject ToJson()
        {
            var json = new JsonObject
            {
                ["model"] = Model,
                ["max_tokens"] = MaxTokens,
                ["messages"] = new JsonArray((Messages ?? new List<Message>()).Select(m => (JsonNode)m.ToJson()).ToArray()),
                ["stream"] = Stream
            };
            if (System != null)
                json["system"] = new JsonArray(System.Select(s => (JsonNode)s.ToJson()).ToArray());
            if (Tools != null)
                json["tools"] = new JsonArray(Tools.Select(t => (JsonNode)t.ToJson()).ToArray());
            return json;
        }
    }

    public class MessageResponse
    {
        public List<ContentBase> Content { get; set; } = new List<ContentBase>();

        /// <summary>
        /// Only the content array of the reply is read. The id, model, stop reason and usage that
        /// the library's MessageResponse carries stay unset here.
        /// </summary>
        internal static MessageResponse FromJson(JsonNode node) => new MessageResponse
        {
            Content = (node["content"] as JsonArray)?.Select(ContentBase.FromJson).ToList() ?? new List<ContentBase>()
        };
    }
}
