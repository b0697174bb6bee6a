public class LabeledMessage : MessageBase
{
    public string Label;

    public LabeledMessage(uint type, string label) : base(type)
    {
        this.Label = label;
    }
}
