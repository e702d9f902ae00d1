/*
 * Converts a mod's text grid into an EnemyShipAsset or a PlayerShipAsset ScriptableObject. Each
 * cell string has an optional [flags] prefix and a unit id with an optional |power. For enemies it
 * may also have a colon followed by comma-separated AI move segments. Both builders visit cells
 * from the highest y down, so coors and shipCellAssets stay index-aligned. Each cell's shadow
 * direction comes from its side of the default center. The enemy builder also turns the moves and
 * alerts strings into per-round arrays.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

namespace Mods
{
    public class ModShipAsset {
        /// <summary>
        /// Rows of cell strings; units[0] maps to the highest y. Rows may differ in length, and
        /// short rows are padded with '-' (unit -1). At least one row is needed, since Max on an
        /// empty sequence throws.
        /// </summary>
        public List<List<string>> units;
        /// <summary>
        /// Letters accepted in moves; any other character is dropped after upper-casing.
        /// </summary>
        static Dictionary<char, Moves> moveMapping = new Dictionary<char, Moves>{
            {'S', Moves.Null},
            {'U', Moves.Up},
            {'D', Moves.Down}
        };
        /// <summary>
        /// Letters accepted in alerts, Y for true and N for false; others are dropped.
        /// </summary>
        static Dictionary<char, bool> alertMapping = new Dictionary<char, bool>{
            {'Y', true},
            {'N', false}
        };
        public string moves = "";
        public string alerts = "";
        public string controller;
        public string modID;

        public string nameInMod;

        public EnemyShipAsset buildEnemyShipAsset() {
            EnemyShipAsset enemyAsset = ScriptableObject.CreateInstance<EnemyShipAsset>();
            enemyAsset.name = modID + "." + nameInMod;
            // The default center rounds down for even sizes, so a 4 x 3 grid gives (1, 1). A C
            // flag overrides ShipCenter, and the last flagged cell visited wins, but shadows still
            // use this default.
            int newWidth = units.Select(l => l.Count).Max(), newHeight = units.Count;
            int centerX = (newWidth - 1) / 2, centerY = (newHeight - 1) / 2;
            enemyAsset.Size = new Vector2Int(newWidth, newHeight);
            enemyAsset.coors = new List<Vector2Int>();
            enemyAsset.ShipCenter = new Vector2Int(centerX, centerY);

            enemyAsset.shipCellAssets = new List<EnemyShipCellAsset>();
            for (int y = newHeight - 1; y >= 0; y--) {
                for (int x = 0; x < newWidth; x++) {
                    enemyAsset.coors.Add(new Vector2Int(x, y));
                    // Out-of-range cells read as '-'. '@' becomes modID before '<AT>' becomes '@',
                    // so a literal '@' survives. The pattern splits "[C!]gun|2:W3,B1U" into flags
                    // "C!", id "gun|2" and moves "W3,B1U".
                    Match match = Regex.Match((x < units[newHeight - 1 - y].Count ? units[newHeight - 1 - y][x] : "-").Replace("@", modID).Replace("<AT>", "@"), @"^(?:\[(?<A>.*?)\])?(?<B>[^:]*)(?::(?<C>.*))?$");
                    string extraInfo = match.Groups["A"].Success ? match.Groups["A"].Value : "";
                    string id = match.Groups["B"].Success ? match.Groups["B"].Value : "";
                    string moveString = match.Groups["C"].Success ? match.Groups["C"].Value : "";
                    int unitId = -1;
                    int unitPower = 1;
                    if (extraInfo.ToUpper().Contains("C")) {
                        enemyAsset.ShipCenter = new Vector2Int(x, y);
                    }
                    // An empty id gives unit 0 and "-" gives -1. Any other id has its part before
                    // '|' resolved by ModUtils.FindIDInVanillaOrMod, and the part after becomes
                    // the power.
                    if (id == "")
                        unitId = 0;
                    else if (id == "-")
                        unitId = -1;
                    else {
                        if (id.Contains('|')) {
                            unitId = ModUtils.FindIDInVanillaOrMod(id.Split('|')[0].Trim(), modID);
                            // TryParse writes 0 on failure, so the power is reset to 1 for text
                            // like "gun|x".
                            if (!int.TryParse(id.Split('|')[1].Trim(), out unitPower))
                                unitPower = 1;
                        } else {
                            unitId = ModUtils.FindIDInVanillaOrMod(id, modID);
                        }
                    }
                    
                    // Each comma segment becomes one AIPower, so an empty move string still yields
                    // one AIPower with no powers. Each [WBO]*[1-9] run is a power valued by its
                    // digit. The color is set by O, then B, then W, with purple as the default:
                    // "WB3" is blue 3 and "BO2" is purple 2. Only an uppercase U in the raw
                    // segment sets useSkill, while power letters match in either case.
                    List<AIPower> moveList = new List<AIPower>();
                    foreach (string s in moveString.Split(',')) {
                        moveList.Add(new AIPower(Regex.Matches(s.ToUpper(), @"[WBO]*[1-9]").Select(match => {
                            string move = match.Value;
                            PowerColor color = PowerColor.Purple;
                            if (move.Contains("W"))
                                color = PowerColor.White;
                            if (move.Contains("B"))
                                color = PowerColor.Blue;
                            if (move.Contains("O"))
                                color = PowerColor.Purple;
                            return new AIPowerData(move[move.Length - 1] - '0', color);
                        }).ToList()) {
                            useSkill = s.Contains("U")
                        });
                    }
                    // Encodes the cell's side of the default center as 3*sx + sy, with each sign
                    // in -1..1, which gives nine distinct values. With center (2, 1), cell (0, 0)
                    // gives -3 - 1 = -4, LeftUp.
                    int sign = 3 * Math.Sign(x.CompareTo(centerX)) + Math.Sign(y.CompareTo(centerY));
                    ShadowDir shadow;
                    switch (sign) {
                        case -4: shadow = ShadowDir.LeftUp; break;
                        case -3: shadow = ShadowDir.Up; break;
                        case -2: shadow = ShadowDir.RightUp; break;
                        case -1: shadow = ShadowDir.Left; break;
                        case 0: shadow = ShadowDir.Center; break;
                        case 1: shadow = ShadowDir.Right; break;
                        case 2: shadow = ShadowDir.LeftDown; break;
                        case 3: shadow = ShadowDir.Down; break;
                        case 4: shadow = ShadowDir.RightDown; break;
                        default: shadow = ShadowDir.Center; break;
                    }
                    EnemyShipCellAsset asset = new EnemyShipCellAsset(unitId, unitPower, shadow, moveList, 0);
                    // A '!' flag marks the cell for preview loading.
                    asset.loadPreview = extraInfo.Contains("!");
                    enemyAsset.shipCellAssets.Add(asset);
                }
            }
            enemyAsset.controller = controller;
            // Moves and alerts keep only their mapped letters, and each array's length sets its
            // round count: "sUx d" gives Null, Up, Down and moveRound 3.
            enemyAsset.moves = moves.ToUpper().Where(c => moveMapping.ContainsKey(c)).Select(c => moveMapping[c]).ToArray();
            enemyAsset.moveRound = enemyAsset.moves.Length;
            enemyAsset.notices = alerts.ToUpper().Where(c => alertMapping.ContainsKey(c)).Select(c => alertMapping[c]).ToArray();
            enemyAsset.noticeRound = enemyAsset.notices.Length;

            return enemyAsset;
        }

        public PlayerShipAsset buildPlayerShipAsset() {
            PlayerShipAsset playerAsset = ScriptableObject.CreateInstance<PlayerShipAsset>();
            playerAsset.name = modID + "." + nameInMod;
            int newWidth = units.Select(l => l.Count).Max(), newHeight = units.Count;
            // The player center rounds up for even sizes, so a 4 x 3 grid gives (2, 1) where the
            // enemy builder gives (1, 1).
            int centerX = newWidth / 2, centerY = newHeight / 2;
            playerAsset.Size = new Vector2Int(newWidth, newHeight);
            playerAsset.coors = new List<Vector2Int>();
            playerAsset.ShipCenter = new Vector2Int(centerX, centerY);

            playerAsset.shipCellAssets = new List<PlayerShipCellAsset>();
            for (int y = newHeight - 1; y >= 0; y--) {
                for (int x = 0; x < newWidth; x++) {
                    playerAsset.coors.Add(new Vector2Int(x, y));
                    // Columns are mirrored: text column 0 becomes x = newWidth - 1, so the padding
                    // for short rows falls at the low x values.
                    Match match = Regex.Match((newWidth - 1 - x < units[newHeight - 1 - y].Count ? units[newHeight - 1 - y][newWidth - 1 - x] : "-").Replace("@", modID).Replace("<AT>", "@"), @"^(?:\[(?<A>.*?)\])?(?<B>[^:]*)(?::(?<C>.*))?$");
                    string extraInfo = match.Groups["A"].Success ? match.Groups["A"].Value : "";
                    string id = match.Groups["B"].Success ? match.Groups["B"].Value : "";
                    int unitId = -1;
                    int unitPower = 1;
                    // A flagged center uses the mirrored x.
                    if (extraInfo.ToUpper().Contains("C")) {
                        playerAsset.ShipCenter = new Vector2Int(x, y);
                    }
                    if (id == "")
                        unitId = 0;
                    else if (id == "-")
                        unitId = -1;
                    else {
                        if (id.Contains('|')) {
                            unitId = ModUtils.FindIDInVanillaOrMod(id.Split('|')[0].Trim(), modID);
                            if (!int.TryParse(id.Split('|')[1].Trim(), out unitPower))
                                unitPower = 1;
                        } else {
                            unitId = ModUtils.FindIDInVanillaOrMod(id, modID);
                        }
                    }
                    int sign = 3 * Math.Sign(x.CompareTo(centerX)) + Math.Sign(y.CompareTo(centerY));
                    ShadowDir shadow;
                    switch (sign) {
                        case -4: shadow = ShadowDir.LeftUp; break;
                        case -3: shadow = ShadowDir.Up; break;
                        case -2: shadow = ShadowDir.RightUp; break;
                        case -1: shadow = ShadowDir.Left; break;
                        case 0: shadow = ShadowDir.Center; break;
                        case 1: shadow = ShadowDir.Right; break;
                        case 2: shadow = ShadowDir.LeftDown; break;
                        case 3: shadow = ShadowDir.Down; break;
                        case 4: shadow = ShadowDir.RightDown; break;
                        default: shadow = ShadowDir.Center; break;
                    }
                    PlayerShipCellAsset asset = new PlayerShipCellAsset(unitId, unitPower, shadow, "");
                    playerAsset.shipCellAssets.Add(asset);
                }
            }
            return playerAsset;
        }
    }
}
