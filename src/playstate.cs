/// <summary>
/// Enums used by gameplay: foot side and action, level kind, game and play state, and score or pass
/// parameters.
/// </summary>
public enum FootTypes
{
    Left = 0,
    Right,
}

public enum FootAction
{
    Brake = 0,
    KickOut,
    PullBack,
}

public enum LevelType
{
    DontBeLate,
    Work,
    Parkour
}

public enum GameState
{

    Playing,   //游戏中
    Pause,     //暂停
    Stop,      //退出游戏
}

public enum PlayState 
{
    Play,
    Stop
}

public enum GameParamType
{
    Score,
    Pass
}
