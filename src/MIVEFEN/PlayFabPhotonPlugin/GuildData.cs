/*
 * Plain serializable guild record; Count reads playerList, so it needs that array set.
 */
using System;

namespace MIVEFEN.PlayFabPhotonPlugin
{
[Serializable]
public struct GuildData
    {
        public PlayerGuildData[] playerList;
        public int lv;
        public int exp;
        public string leader;
        public bool isOpen;

		public int Count => playerList.Length;
    }
}
