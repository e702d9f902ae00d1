using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using DG.Tweening;
using Lean.Localization;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.Rendering.Universal;
using UnityEngine.UI;

namespace Utils
{
    /// <summary>
    /// Shared helpers: seeded and unseeded draws, weighted picks, pooled object creation, time
    /// formatting, seeds and small transform/UI utilities. The list, string and Transform helpers
    /// are extension methods, so they can be called either way.
    /// </summary>
    public static class UtilsClass
    {
        /// <summary>
        /// Scale that mirrors an object on x only.
        /// </summary>
        public static readonly Vector3 oneXnega = new Vector3(-1f, 1f, 1f);

        /// <summary>
        /// Digits and capitals, the characters a seed is written in (the seed field keeps only these).
        /// </summary>
        private const string seedChars = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ";

        /// <summary>
        /// Unseeded generator for cosmetic draws; it never touches the run's keyed states.
        /// </summary>
        private static readonly System.Random systemRandom = new System.Random();

        #region Seeded draws

        /// <summary>
        /// Keyed draw in [0, 1): each call advances the key's state in the current run
        /// (WantedProcess.GetStateByKey: state_dic out of battle, BattleTempData.battle_states in
        /// battle), so a run replays from its seed. The state is mixed (SplitMix64) because
        /// consecutive states must still give unrelated draws. False without a key or a run: the
        /// draw is then unseeded.
        /// </summary>
        private static bool TryGetKeyedValue(string key, out double value)
        {
            value = 0;
            if (key == null)
            {
                return false;
            }
            WantedProcess wantedProcess = Singleton<WantedManager>.Instance().wantedProcess;
            if (wantedProcess == null)
            {
                return false;
            }
            ulong z = (ulong)(uint)wantedProcess.GetStateByKey(key) + 0x9E3779B97F4A7C15UL;
            z = (z ^ (z >> 30)) * 0xBF58476D1CE4E5B9UL;
            z = (z ^ (z >> 27)) * 0x94D049BB133111EBUL;
            z ^= z >> 31;
            value = (z >> 11) * (1.0 / (1UL << 53));
            return true;
        }

        /// <summary>
        /// Integer in [min, max), as UnityEngine.Random.Range: min when both are equal, and
        /// (max, min] when max is below min.
        /// </summary>
        public static int RandomRange(int min, int max, string key = null)
        {
            if (!TryGetKeyedValue(key, out double value))
            {
                return UnityEngine.Random.Range(min, max);
            }
            if (min == max)
            {
                return min;
            }
            if (max < min)
            {
                return max + 1 + (int)(value * (min - max));
            }
            return min + (int)(value * (max - min));
        }

        /// <summary>
        /// Float in [min, max].
        /// </summary>
        public static float RandomRange(float min, float max, string key = null)
        {
            if (!TryGetKeyedValue(key, out double value))
            {
                return UnityEngine.Random.Range(min, max);
            }
            return min + (float)(value * (max - min));
        }

        /// <summary>
        /// One element drawn from the list, or default when it is empty.
        /// </summary>
        public static T GetRandom<T>(this List<T> list, string key = null)
        {
            if (list.Count == 0)
            {
                return default(T);
            }
            return list[RandomRange(0, list.Count, key)];
        }

        /// <summary>
        /// Up to num different elements of the list, in the order drawn; the list is not changed.
        /// </summary>
        public static List<T> RandomValues<T>(this List<T> list, int num, string key = null)
        {
            List<T> pool = new List<T>(list);
            List<T> result = new List<T>();
            while (result.Count < num && pool.Count > 0)
            {
                int index = RandomRange(0, pool.Count, key);
                result.Add(pool[index]);
                pool.RemoveAt(index);
            }
            return result;
        }

