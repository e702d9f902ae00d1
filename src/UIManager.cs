using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Lean.Localization;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.InputSystem.UI;
using UnityEngine.UI;
using UnityEngine.VFX;

/// <summary>
/// Opens and closes the panels (prefabs under Resources, one per FilePath entry) on the layers of
/// UI_Layer, and plays the short UI effects: tips, flowing numbers, image and text pops, VFX.
/// It builds the UI root on first use: the screen canvas with one child per layer, the world-space
/// canvas that follows the camera, and the EventSystem with the game's input actions.
/// </summary>
public class UIManager : Singleton<UIManager>
{
    /// <summary>The open panels by prefab path (the newest one for a path opened several times).</summary>
    public Dictionary<string, BasePanel> panelDic = new Dictionary<string, BasePanel>();
    /// <summary>The canvas group of each layer, in UI_Layer order.</summary>
    public List<CanvasGroup> canvasGroups = new List<CanvasGroup>();

    public RectTransform canvas;
    public CanvasScaler canvaScaler;
    public Camera mainCamera;
    public Canvas worldSpaceCanvas;
    /// <summary>World-space UI that moves with the camera.</summary>
    public Transform worldSpaceRootByCamera;
    /// <summary>Where the battle's power cards are laid out.</summary>
    public RectTransform powerRoot;
    /// <summary>The player's input, holding the game's actions.</summary>
    public PlayerInput input;

    private List<Transform> layers = new List<Transform>();
    /// <summary>Every panel instance, ShowPanelForceNew's extra copies included.</summary>
    private List<BasePanel> allPanels = new List<BasePanel>();
    private Dictionary<BasePanel, UI_Layer> panelLayers = new Dictionary<BasePanel, UI_Layer>();
    /// <summary>The panels HideAllPanel/HidePanels put away, by who asked, to give back with ShowAllPanel.</summary>
    private Dictionary<object, List<BasePanel>> hideDic = new Dictionary<object, List<BasePanel>>();

    private List<BasePanel> coreInfos = new List<BasePanel>();
    private int tipsCount;
    private System.Random random = new System.Random();

    public UIManager()
    {
        mainCamera = Camera.main;

        GameObject canvasObj = new GameObject("Canvas");
        canvas = canvasObj.AddComponent<RectTransform>();
        Canvas screenCanvas = canvasObj.AddComponent<Canvas>();
        screenCanvas.renderMode = RenderMode.ScreenSpaceOverlay;
        canvaScaler = canvasObj.AddComponent<CanvasScaler>();
        canvaScaler.uiScaleMode = CanvasScaler.ScaleMode.ScaleWithScreenSize;
        canvaScaler.referenceResolution = new Vector2(1920, 1080);
        canvasObj.AddComponent<CanvasGroup>();
        Object.DontDestroyOnLoad(canvasObj);
        foreach (UI_Layer layer in System.Enum.GetValues(typeof(UI_Layer)))
        {
            RectTransform layerRect = CreateRect(layer.ToString(), canvas);
            layers.Add(layerRect);
            canvasGroups.Add(layerRect.gameObject.AddComponent<CanvasGroup>());
        }

        GameObject worldObj = new GameObject("WorldSpaceCanvas");
        worldSpaceCanvas = worldObj.AddComponent<Canvas>();
        worldSpaceCanvas.renderMode = RenderMode.WorldSpace;
        if (mainCamera != null)
        {
            worldSpaceCanvas.worldCamera = mainCamera;
            worldObj.transform.SetParent(mainCamera.transform, false);
        }
        Object.DontDestroyOnLoad(worldObj);
        worldSpaceRootByCamera = CreateRect("WorldSpaceRootByCamera", worldObj.transform);
        powerRoot = CreateRect("PowerRoot", worldObj.transform);
        powerRoot.gameObject.AddComponent<CanvasGroup>();

        GameObject eventObj = new GameObject("EventSystem");
        eventObj.AddComponent<EventSystem>();
        eventObj.AddComponent<InputSystemUIInputModule>();
        input = eventObj.AddComponent<PlayerInput>();
        Object.DontDestroyOnLoad(eventObj);

        RefreshCanvas();
    }

