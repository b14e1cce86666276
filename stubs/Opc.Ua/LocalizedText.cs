// Stand-in for the OPC UA SDK: human-readable text of a node.
namespace Opc.Ua
{
    /// <summary>A text meant for people, such as a node's display name (the stand-in has no locales).</summary>
    public class LocalizedText
    {
        public LocalizedText(string text)
        {
            Text = text;
        }

        public string Text { get; }

        public override string ToString() => Text;
    }
}
