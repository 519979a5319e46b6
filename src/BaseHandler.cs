/// <summary>
/// Contract for message handlers that take a subcode and a payload.
/// </summary>
public abstract class BaseHandler
{
    public abstract void OnReceive(int subcode, object value);
}