    private static RectTransform CreateRect(string name, Transform parent)
    {
        GameObject obj = new GameObject(name);
        RectTransform rect = obj.AddComponent<RectTransform>();
        rect.SetParent(parent, false);
        rect.anchorMin = Vector2.zero;
        rect.anchorMax = Vector2.one;
        rect.offsetMin = Vector2.zero;
        rect.offsetMax = Vector2.zero;
        return rect;
    }

    #region 面板
    /// <summary>
    /// Opens the panel of the prefab at path on layer: the open one when there is one, otherwise a
    /// new instance. callback runs before Show, so what it sets up is there when the panel shows.
    /// The load is synchronous whatever isSync says.
    /// </summary>
    public void ShowPanel<T>(string path, UI_Layer layer = UI_Layer.Middle, UnityAction<T> callback = null, bool isSync = false) where T : BasePanel
    {
        T panel = GetOrCreatePanel<T>(path, layer, false);
        callback?.Invoke(panel);
        panel.Show();
    }

    /// <summary>
    /// Opens a new instance of the prefab at path even when one is open (several choice panels at
    /// once); it becomes the one GetPanel answers for path. callback runs before Show, afterShow
    /// once the panel shows.
    /// </summary>
    public void ShowPanelForceNew<T>(string path, UI_Layer layer = UI_Layer.Middle, UnityAction<T> callback = null, UnityAction<T> afterShow = null) where T : BasePanel
    {
        T panel = GetOrCreatePanel<T>(path, layer, true);
        callback?.Invoke(panel);
        panel.Show();
        afterShow?.Invoke(panel);
    }

    /// <summary>As ShowPanel, with before run ahead of Show and after once the panel shows.</summary>
    public void ShowPanelCallbackBeforeAndAftarShow<T>(string path, UI_Layer layer, UnityAction<T> before, UnityAction<T> after) where T : BasePanel
    {
        T panel = GetOrCreatePanel<T>(path, layer, false);
        before?.Invoke(panel);
        panel.Show();
        after?.Invoke(panel);
    }

    private T GetOrCreatePanel<T>(string path, UI_Layer layer, bool forceNew) where T : BasePanel
    {
        if (!forceNew && panelDic.TryGetValue(path, out BasePanel open) && open != null)
        {
            T openPanel = open as T;
            if (openPanel != null)
            {
                RemovePanelInHideDicValues(openPanel);
                return openPanel;
            }
        }
        GameObject obj = Singleton<ResourcesManager>.Instance().Load<GameObject>(path);
        obj.name = FilePath.GetNameWithPath(path);
        obj.transform.SetParent(GetLayerFather(layer), false);
        T panel = obj.GetComponent<T>();
        if (panel == null)
        {
            panel = obj.AddComponent<T>();
        }
        panelDic[path] = panel;
        allPanels.Add(panel);
        panelLayers[panel] = layer;
        return panel;
    }

    /// <summary>The open panel of path (shown or hidden), or null.</summary>
    public T GetPanel<T>(string path) where T : BasePanel
    {
        if (panelDic.TryGetValue(path, out BasePanel panel) && panel != null)
        {
            return panel as T;
        }
        return null;
    }

    /// <summary>Whether the panel of path is open and shown.</summary>
    public bool GetPanelActiveStatus<T>(string path) where T : BasePanel
    {
        T panel = GetPanel<T>(path);
        return panel != null && panel.gameObject.activeInHierarchy;
    }

    /// <summary>Every open panel of type T.</summary>
    public List<T> GetAllPanelWithType<T>() where T : BasePanel
    {
        List<T> result = new List<T>();
        allPanels.RemoveAll(panel => panel == null);
        foreach (BasePanel panel in allPanels)
        {
            if (panel is T typed)
            {
                result.Add(typed);
            }
        }
        return result;
    }

    /// <summary>Closes the panel of path and destroys it.</summary>
    public void HidePanel(string path)
    {
        if (panelDic.TryGetValue(path, out BasePanel panel))
        {
            panelDic.Remove(path);
            if (panel != null)
            {
                if (panel.show || panel.gameObject.activeSelf)
                {
                    panel.Hide();
                }
                RemovePanelInHideDicValues(panel);
                allPanels.Remove(panel);
                panelLayers.Remove(panel);
                Object.Destroy(panel.gameObject);
            }
        }
    }

