/*
 * Draws the ship marker on the vacation map, a dotted path from the ship to a target that pulses
 * dot by dot, and a live day counter. ShowPath places pooled dots and starts the pulse and a
 * scale-up, and HidePath stops the pulse and scales back. Update advances the pulse every
 * timeOffset seconds and redraws currentDays from the wanted process each frame.
 */
using System.Collections.Generic;
using DG.Tweening;
using Mods;
using Tool.Database;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Utils;

public class VacationShipPath : MonoBehaviour
{
    public List<Image> pathDots = new List<Image>();
    public float minDis = 0.9f;
    public float offsetLimit = 0.05f;
    public float timeOffset = 0.12f;
    public float startAndEndInterval = 0.1f;
    private List<Image> currentDots = new List<Image>();
    /// <summary>
    /// Index of the next dot to pulse; -1 while no path is shown, which stops Update's pulse.
    /// </summary>
    private int current = -1;
    float time = 0;
    private bool normalDir = true;
    public TextMeshProUGUI days;
    public Transform dotContentBase;
    public Transform shipImageOffset;
    public Image shipImage;
    private Tween scaleTween;
    void Awake()
    {
        foreach (Image item in pathDots)
        {
            item.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Dots span start to end, each pulled startAndEndInterval in from the target and from the
    /// ship. num is distance / minDis, truncated: 4.5 units with minDis 0.9 gives 5 dots. Extra
    /// dots are loaded into the pool when it is too small, and the pool never shrinks.
    /// </summary>
    public void ShowPath(Vector3 targetPos)
    {
        normalDir = true;
        Vector3 dir = Vector3.Normalize(transform.position - targetPos);
        Vector3 start = targetPos + dir * startAndEndInterval;
        Vector3 end = transform.position - dir * startAndEndInterval;
        int num = (int)(Vector3.Distance(start, end) / minDis);
        if (num > pathDots.Count)
        {
            int result = num - pathDots.Count;
            for (int i = 0; i < result; i++)
            {
                Image image = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.vacationShipImageDot).GetComponent<Image>();
                image.transform.SetParent(dotContentBase);
                image.transform.localScale = Vector3.one;
                pathDots.Add(image);
            }
        }
        currentDots.Clear();
        current = 0;
        for (int i = 0; i < pathDots.Count; i++)
        {
            if (i < num)
            {
                pathDots[i].gameObject.SetActive(true);
                currentDots.Add(pathDots[i]);
                pathDots[i].color = Color.white;
            }
            else
            {
                pathDots[i].gameObject.SetActive(false);
            }
        }
        // Dividing by num + 1 leaves a gap at both ends; dot i sits i + 1 steps from the ship end,
        // jittered by up to offsetLimit on each axis.
        float disX = (start.x - end.x) / (num + 1);
        float disY = (start.y - end.y) / (num + 1);
        for (int i = 0; i < currentDots.Count; i++)
        {
            float offX = UtilsClass.SystemRandom(-offsetLimit, offsetLimit);
            float offY = UtilsClass.SystemRandom(-offsetLimit, offsetLimit);
            currentDots[i].transform.position = new Vector3(end.x + disX * (i + 1) + offX, end.y + disY * (i + 1) + offY, 0f);
        }
        //方向
        shipImageOffset.transform.LookAt(start, Vector3.forward);
        SetSprite();
        ScaleStart();
    }
    public void SetSprite()
    {
        DataShip dataShip = DataShipManager.Instance().GetDataByID(Singleton<ShipDatasManager>.Instance().currentPlayerShipData.dataID);
        // Falls back to the ship's own image when no vacation image is set; ships with a modID are
        // mirrored horizontally.
        if (string.IsNullOrEmpty(dataShip.VacationShipImage))
        {
            shipImage.sprite = ModUtils.LoadSprite(dataShip.modID, dataShip.Image);
        }
        else
        {
            shipImage.sprite = ModUtils.LoadSprite(dataShip.modID, dataShip.VacationShipImage);
        }
        if (dataShip.modID != null)
        {
            shipImage.rectTransform.localScale = new Vector3(-1, 1, 1);
        }
        else
        {
            shipImage.rectTransform.localScale = new Vector3(1, 1, 1);
        }
    }
    public void HidePath()
    {

        current = -1;
        for (int i = 0; i < currentDots.Count; i++)
        {
            currentDots[i].gameObject.SetActive(false);
        }
        currentDots.Clear();
        ScaleEnd();
    }
    /// <summary>
    /// The old tween is killed so two scale tweens never run together, and the scale resets to 1 so
    /// each show grows from the same size.
    /// </summary>
    void ScaleStart()
    {
        if (scaleTween != null)
        {
            scaleTween.Kill();
        }
        transform.localScale = Vector3.one;
        scaleTween = transform.DOScale(1.2f, 0.4f);
    }
    void ScaleEnd()
    {
        if (scaleTween != null)
        {
            scaleTween.Kill();
        }
        scaleTween = transform.DOScale(1f, 0.4f);
    }
    void OnDestroy()
    {
        foreach (Image image in currentDots)
        {
            Destroy(image.gameObject);
        }
    }
    void Update()
    {
        if (current >= 0 && currentDots.Count > 0)
        {
            time += Time.deltaTime;
            if (time > timeOffset)
            {
                // normalDir is only ever set true, so the pulse walks from the dot nearest the
                // ship outward and wraps back to 0.
                Singleton<UIManager>.Instance().ImageEffect(normalDir ? currentDots[current] : currentDots[currentDots.Count - 1 - current], 2f, 0.5f);
                current++;
                time = 0f;
                if (current >= currentDots.Count)
                {
                    current = 0;
                }
            }
        }
        // Positive days use one color and zero or fewer use another.
        if (Singleton<WantedManager>.Instance().wantedProcess != null)
        {
            days.text = Singleton<WantedManager>.Instance().wantedProcess.currentDays.ToString();
            if (Singleton<WantedManager>.Instance().wantedProcess.currentDays > 0)
            {
                days.color = RareColor.DaysColor;
            }
            else
            {
                days.color = RareColor.DaysZeroColor;
            }
        }
    }

}
