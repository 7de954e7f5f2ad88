/// <summary>
/// Plain text fields describing one avatar, including its win and loss messages.
/// </summary>
public struct AvatarInfo {
    public string name;
    public string moto;
    public string age;
    public string origon;
    public string loseMsg;
    public string winMsg;
}
