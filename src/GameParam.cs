/// <summary>
/// Per-player round record, serialized to XML by GameParameter for GameDataRequest.
/// </summary>
public class GameParam
{
    public int playerID;
    public string username;
    public int roleID;
    public int score;
    public bool isPass;
    public GameParamType paramType;
}
