/*
 * Detects a local game install through the Steam registry key and writes a game-state integration
 * config there, then turns the JSON state updates the game posts back into a CsGoStructure for the
 * local player. The constructor writes the config; each SetGameInfo call then parses one JSON
 * update and, if no watcher is running, starts a background loop. That loop polls for the game
 * process every three seconds and resets the shared state once the process is gone. CsGoInfo and
 * preRound are shared between callers of SetGameInfo and that loop.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Win32;
using Newtonsoft.Json.Linq;
// ReSharper disable StringIndexOfIsCultureSpecific.1

namespace CAMV2.Hardware.Detect
{
    public class CsGoDetector
    {
        public event Action CloseGameEvent;

        private bool _isCsgoRunning;

        public bool IsCsgoRunning
        {
            get => _isCsgoRunning;
            set
            {
                _isCsgoRunning = value;
                // Fires on every assignment of false, even if the value was already false.
                if (CloseGameEvent is not null && !value)
                    CloseGameEvent();
            }
        }

        public CsGoStructure CsGoInfo = new()
        {
            PlayerData = new Player()
        };

        /// <summary>
        /// -1 means no round has been seen yet, so the first update always resets CsGoInfo, even
        /// for round 0.
        /// </summary>
        public int preRound = -1;

        public CsGoDetector()
        {
            SetCsGoConfiguration();
        }

        void SetCsGoConfiguration()
        {
            var steamKey = Registry.CurrentUser.OpenSubKey(@"Software\Valve\Steam");

            if (steamKey is not null)
            {
                var steamPath = steamKey.GetValue("SourceModInstallPath");
                if (steamPath is null) return;
                var path = steamPath.ToString();
                // Keeps everything before "steamapps\", which is the Steam root, with its trailing
                // backslash.
                path = path.Substring(0, path.IndexOf("steamapps\\"));

                if (Directory.Exists(path + @"steamapps\common\Counter-Strike Global Offensive\csgo\cfg\"))
                {
                    WriteConfigurationToCsgoPath(path + @"steamapps\common\Counter-Strike Global Offensive\csgo\cfg\",
                        "gamestate_integration_observerspectator.cfg");
                }
                else
                {
                    // Used when the game is not in the default library: each BaseInstallFolder
                    // entry in config.vdf names another library root to try.
                    if (File.Exists(path + @"config\config.vdf"))
                    {
                        var configurationLines = File.ReadAllLines(path + @"\config\config.vdf");
                        for (var i = 0; i < configurationLines.Length; i++)
                        {
                            if (configurationLines[i].Contains("BaseInstallFolder"))
                            {
                                // Whitespace before each quote becomes one space, then the line is
                                // split into at most three parts. For example, a tab-indented line
                                // "BaseInstallFolder_1" "D:\\Games" becomes ["",
                                // "\"BaseInstallFolder_1\"", "\"D:\\\\Games\""], so temp[2] holds
                                // the quoted path.
                                var temp = Regex.Replace(configurationLines[i].TrimEnd(), @"\s+(?="")", " ").Split(new[] { ' ' }, 3);
                                if (temp[2] is not null)
                                {
                                    // Strips the quotes, turns the escaped double backslashes into
                                    // single ones and adds a trailing backslash, giving D:\Games\
                                    // in the example above.
                                    var ponthPath = temp[2].TrimEnd('"').TrimStart('"').Replace(@"\\", @"\") + @"\";
                                    if (Directory.Exists(ponthPath + @"steamapps\common\Counter-Strike Global Offensive\csgo\cfg\"))
                                    {
                                        WriteConfigurationToCsgoPath(
                                            ponthPath + @"steamapps\common\Counter-Strike Global Offensive\csgo\cfg\",
                                            "gamestate_integration_observerspectator.cfg");
                                        // Stops at the first library that has the game's cfg
                                        // folder.
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }

                steamKey.Close();
            }
        }

        void WriteConfigurationToCsgoPath(string csgoPath, string configurationFileName)
        {
            var configurationDir = csgoPath + configurationFileName;
            // An existing file is left as it is, so it is never overwritten.
            if (File.Exists(configurationDir) == false)
            {
                var streamWriter = new StreamWriter(configurationDir);
                // The config asks the game to send provider, map, round, player and all-player
                // data to a local HTTP endpoint on port 9143.
                streamWriter.WriteLine(
                    "\"Observer All Players v.1\"\r\n{\r\n \"uri\" \"http://127.0.0.1:9143/GetCsGoInfo\"\r\n \"timeout\" \"5.0\"\r\n \"buffer\"  \"0.1\"\r\n \"throttle\" \"0.1\"\r\n \"heartbeat\" \"30.0\"\r\n \"auth\"\r\n {\r\n   \"token\" \"YOUR_AUTH_TOKEN\"\r\n }\r\n \"data\"\r\n {\r\n   \"provider\"            \"1\"\r\n   \"map\"                 \"1\"\r\n   \"round\"               \"1\"\r\n   \"player_id\"           \"1\"\r\n   \"allplayers_id\"       \"1\"\r\n   \"player_state\"        \"1\"\r\n   \"allplayers_state\"    \"1\"\r\n   \"allplayers_match_stats\"  \"1\"\r\n   \"allplayers_weapons\"  \"1\"\r\n }\r\n}");
                streamWriter.Close();
            }
        }

        void InitialGameData(dynamic gameData)
        {
            // A change in the round number replaces CsGoInfo with a fresh structure, so each
            // round's data starts empty.
            if ((int)gameData.map.round != preRound)
            {
                CsGoInfo = new CsGoStructure
                {
                    PlayerData = new Player()
                };
                preRound = (int)gameData.map.round;
            }
        }

        public void SetGameInfo(string gameInfoString)
        {
            // Starts the process watcher only when none has marked the game as running.
            if (IsCsgoRunning == false)
                Task.Run(() => DetectLeftCsgo());
            dynamic gameData = JObject.Parse(gameInfoString);
            // Only updates where the provider's steamid equals the observed player's steamid are
            // used.
            if (gameData.map != null && gameData.provider.steamid == gameData.player.steamid)
            {
                InitialGameData(gameData);
                // Once the bomb is planted, the flag is set and later updates skip SetPlayerData
                // until a round change replaces CsGoInfo.
                if (gameData.round.bomb != null && gameData.round.bomb == "planted" &&
                    CsGoInfo.IsC4BombSetup == false)
                {
                    CsGoInfo.IsC4BombSetup = true;
                }
                else if (gameData.map != null && CsGoInfo.IsC4BombSetup == false)
                {
                    SetPlayerData(gameData);
                }
            }
        }

        void DetectLeftCsgo()
        {
            IsCsgoRunning = true;
            while (true)
            {
                var csgoProcesses = Process.GetProcessesByName("csgo");
                if (csgoProcesses.Length == 0)
                {
                    preRound = -1;
                    // Runs before CsGoInfo is replaced, so CloseGameEvent handlers can still read
                    // the last data.
                    IsCsgoRunning = false;
                    CsGoInfo = new CsGoStructure();
                    break;
                }

                Thread.Sleep(3000);
            }
        }

        void SetPlayerData(dynamic gameData)
        {
            CsGoInfo.AccountSteamID = (string)gameData.provider.steamid;
            CsGoInfo.PlayerData.SteamId = (string)gameData.player.steamid;
            CsGoInfo.PlayerData.UserName = (string)gameData.player.name;
            CsGoInfo.PlayerData.Team = (string)gameData.player.team;
            CsGoInfo.PlayerData.Activity = (string)gameData.player.activity;
            var p = gameData.player.state;
            // state can be absent from an update, and then only the identity fields above are
            // refreshed.
            if (p != null)
            {
                CsGoInfo.PlayerData.Health = (int)p.health;
                CsGoInfo.PlayerData.Armor = (int)p.armor;
                CsGoInfo.PlayerData.Helmet = (bool)p.helmet;

                CsGoInfo.PlayerData.Flashed = (int)p.flashed;
                CsGoInfo.PlayerData.Smoked = (int)p.smoked;
                CsGoInfo.PlayerData.Burning = (int)p.burning;
                CsGoInfo.PlayerData.Money = (int)p.money;
                CsGoInfo.PlayerData.RoundKills = (int)p.round_kills;
                CsGoInfo.PlayerData.RoundKillhs = (int)p.round_killhs;

                // True when any of the flashed, burning or smoked values is non-zero.
                CsGoInfo.PlayerData.IsGrenadeOn = p.flashed != 0 || p.burning != 0 || p.smoked != 0;
            }
        }
    }
}
