using System.Collections.Generic;

namespace Common
{
    public enum OperationCode { Login, Match, Role, SyncPosition, GameData, QuitRoom }

    public enum EventCode { Match, SyncPosition, GameData, QuitRoom }

    public enum ReqParamCode { Version, PlayerID, Username, RoleID, MatchCode, PlayerList, PlayerParam, GameParam }

    public enum ReturnCode { Success, Fail, NotChange }

    public enum MatchCode { Match, Cancel }

    /// <summary>
    /// One player as the server knows it; sent to every room member in the Match event as XML.
    /// </summary>
    public class PlayerData
    {
        public int PlayerID;
        public string Username;
        public int Role;
    }
}

namespace Common.Tools
{
    public static class DictTool
    {
        /// <summary>
        /// The value under key, or the type's default when the key is missing.
        /// </summary>
        public static TValue GetValue<TKey, TValue>(Dictionary<TKey, TValue> dict, TKey key)
        {
            TValue value;
            dict.TryGetValue(key, out value);
            return value;
        }
    }
}