        /// <summary>
        /// Shuffles the list in place (Fisher-Yates).
        /// </summary>
        public static void ShuffleList<T>(this List<T> list, string key = null)
        {
            for (int i = list.Count - 1; i > 0; i--)
            {
                int j = RandomRange(0, i + 1, key);
                T temp = list[i];
                list[i] = list[j];
                list[j] = temp;
            }
        }

        /// <summary>
        /// Shuffles a deck of power or colour cores in place.
        /// </summary>
        public static void ShuffleListPowerSystem<T>(List<T> list, string key)
        {
            ShuffleList(list, key);
        }

        /// <summary>
        /// One key drawn with its weight; default when nothing has a positive weight.
        /// </summary>
        public static T CaculateWeight<T>(Dictionary<T, int> dic, string key = null)
        {
            int total = 0;
            foreach (var item in dic)
            {
                if (item.Value > 0)
                {
                    total += item.Value;
                }
            }
            if (total <= 0)
            {
                return default(T);
            }
            int rand = RandomRange(0, total, key);
            int current = 0;
            foreach (var item in dic)
            {
                if (item.Value <= 0)
                {
                    continue;
                }
                current += item.Value;
                if (rand < current)
                {
                    return item.Key;
                }
            }
            return default(T);
        }

        /// <summary>
        /// Up to num different keys drawn by weight; the dictionary is not changed.
        /// </summary>
        public static List<T> CaculateWeight<T>(Dictionary<T, int> dic, int num, string key = null)
        {
            List<T> result = new List<T>();
            CaculateWeight(dic, result, num, key);
            return result;
        }

        /// <summary>
        /// Clears result and fills it with up to num different keys drawn by weight.
        /// </summary>
        public static void CaculateWeight<T>(Dictionary<T, int> dic, List<T> result, int num, string key = null)
        {
            result.Clear();
            Dictionary<T, int> pool = new Dictionary<T, int>(dic);
            while (result.Count < num && pool.Count > 0)
            {
                int total = 0;
                foreach (var item in pool)
                {
                    if (item.Value > 0)
                    {
                        total += item.Value;
                    }
                }
                if (total <= 0)
                {
                    break;
                }
                T value = CaculateWeight(pool, key);
                result.Add(value);
                pool.Remove(value);
            }
        }

        /// <summary>
        /// Combinations of num values in [min, max] that add up to total, each sorted ascending when
        /// sort is set (as the cores are); at most maxCount of them, drawn at random when there are
        /// more.
        /// </summary>
        public static List<List<int>> RandomNumByRangeAndTotalAndNum(int min, int max, int total, int num, int maxCount, bool sort, string key = null)
        {
            List<List<int>> all = new List<List<int>>();
            FillCombinations(all, new List<int>(), min, max, total, num, sort);
            if (all.Count > maxCount)
            {
                all = all.RandomValues(maxCount, key);
            }
            return all;
        }

        private static void FillCombinations(List<List<int>> result, List<int> current, int min, int max, int rest, int num, bool sort)
        {
            if (current.Count == num)
            {
                if (rest == 0)
                {
                    result.Add(new List<int>(current));
                }
                return;
            }
            int left = num - current.Count;
            int start = sort && current.Count > 0 ? Math.Max(min, current[current.Count - 1]) : min;
            for (int value = start; value <= max; value++)
            {
                int after = left - 1;
                // What is left must still fit the remaining values.
                if (rest - value < after * (sort ? value : min) || rest - value > after * max)
                {
                    continue;
                }
                current.Add(value);
                FillCombinations(result, current, min, max, rest - value, num, sort);
                current.RemoveAt(current.Count - 1);
            }
        }

        #endregion

        #region Unseeded draws

        /// <summary>
        /// Unseeded integer in [min, max), for cosmetics only.
        /// </summary>
        public static int SystemRandom(int min, int max)
        {
            if (max <= min)
            {
                return min;
            }
            return systemRandom.Next(min, max);
        }

        /// <summary>
        /// Unseeded float in [min, max], for cosmetics only.
        /// </summary>
        public static float SystemRandom(float min, float max)
        {
            return min + (float)systemRandom.NextDouble() * (max - min);
        }

