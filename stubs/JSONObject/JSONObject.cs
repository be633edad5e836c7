// Stand-in for the global JSONObject class: AddField and ToString, handed on to System.Text.Json.
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;

public class JSONObject
{
    private readonly JsonObject fields = new JsonObject();

    public void AddField(string name, string value) => fields[name] = value;

    public void AddField(string name, int value) => fields[name] = value;

    public override string ToString() => fields.ToJsonString(new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping });
}