    /// <summary>Closes the panel of path; it stays loaded for the next ShowPanel.</summary>
    public void HidePanelNoDestroy(string path)
    {
        if (panelDic.TryGetValue(path, out BasePanel panel) && panel != null)
        {
            if (panel.show || panel.gameObject.activeSelf)
            {
                panel.Hide();
            }
            RemovePanelInHideDicValues(panel);
        }
    }

    /// <summary>
    /// Puts away every shown panel but except and the IHideIgnore ones, for ShowAllPanel(key) to
    /// give back.
    /// </summary>
    public void HideAllPanel(object key, BasePanel except = null)
    {
        foreach (BasePanel panel in new List<BasePanel>(allPanels))
        {
            if (panel == null || panel == except || panel is IHideIgnore || key is BasePanel && panel == (BasePanel)key)
            {
                continue;
            }
            PutAway(key, panel);
        }
    }

    /// <summary>Puts away the panels of the paths, for ShowAllPanel(key) to give back.</summary>
    public void HidePanels(object key, params string[] paths)
    {
        foreach (string path in paths)
        {
            BasePanel panel = GetPanel<BasePanel>(path);
            if (panel != null)
            {
                PutAway(key, panel);
            }
        }
    }

    /// <summary>As HidePanels: the panels go at once.</summary>
    public void HidePanelsImmediately(object key, params string[] paths)
    {
        HidePanels(key, paths);
    }

    private void PutAway(object key, BasePanel panel)
    {
        if (!panel.gameObject.activeSelf)
        {
            return;
        }
        panel.gameObject.SetActive(false);
        if (!hideDic.ContainsKey(key))
        {
            hideDic.Add(key, new List<BasePanel>());
        }
        hideDic[key].Add(panel);
    }

