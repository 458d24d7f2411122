/*
 * Fades a flat-colored overlay out. FadeIn paints the texture with the color, puts it on
 * painFadeObj as a GUITexture and starts DoFade, which lowers the alpha of the GUITexture on this
 * object to zero and then destroys the object.
 */
using UnityEngine;
using System.Collections;

public class PainFade : MonoBehaviour
{
    [HideInInspector]
    public GameObject painFadeObj;

    public void FadeIn(Color color, Texture2D fadeTexture, float fadeLength)
    {
        fadeTexture.SetPixel(0, 0, color);
        fadeTexture.Apply();
        painFadeObj.layer = 14;
        painFadeObj.AddComponent<GUITexture>();
        painFadeObj.transform.position = new Vector3(0.5f, 0.5f, 1000f);
        painFadeObj.GetComponent<GUITexture>().texture = fadeTexture;
        StartCoroutine(DoFade(fadeLength, true, color.a));

    }

    IEnumerator DoFade(float fadeLength, bool destroyTexture, float alpha)
    {
        // Fade color from something to full transparent.
        Color col = GetComponent<GUITexture>().color;
        col.a = 0f;
        GetComponent<GUITexture>().color = col;

        alpha = Mathf.Clamp01(alpha);
        float elapsed = 0;
        while (elapsed < fadeLength)
        {
            elapsed += Time.deltaTime;
            // Alpha falls from the clamped start value at elapsed 0 to zero at fadeLength: with
            // fadeLength 2, alpha 0.8 and elapsed 0.5 it is 0.75 × 0.8 = 0.6.
            col.a = Mathf.InverseLerp(fadeLength, 0f, elapsed) * alpha;
            GetComponent<GUITexture>().color = col;
            yield return null;
        }
        Destroy(gameObject);
    }
}
