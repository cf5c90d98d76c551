/*
 * Runs timed fades of a material float, a material colour or an Image colour as coroutines started
 * on this singleton. Each coroutine moves t from 0 toward 1 by Time.deltaTime / duration per frame
 * and writes a SmoothStep blend each frame. Once t reaches 1 it writes an exact end value. A
 * destroyed material or image ends the coroutine early. The colour fades blend only red, green and
 * blue, with alpha taken from source throughout; FadeColor and FadeColorImage run from target back
 * to source.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using BJ;
using UnityEngine.UI;
[XLua.LuaCallCSharp(XLua.GenFlag.No)]
public class FadeWaper : Singleton<FadeWaper> {
        //材料的浮点值从A过渡到B
        public void FadeToFloat(Material material, string floatName, float duration, float source, float target)
        {
            // The coroutine belongs to this singleton's MonoBehaviour, so it halts if that object
            // is disabled or destroyed, whatever happens to the material's owner.
            StartCoroutine(FadeToFloatCor(material, floatName, duration, source, target));
        }
        /// <summary>
        /// Each frame t rises by deltaTime / duration. For example, duration 0.5 at 60 fps adds
        /// about 0.033 per frame, so the fade takes roughly 30 frames. With duration 0, t becomes
        /// infinite after the first frame, so the t = 0 value is followed by the target.
        /// </summary>
        private static IEnumerator FadeToFloatCor(Material m, string floatName, float duration, float source, float target)
        {
            if (m == null)
            {
                yield break;
            }
            float t = 0;
            while (t < 1)
            {
                // Unity's overloaded == treats a destroyed Material as null, so this also catches
                // a material destroyed partway through the fade.
                if (m == null)
                {
                    yield break;
                }
                float newFloat = Mathf.SmoothStep(source, target, t);
                m.SetFloat(floatName, newFloat);
                yield return null;
                t += Time.deltaTime / duration;
            }
            // The loop exits without writing once t reaches 1, so this write lands the value
            // exactly on target.
            m.SetFloat(floatName, target);
        }
        //材料的颜色从A过渡到B
        public void FadeToColor(Material material, string colorName, float duration, Color source, Color target)
        {
            StartCoroutine(FadeToColorCor(material, colorName, duration, source, target));
        }
        /// <summary>
        /// Example: source (1, 0, 0, 0.5) and target (0, 0, 1, 1) end at (0, 0, 1, 0.5), because
        /// target alpha is never used.
        /// </summary>
        private static IEnumerator FadeToColorCor(Material m, string colorName, float duration, Color source, Color target)
        {
            if (m == null)
            {
                yield break;
            }
            float t = 0;
            while (t < 1)
            {
                if (m == null)
                {
                    yield break;
                }
                Color newColor = new Color(Mathf.SmoothStep(source.r, target.r, t), Mathf.SmoothStep(source.g, target.g, t), Mathf.SmoothStep(source.b, target.b, t), source.a);
                m.SetColor(colorName, newColor);
                yield return null;
                t += Time.deltaTime / duration;
            }
            m.SetColor(colorName, new Color(target.r, target.g, target.b, source.a));
        }

        public void FadeColor(Material material, string colorName, float duration, Color source, Color target)
        {
            StartCoroutine(FadeColorCor(material, colorName, duration, source, target));
        }
        /// <summary>
        /// Blends from target to source, the reverse of FadeToColorCor's argument order, and its
        /// final write lands exactly on source; alpha is source.a on every frame.
        /// </summary>
        private static IEnumerator FadeColorCor(Material m, string colorName, float duration, Color source, Color target)
        {
            if (m == null)
            {
                yield break;
            }
            float t = 0;
            while (t < 1)
            {
                if (m == null)
                {
                    yield break;
                }
                Color newColor = new Color(Mathf.SmoothStep(target.r, source.r, t), Mathf.SmoothStep(target.g, source.g, t), Mathf.SmoothStep(target.b, source.b, t), source.a);
                m.SetColor(colorName, newColor);
                yield return null;
                t += Time.deltaTime / duration;
            }
            m.SetColor(colorName, source);
        }

        public void FadeColorImage(Image img, float duration, Color source, Color target)
        {
            StartCoroutine(FadeColorImageCor(img, duration, source, target));
        }
        /// <summary>
        /// Same target-to-source blend as FadeColorCor, written to Image.color instead of a
        /// material property.
        /// </summary>
        private static IEnumerator FadeColorImageCor(Image img, float duration, Color source, Color target)
        {
            if (img == null)
            {
                yield break;
            }
            float t = 0;
            while (t < 1)
            {
                if (img == null)
                {
                    yield break;
                }
                Color newColor = new Color(Mathf.SmoothStep(target.r, source.r, t), Mathf.SmoothStep(target.g, source.g, t), Mathf.SmoothStep(target.b, source.b, t), source.a);
                img.color = newColor;
                yield return null;
                t += Time.deltaTime / duration;
            }
            img.color = source;
        }
    }