        public static bool SystemRandomBool()
        {
            return systemRandom.Next(2) == 0;
        }

        /// <summary>
        /// Unseeded pick, or default for an empty list.
        /// </summary>
        public static T SystemGetRandom<T>(this List<T> list)
        {
            if (list.Count == 0)
            {
                return default(T);
            }
            return list[SystemRandom(0, list.Count)];
        }

        #endregion

        #region Lists

        /// <summary>
        /// Removes every element for which action returns true.
        /// </summary>
        public static void ListRemoveByAction<T>(this List<T> list, Func<T, bool> action)
        {
            list.RemoveAll(item => action(item));
        }

        /// <summary>
        /// Runs the action on each element of a copy of the list, so the action may remove elements.
        /// </summary>
        public static void ListRemoveAction<T>(this List<T> list, Action<T> action)
        {
            foreach (T item in new List<T>(list))
            {
                action(item);
            }
        }

        /// <summary>
        /// True when the value is one of the given values.
        /// </summary>
        public static bool ContainsIn<T>(this T value, params T[] values)
        {
            return Array.IndexOf(values, value) >= 0;
        }

        /// <summary>
        /// Removes null entries, destroyed Unity objects included.
        /// </summary>
        public static void RemoveNull<T>(List<T> list)
        {
            list.RemoveAll(item => item == null || (item is UnityEngine.Object unityObject && unityObject == null));
        }

        /// <summary>
        /// The inner lists joined in order.
        /// </summary>
        public static List<T> ListListToList<T>(this List<List<T>> lists)
        {
            List<T> result = new List<T>();
            foreach (var list in lists)
            {
                result.AddRange(list);
            }
            return result;
        }

        public static void Swap<T>(ref T a, ref T b)
        {
            T temp = a;
            a = b;
            b = temp;
        }

        /// <summary>
        /// Deep copy through JSON, so lists are not shared; [JsonIgnore] members start empty.
        /// </summary>
        public static T Clone<T>(T obj)
        {
            return LitJson.JsonMapper.ToObject<T>(LitJson.JsonMapper.ToJson(obj));
        }

        #endregion

        #region Pooled creation

        /// <summary>
        /// Reuses the first inactive object of the list, or loads a new one under father and adds
        /// it to the list; the object is activated and the callback runs on it.
        /// </summary>
        public static T CreateResourcesByLowUse<T>(List<T> list, Transform father, string path, UnityAction<T> callback = null) where T : Component
        {
            T result = null;
            foreach (var item in list)
            {
                if (item != null && !item.gameObject.activeSelf)
                {
                    result = item;
                    break;
                }
            }
            if (result == null)
            {
                result = Singleton<ResourcesManager>.Instance().Load<GameObject>(path, father).GetComponent<T>();
                list.Add(result);
            }
            result.gameObject.SetActive(true);
            if (callback != null)
            {
                callback(result);
            }
            return result;
        }

        /// <summary>
        /// Same as CreateResourcesByLowUse for plain GameObjects.
        /// </summary>
        public static GameObject CreateGameObjectByLowUse(List<GameObject> list, Transform father, string path)
        {
            GameObject result = null;
            foreach (var item in list)
            {
                if (item != null && !item.activeSelf)
                {
                    result = item;
                    break;
                }
            }
            if (result == null)
            {
                result = Singleton<ResourcesManager>.Instance().Load<GameObject>(path, father);
                list.Add(result);
            }
            result.SetActive(true);
            return result;
        }

        #endregion

        #region Transforms and UI

        public static void HideChildren(Transform father)
        {
            foreach (Transform child in father)
            {
                child.gameObject.SetActive(false);
            }
        }

        public static void DeleteChildren(this Transform father)
        {
            foreach (Transform child in father)
            {
                UnityEngine.Object.Destroy(child.gameObject);
            }
        }

