/// <summary>
/// Chat message handler whose OnReceive ignores every subcode and payload.
/// </summary>
public class ChatHandler : BaseHandler
{
    public override void OnReceive(int subcode, object value)
    {
    }
}
