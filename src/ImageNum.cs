/*
 * Shows a number as a row of sprite images. Each character of the string picks a sprite from
 * numSprites, and baseNumImage is cloned as needed to give one Image per character. Images beyond
 * the string's length are hidden rather than destroyed, so the pool only grows.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

[XLua.LuaCallCSharp(XLua.GenFlag.No)]
public class ImageNum : MonoBehaviour {
    public Sprite[] numSprites;
    public Image baseNumImage;
    private string currentValue;
    /// <summary>
    /// NaN until Awake records the base image's height; while it is NaN, images get their sprite
    /// but are not resized.
    /// </summary>
    private float nativeHeight = float.NaN;

    private List<Image> numImages = new List<Image>();

    protected virtual void Awake()
    {
        if (!numImages.Contains(baseNumImage))
        {
            numImages.Add(baseNumImage);
        }
        nativeHeight = baseNumImage.rectTransform.rect.height;
    }

    public virtual void SetNum(float num)
    {
        // Always with a '.' and never in exponent form, whatever the device's culture.
        SetNum(num.ToString("0.#######", CultureInfo.InvariantCulture));
    }

    public virtual void SetNum(string numStr)
    {
        // An unchanged string returns at once, leaving the images as they are.
        if (numStr.Equals(currentValue))
        {
            return;
        }
        currentValue = numStr;
        if (!numImages.Contains(baseNumImage))
        {
            numImages.Add(baseNumImage);
        }
        int length = numStr.Length;
        int[] numIndex = new int[length];
        // Digits map to their own index 0 to 9, and '.', '+', '-' and '*' map to 10 to 13, so
        // numSprites needs 14 entries to cover them all. Any other character makes int.Parse throw
        // a FormatException.
        for (int index = 0; index < length; index++)
        {
            string str = numStr[index] + string.Empty;
            if (str.Equals("."))
            {
                numIndex[index] = 10;
            }
            else if (str.Equals("+"))
            {
                numIndex[index] = 11;
            }
            else if (str.Equals("-"))
            {
                numIndex[index] = 12;
            }
            else if (str.Equals("*"))
            {
                numIndex[index] = 13;
            }
            else
            {
                numIndex[index] = int.Parse(str);
            }
        }
        if (length > numImages.Count)
        {
            int k = length - numImages.Count;
            for (int pos = 0; pos < k; pos++)
            {
                Image img = GameObject.Instantiate<Image>(baseNumImage);
                img.transform.parent = baseNumImage.transform.parent;
                img.transform.localScale = baseNumImage.transform.localScale;
                img.transform.localPosition = Vector3.zero;
                numImages.Add(img);
            }
        }
        // Every pooled image is hidden first, then only the first length images are shown again.
        for (int j = 0; j < numImages.Count; j++)
        {
            numImages[j].gameObject.SetActive(false);
        }
        for (int j = 0; j < numIndex.Length; j++)
        {
            Image img = numImages[j];
            img.gameObject.SetActive(true);
            img.sprite = numSprites[numIndex[j]];
            if (float.IsNaN(nativeHeight)) { continue; }
            img.SetNativeSize();
            Vector2 size = img.rectTransform.sizeDelta;
            // Scales to the base height while keeping the sprite's aspect: a 30 by 60 native
            // sprite with nativeHeight 40 becomes 20 by 40.
            img.rectTransform.sizeDelta = new Vector2(size.x * nativeHeight / size.y,nativeHeight);
        }
    }
}