        public static void DeleteChildrenImmediate(Transform father)
        {
            for (int i = father.childCount - 1; i >= 0; i--)
            {
                UnityEngine.Object.DestroyImmediate(father.GetChild(i).gameObject);
            }
        }

        /// <summary>
        /// True when father is child itself or one of its parents.
        /// </summary>
        public static bool CheckFahter(Transform child, Transform father)
        {
            Transform current = child;
            while (current != null)
            {
                if (current == father)
                {
                    return true;
                }
                current = current.parent;
            }
            return false;
        }

        /// <summary>
        /// True when the transform or one of its parents is on the named layer.
        /// </summary>
        public static bool CheckFahterHasLayer(Transform child, string layerName)
        {
            int layer = LayerMask.NameToLayer(layerName);
            Transform current = child;
            while (current != null)
            {
                if (current.gameObject.layer == layer)
                {
                    return true;
                }
                current = current.parent;
            }
            return false;
        }

        public static void SetEventTrigger(EventTriggerType type, EventTrigger eventTrigger, UnityAction<BaseEventData> action)
        {
            EventTrigger.Entry entry = new EventTrigger.Entry();
            entry.eventID = type;
            entry.callback.AddListener(action);
            eventTrigger.triggers.Add(entry);
        }

        public static void SetStraightLineRenderPos(LineRenderer lineRenderer, Vector3 start, Vector3 end)
        {
            lineRenderer.positionCount = 2;
            lineRenderer.SetPosition(0, start);
            lineRenderer.SetPosition(1, end);
        }

        /// <summary>
        /// Restarts a looping scale pulse from start to end.
        /// </summary>
        public static void UIRestartScale(Transform target, ref Tween tween, float startScale, float endScale, float time, Ease ease, float delay)
        {
            if (tween != null)
            {
                tween.Kill();
            }
            target.localScale = Vector3.one * startScale;
            tween = target.DOScale(endScale, time).SetEase(ease).SetDelay(delay).SetLoops(-1, LoopType.Restart);
        }

        /// <summary>
        /// Restarts a looping colour pulse from start to end.
        /// </summary>
        public static void UIRestartColor(Image target, ref Tween tween, Color startColor, Color endColor, float time, Ease ease, float delay)
        {
            if (tween != null)
            {
                tween.Kill();
            }
            target.color = startColor;
            tween = target.DOColor(endColor, time).SetEase(ease).SetDelay(delay).SetLoops(-1, LoopType.Restart);
        }

        /// <summary>
        /// Colour from 0-255 channels.
        /// </summary>
        public static Color GetColor255(float r, float g, float b, float a = 255f)
        {
            return new Color(r / 255f, g / 255f, b / 255f, a / 255f);
        }

        /// <summary>
        /// Flashes the chromatic aberration of the global volume to intensity and fades it out over
        /// time.
        /// </summary>
        public static void PostProcessingChromaticAberration(float intensity, float time)
        {
            if (Define.volume.profile.TryGet(out UnityEngine.Rendering.Universal.ChromaticAberration chromatic))
            {
                chromatic.intensity.value = intensity;
                DOTween.To(() => chromatic.intensity.value, value => chromatic.intensity.value = value, 0f, time);
            }
        }

