// Stand-in for the bl_HUDText floating-text asset. NewText shows the text on screen for about a
// second, then removes it.
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public enum bl_Guidance { Up }

public class HUDTextInfo
{
    public Transform CacheTransform;
    public string Text;
    public float ExtraDelayTime;
    public Color Color;
    public float Speed;
    public int Size;
    public float VerticalAceleration;
    public float VerticalFactorScale;
    public float VerticalPositionOffset;
    public float HorizontalPositionOffset;
    public bl_Guidance Side;
    public int fontSize;

    public HUDTextInfo(Transform transform, string text)
    {
        CacheTransform = transform;
        Text = text;
    }
}

public static class bl_UHTUtils
{
    public static bl_HUDText GetHUDText
    {
        get
        {
            bl_HUDText hud = Object.FindObjectOfType<bl_HUDText>();
            return hud != null ? hud : new GameObject("HUDText").AddComponent<bl_HUDText>();
        }
    }
}

public class bl_HUDText : MonoBehaviour
{
    public void NewText(HUDTextInfo info)
    {
        GameObject text = new GameObject("FloatingText");
        text.transform.parent = transform;
        text.AddComponent<Text>().text = info.Text;
        StartCoroutine(Remove(text, 1 + info.ExtraDelayTime));
    }

    IEnumerator Remove(GameObject text, float delay)
    {
        yield return new WaitForSeconds(delay);
        Destroy(text);
    }
}