    /// <summary>
    /// Gives back the panels key put away, except those another key still holds away.
    /// </summary>
    public void ShowAllPanel(object key)
    {
        if (!hideDic.TryGetValue(key, out List<BasePanel> panels))
        {
            return;
        }
        hideDic.Remove(key);
        foreach (BasePanel panel in panels)
        {
            if (panel != null && !IsHeldAway(panel) && panel.show)
            {
                panel.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>Gives back every panel key put away.</summary>
    public void ShowTargetAllPanel(object key)
    {
        if (!hideDic.TryGetValue(key, out List<BasePanel> panels))
        {
            return;
        }
        hideDic.Remove(key);
        foreach (BasePanel panel in panels)
        {
            if (panel != null && panel.show)
            {
                panel.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>Takes panel out of every put-away list, so no ShowAllPanel brings it back.</summary>
    public void RemovePanelInHideDicValues(BasePanel panel)
    {
        foreach (List<BasePanel> panels in hideDic.Values)
        {
            panels.RemoveAll(item => item == panel);
        }
    }

    /// <summary>Forgets every put-away list; the panels stay as they are.</summary>
    public void ClearHidePanels()
    {
        hideDic.Clear();
    }

    private bool IsHeldAway(BasePanel panel)
    {
        foreach (List<BasePanel> panels in hideDic.Values)
        {
            if (panels.Contains(panel))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Ends a run's screens: every panel forgets its run data, and every panel below the Overlay
    /// layer closes (the loading fade and dialogs above keep going).
    /// </summary>
    public void ClearAllPanel()
    {
        hideDic.Clear();
        foreach (BasePanel panel in new List<BasePanel>(allPanels))
        {
            if (panel == null)
            {
                continue;
            }
            panel.ClearData();
            if (panelLayers.TryGetValue(panel, out UI_Layer layer) && layer == UI_Layer.Overlay)
            {
                continue;
            }
            if (panel.show || panel.gameObject.activeSelf)
            {
                panel.Hide();
            }
        }
    }

    /// <summary>The object the panels of layer are children of.</summary>
    public Transform GetLayerFather(UI_Layer layer)
    {
        return layers[(int)layer];
    }

    /// <summary>The canvas groups of the panels on layer.</summary>
    public List<CanvasGroup> GetLayerFatherBasePanelsCanvasGroup(UI_Layer layer)
    {
        List<CanvasGroup> groups = new List<CanvasGroup>();
        foreach (Transform child in GetLayerFather(layer))
        {
            if (child.GetComponent<BasePanel>() != null)
            {
                groups.Add(child.GetComponent<CanvasGroup>());
            }
        }
        return groups;
    }
    #endregion

    #region 屏幕
    /// <summary>Fits the camera to the screen's aspect.</summary>
    public void SetCameraSize()
    {
        if (mainCamera != null)
        {
            mainCamera.orthographicSize = Define.CameraSize();
        }
    }

    /// <summary>Scales the UI by height on screens wider than 16:9 and by width on the others.</summary>
    public void RefreshCanvas()
    {
        canvaScaler.matchWidthOrHeight = (float)Screen.width / Screen.height >= 16f / 9f ? 1f : 0f;
    }

    /// <summary>Moves the panel back inside area (the canvas by default) where it sticks out.</summary>
    public void UIAreaLimit(BasePanel panel, Transform area = null)
    {
        RectTransform rect = panel.transform as RectTransform;
        RectTransform areaRect = (area == null ? canvas : area) as RectTransform;
        if (rect == null || areaRect == null)
        {
            return;
        }
        Vector3[] corners = new Vector3[4];
        Vector3[] areaCorners = new Vector3[4];
        rect.GetWorldCorners(corners);
        areaRect.GetWorldCorners(areaCorners);
        Vector3 offset = Vector3.zero;
        if (corners[0].x < areaCorners[0].x)
        {
            offset.x = areaCorners[0].x - corners[0].x;
        }
        else if (corners[2].x > areaCorners[2].x)
        {
            offset.x = areaCorners[2].x - corners[2].x;
        }
        if (corners[0].y < areaCorners[0].y)
        {
            offset.y = areaCorners[0].y - corners[0].y;
        }
        else if (corners[2].y > areaCorners[2].y)
        {
            offset.y = areaCorners[2].y - corners[2].y;
        }
        rect.position += offset;
    }
    #endregion

    #region 提示
    /// <summary>A short notice of the phrases titleKey and desKey (the one-line notice without desKey).</summary>
    public void ShowTips(string titleKey, string desKey = null)
    {
        ShowTips(true, LeanLocalization.GetTranslationText(titleKey), desKey == null ? null : LeanLocalization.GetTranslationText(desKey));
    }

    /// <summary>A short notice of texts already translated; it closes after two seconds.</summary>
    public void ShowTips(bool translated, string title, string des = null)
    {
        string path = des == null ? FilePath.tipsPanelNoTitle : FilePath.tipsPanel;
        int count = ++tipsCount;
        ShowPanel<BasePanel>(path, UI_Layer.Overlay, (panel) =>
        {
            if (des == null)
            {
                panel.GetController<TextMeshProUGUI>("Des").text = title;
            }
            else
            {
                panel.GetController<TextMeshProUGUI>("Title").text = title;
                panel.GetController<TextMeshProUGUI>("Des").text = des;
            }
        });
        Singleton<MonoManager>.Instance().StartCoroutine(HideLater(() =>
        {
            if (count == tipsCount)
            {
                HidePanelNoDestroy(path);
            }
        }, 2f));
    }

    /// <summary>A line about the run's power core outside battle; it goes after two seconds.</summary>
    public void CreateCoreInfo(string translated)
    {
        BasePanel info = null;
        foreach (BasePanel item in coreInfos)
        {
            if (item != null && !item.gameObject.activeSelf)
            {
                info = item;
                break;
            }
        }
        if (info == null)
        {
            info = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.coreInfo).GetComponent<BasePanel>();
            info.transform.SetParent(GetLayerFather(UI_Layer.Top), false);
            info.transform.localScale = Vector3.one;
            coreInfos.Add(info);
        }
        info.GetComponentInChildren<TextMeshProUGUI>().text = translated;
        info.Show();
        Singleton<MonoManager>.Instance().StartCoroutine(HideLater(() =>
        {
            if (info != null)
            {
                info.Hide();
            }
        }, 2f));
    }

    /// <summary>A line about the power core in battle, on the battle panel.</summary>
    public void CreateBattleCoreInfo(string translated)
    {
        BattlePanel battlePanel = GetPanel<BattlePanel>(FilePath.battlePanel);
        if (battlePanel != null)
        {
            battlePanel.CreateBattleCoreInfo(translated);
        }
        else
        {
            CreateCoreInfo(translated);
        }
    }

    private IEnumerator HideLater(UnityAction action, float time)
    {
        yield return new WaitForSecondsRealtime(time);
        action();
    }
    #endregion

    #region 特效
    /// <summary>A copy of the image (or the selectable's image) grows to scale and fades out over time.</summary>
    public void ImageEffect(Component target, float scale = 2f, float time = 0.5f)
    {
        Image image = GetImage(target);
        if (image != null)
        {
            ImageEffect(image, image.color, scale, time);
        }
    }

    /// <summary>As ImageEffect, the copy tinted color.</summary>
    public void ImageEffect(Component target, Color color, float scale, float time)
    {
        Image image = GetImage(target);
        if (image == null)
        {
            return;
        }
        Image effect = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.imageEffect).GetComponent<Image>();
        effect.name = "ImageEffect";
        effect.sprite = image.sprite;
        effect.color = color;
        effect.raycastTarget = false;
        effect.transform.SetParent(image.transform, false);
        effect.transform.localPosition = Vector3.zero;
        effect.transform.localScale = Vector3.one;
        effect.transform.DOScale(Vector3.one * scale, time);
        DOTween.To(() => effect.color.a, (a) => effect.color = new Color(color.r, color.g, color.b, a), 0f, time).OnComplete(() =>
        {
            if (effect != null)
            {
                Object.Destroy(effect.gameObject);
            }
        });
    }

    /// <summary>ImageEffect times over, interval apart; callback runs when the last has faded.</summary>
    public void ImageEffectTimes(Image image, float scale, float time, float times, float interval, UnityAction callback)
    {
        Singleton<MonoManager>.Instance().StartCoroutine(ImageEffectTimesHandle(image, scale, time, (int)times, interval, callback));
    }

    private IEnumerator ImageEffectTimesHandle(Image image, float scale, float time, int times, float interval, UnityAction callback)
    {
        for (int i = 0; i < times && image != null; i++)
        {
            ImageEffect(image, scale, time);
            yield return new WaitForSeconds(interval);
        }
        yield return new WaitForSeconds(time);
        callback?.Invoke();
    }

    /// <summary>The image pops in: it starts at scale and shrinks back to its size.</summary>
    public Tween ImageEffectIn(Image image, float scale, float time = 0.5f)
    {
        image.transform.localScale = Vector3.one * scale;
        return image.transform.DOScale(Vector3.one, time);
    }

    /// <summary>The text pops in: it starts at scale and shrinks back to its size.</summary>
    public Tween TextEffectIn(GameObject text, float scale = 2f, float time = 0.5f)
    {
        text.transform.DOKill();
        text.transform.localScale = Vector3.one * scale;
        return text.transform.DOScale(Vector3.one, time);
    }

    private static Image GetImage(Component target)
    {
        if (target == null)
        {
            return null;
        }
        if (target is Image image)
        {
            return image;
        }
        if (target is Selectable selectable && selectable.image != null)
        {
            return selectable.image;
        }
        return target.GetComponent<Image>();
    }

    /// <summary>
    /// A number or word (the prefab at path) that rises from pos along dir by distance over time,
    /// fading out over its last fadeTime seconds.
    /// </summary>
    public GameObject CreateFlow(string text, string path, Vector3 pos, Vector3 dir, float distance = 2.25f, float time = 1.5f, float fadeTime = 0.75f, Ease ease = Ease.OutQuart)
    {
        GameObject flow = Singleton<ResourcesManager>.Instance().Load<GameObject>(path);
        flow.transform.position = pos;
        TextMeshPro textMesh = flow.GetComponentInChildren<TextMeshPro>();
        textMesh.text = text;
        Color color = textMesh.color;
        flow.transform.DOMove(pos + dir.normalized * distance, time).SetEase(ease);
        DOTween.To(() => textMesh.color.a, (a) => textMesh.color = new Color(color.r, color.g, color.b, a), 0f, fadeTime)
            .SetDelay(Mathf.Max(0, time - fadeTime)).OnComplete(() =>
            {
                if (flow != null)
                {
                    Object.Destroy(flow);
                }
            });
        return flow;
    }

    /// <summary>The phrase key floats over follow for time seconds.</summary>
    public GameObject CreateTextFlow(string key, Vector3 pos, float time, Transform follow)
    {
        return CreateTextFlow(false, key, pos, time, follow);
    }

    /// <summary>The text (a phrase key unless translated) floats over follow for time seconds.</summary>
    public GameObject CreateTextFlow(bool translated, string text, Vector3 pos, float time, Transform follow)
    {
        return CreateWorldText(FilePath.textFlow, translated, text, pos, time, follow);
    }

    /// <summary>As CreateTextFlow, on a fading backdrop.</summary>
    public GameObject CreateTextFlowSpecial(string key, Vector3 pos, float time, Transform follow)
    {
        return CreateTextFlowSpecial(false, key, pos, time, follow);
    }

    public GameObject CreateTextFlowSpecial(bool translated, string text, Vector3 pos, float time, Transform follow)
    {
        return CreateWorldText(FilePath.textFlowSpecial, translated, text, pos, time, follow);
    }

    private GameObject CreateWorldText(string path, bool translated, string text, Vector3 pos, float time, Transform follow)
    {
        GameObject flow = Singleton<ResourcesManager>.Instance().Load<GameObject>(path);
        flow.transform.SetParent(follow, true);
        flow.transform.position = pos;
        flow.GetComponentInChildren<TextMeshPro>().text = translated ? text : LeanLocalization.GetTranslationText(text);
        Object.Destroy(flow, time);
        return flow;
    }

    /// <summary>The effect Prefabs/Effect/name at pos, under parent when given, removed after time.</summary>
    public GameObject VFXEffect(string name, Vector3 pos, float time, Transform parent = null)
    {
        GameObject effect = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.effect + name);
        if (parent != null)
        {
            effect.transform.SetParent(parent, true);
        }
        effect.transform.position = pos;
        Object.Destroy(effect, time);
        return effect;
    }

    /// <summary>The effect Prefabs/Effect/name at localPos under parent, removed after time.</summary>
    public GameObject VFXEffect(string name, Transform parent, Vector3 localPos, float time)
    {
        GameObject effect = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.effect + name);
        effect.transform.SetParent(parent, false);
        effect.transform.localPosition = localPos;
        Object.Destroy(effect, time);
        return effect;
    }

    /// <summary>
    /// The UI effect Prefabs/Effect/UI/name at pos, removed after time, with the sound of that
    /// name under Audio/Sound when one is given.
    /// </summary>
    public VisualEffect VFXUIEffect(string name, Vector3 pos, float time = 2f, string sound = null)
    {
        GameObject effect = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.uiEffect + name);
        effect.transform.position = pos;
        Object.Destroy(effect, time);
        if (sound != null)
        {
            Singleton<AudioManager>.Instance().PlaySound(FilePath.sound + sound);
        }
        return effect.GetComponent<VisualEffect>();
    }

    /// <summary>The UI effect name somewhere on the screen, removed after three seconds.</summary>
    public GameObject ScreenEffectRandomPos(string name)
    {
        Vector3 screenPos = new Vector3((float)random.NextDouble() * Screen.width, (float)random.NextDouble() * Screen.height, 0);
        Vector3 pos = mainCamera.ScreenToWorldPoint(screenPos);
        return ScreenEffect(name, new Vector3(pos.x, pos.y, 0), 3f);
    }

    /// <summary>The UI effect name within range of center, removed after three seconds.</summary>
    public GameObject ScreenEffectRandomPosByCenter(Vector3 center, string name, float range)
    {
        Vector3 offset = new Vector3(((float)random.NextDouble() * 2 - 1) * range, ((float)random.NextDouble() * 2 - 1) * range, 0);
        return ScreenEffect(name, center + offset, 3f);
    }

    private GameObject ScreenEffect(string name, Vector3 pos, float time)
    {
        GameObject effect = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.uiEffect + name);
        effect.transform.position = pos;
        Object.Destroy(effect, time);
        return effect;
    }
    #endregion
}