        /// <summary>
        /// The sorting layers a 2D light lights (kept by the light in m_ApplyToSortingLayers).
        /// </summary>
        public static int[] GetLayers(Light2D light)
        {
            return (int[])typeof(Light2D).GetField("m_ApplyToSortingLayers", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(light);
        }

        public static void SetLayers(Light2D light, int[] layers)
        {
            typeof(Light2D).GetField("m_ApplyToSortingLayers", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(light, layers);
        }

        #endregion

        #region Pointer

        public static Vector3 GetMouseWorldPosition()
        {
            Vector3 position = Singleton<UIManager>.Instance().mainCamera.ScreenToWorldPoint(Pointer.current.position.ReadValue());
            position.z = 0f;
            return position;
        }

        public static Vector3 GetMouseWorldPositionSelfZ(float z)
        {
            Vector3 position = Singleton<UIManager>.Instance().mainCamera.ScreenToWorldPoint(Mouse.current.position.ReadValue());
            position.z = z;
            return position;
        }

        public static Vector3 GetPointerWorldPositionSelfZ(float z)
        {
            Vector3 position = Singleton<UIManager>.Instance().mainCamera.ScreenToWorldPoint(Pointer.current.position.ReadValue());
            position.z = z;
            return position;
        }

        #endregion

        #region Time

        /// <summary>
        /// Adds seconds and carries them into minutes and hours.
        /// </summary>
        public static void TimeAdd(ref int hour, ref int minute, ref int second, float addSecond)
        {
            TimeSet(ref hour, ref minute, ref second, GetTimeToSecond(hour, minute, second) + addSecond);
        }

        public static void TimeSet(ref int hour, ref int minute, ref int second, float totalSecond)
        {
            int total = (int)totalSecond;
            hour = total / 3600;
            minute = total % 3600 / 60;
            second = total % 60;
        }

        public static float GetTimeToSecond(int hour, int minute, int second)
        {
            return hour * 3600f + minute * 60f + second;
        }

        /// <summary>
        /// "H:MM:SS".
        /// </summary>
        public static string TimeToString(int hour, int minute, int second)
        {
            return string.Format("{0}:{1:D2}:{2:D2}", hour, minute, second);
        }

        /// <summary>
        /// Now, in the form the history folders start with ('^' for ':', which paths refuse).
        /// </summary>
        public static string CurrentTime()
        {
            return DateTime.Now.ToString("yyyy-MM-dd HH^mm^ss", System.Globalization.CultureInfo.InvariantCulture);
        }

        #endregion

        #region Seeds

        /// <summary>
        /// The value written in base 36 on exactly length characters (negative values as unsigned).
        /// </summary>
        public static string CreateGameSeedFromInt(int value, int length)
        {
            ulong rest = (uint)value;
            char[] chars = new char[length];
            for (int i = length - 1; i >= 0; i--)
            {
                chars[i] = seedChars[(int)(rest % 36)];
                rest /= 36;
            }
            return new string(chars);
        }

        /// <summary>
        /// The pilot as the 8-character seed part: ship, pilot, seed, two random talents (indices in
        /// the tables) and a check character. Null when there is no pilot or it cannot be written.
        /// </summary>
        public static string PilotToSeedFormat(Pilot pilot)
        {
            if (pilot == null || pilot.randomTalentIDs.Count > 2)
            {
                return null;
            }
            int ship = Tool.Database.DataShipManager.Instance().GetDataList().FindIndex(d => d.ID == pilot.shipID);
            int pilotIndex = Tool.Database.DataPilotManager.Instance().GetDataListByInGame(true).FindIndex(d => d.ID == pilot.ID);
            if (ship < 0 || ship >= 36 || pilotIndex < 0 || pilotIndex >= 36)
            {
                return null;
            }
            List<Tool.Database.DataTalent> talents = Tool.Database.DataTalentManager.Instance().GetDataListByInGame(true);
            int[] values = new int[7];
            values[0] = ship;
            values[1] = pilotIndex;
            values[2] = (pilot.seed % 36 + 36) % 36;
            for (int i = 0; i < 2; i++)
            {
                int talent = 0;
                if (i < pilot.randomTalentIDs.Count)
                {
                    int id = pilot.randomTalentIDs[i];
                    talent = talents.FindIndex(d => d.ID == id) + 1;
                    if (talent <= 0 || talent >= 36 * 36)
                    {
                        return null;
                    }
                }
                values[3 + i * 2] = talent / 36;
                values[4 + i * 2] = talent % 36;
            }
            StringBuilder builder = new StringBuilder();
            foreach (int value in values)
            {
                builder.Append(seedChars[value]);
            }
            builder.Append(seedChars[SeedCheck(values)]);
            return builder.ToString();
        }

        /// <summary>
        /// The pilot written by PilotToSeedFormat, or null when the text is not such a seed.
        /// </summary>
        public static Pilot PilotFromSeedFormat(string seed)
        {
            if (seed == null || seed.Length != 8)
            {
                return null;
            }
            int[] values = new int[7];
            for (int i = 0; i < 7; i++)
            {
                values[i] = seedChars.IndexOf(seed[i]);
                if (values[i] < 0)
                {
                    return null;
                }
            }
            if (seedChars.IndexOf(seed[7]) != SeedCheck(values))
            {
                return null;
            }
            List<Tool.Database.DataShip> ships = Tool.Database.DataShipManager.Instance().GetDataList();
            List<Tool.Database.DataPilot> pilots = Tool.Database.DataPilotManager.Instance().GetDataListByInGame(true);
            List<Tool.Database.DataTalent> talents = Tool.Database.DataTalentManager.Instance().GetDataListByInGame(true);
            if (values[0] >= ships.Count || values[1] >= pilots.Count)
            {
                return null;
            }
            List<int> randomTalentIDs = new List<int>();
            for (int i = 0; i < 2; i++)
            {
                int talent = values[3 + i * 2] * 36 + values[4 + i * 2];
                if (talent == 0)
                {
                    continue;
                }
                if (talent > talents.Count)
                {
                    return null;
                }
                randomTalentIDs.Add(talents[talent - 1].ID);
            }
            return new Pilot(pilots[values[1]].ID, randomTalentIDs, values[2], ships[values[0]].ID);
        }

        private static int SeedCheck(int[] values)
        {
            int sum = 0;
            for (int i = 0; i < values.Length; i++)
            {
                sum += values[i] * (i + 1);
            }
            return sum % 36;
        }

        #endregion

        #region Text

        /// <summary>
        /// The string hash the engine's runtime gives (h = 31 * h + c over the characters): the same
        /// in every process, unlike string.GetHashCode on .NET, which is seeded per process. Keyed
        /// states start from it, so a seed replays the same run in any session.
        /// </summary>
        public static int GetStableHashCode(this string text)
        {
            int h = 0;
            foreach (char c in text)
            {
                h = unchecked(31 * h + c);
            }
            return h;
        }

        /// <summary>
        /// The text between the first start and the next end after it, or "" when either is missing.
        /// </summary>
        public static string Substring(string text, string start, string end)
        {
            int startIndex = text.IndexOf(start, StringComparison.Ordinal);
            if (startIndex < 0)
            {
                return "";
            }
            startIndex += start.Length;
            int endIndex = text.IndexOf(end, startIndex, StringComparison.Ordinal);
            if (endIndex < 0)
            {
                return "";
            }
            return text.Substring(startIndex, endIndex - startIndex);
        }

        /// <summary>
        /// The translation of this phrase name in the current language.
        /// </summary>
        public static string GetTranslationText(this string name)
        {
            return LeanLocalization.GetTranslationText(name);
        }

        public static string TranslateLean(this string name)
        {
            return LeanLocalization.GetTranslationText(name);
        }


        #endregion

        #region Steam and files

        /// <summary>
        /// True only when the build uses Steam and the Steam API started.
        /// </summary>
        public static bool CheckSteamSDK()
        {
            return Define.steamSDK && SteamManager.Initialized;
        }

        public static void CopyDirectory(string source, string destination, bool overwrite)
        {
            Directory.CreateDirectory(destination);
            foreach (string file in Directory.GetFiles(source))
            {
                File.Copy(file, Path.Combine(destination, Path.GetFileName(file)), overwrite);
            }
            foreach (string directory in Directory.GetDirectories(source))
            {
                CopyDirectory(directory, Path.Combine(destination, Path.GetFileName(directory)), overwrite);
            }
        }

        #endregion
    }
}
