/// <summary>
/// Message ids for Window.OnSendMessage.
/// </summary>
public enum UIMsgID
{
    None
}
