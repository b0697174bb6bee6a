/*
 * Sizes and places a vertical scrollbar handle. The first UpdateHandle call caches the handle's
 * starting y and y scale. Each call then shrinks the scale by itemSize per item, down to minScale,
 * and derives a per-item step that SetHandlePosition uses to move the handle down from the top.
 */
using UnityEngine;

public class ScrollBar : MonoBehaviour
{
    float topY;
    float bottomY;
    float trackLength;
    float stepSize;
    float halfHeight;

    public float minScale;
    public float itemSize;

	Transform cachedTransform;
	RectTransform rectTransform;
	float originY, originScaleY;

    public void SetHandlePosition(int index)
    {
        // halfHeight stays zero until UpdateHandle has run with a positive count, so calls
        // before then change nothing.
        if (halfHeight == 0f)
        {
            return;
        }

        Vector3 position = rectTransform.anchoredPosition;
        position.y = topY - halfHeight - stepSize * index;
        rectTransform.anchoredPosition = position;
    }

    public void UpdateHandle(int itemCount, int index)
    {
        if (cachedTransform == null)
        {
            cachedTransform = transform;
            rectTransform = GetComponent<RectTransform>();
            originY = rectTransform.anchoredPosition.y;
            originScaleY = cachedTransform.localScale.y;
        }

        if (itemCount <= 0)
        {
            return;
        }

        topY = originY + originScaleY / 2f;
        bottomY = topY - originScaleY;
        // Example: with originScaleY 100, itemSize 2 and 10 items, scaleY is 80.
        float scaleY = originScaleY - itemCount * itemSize;
        if (scaleY < minScale)
        {
            scaleY = minScale;
        }

        cachedTransform.localScale = new Vector3(cachedTransform.localScale.x, scaleY, cachedTransform.localScale.z);
        halfHeight = cachedTransform.localScale.y / 2f;
        trackLength = topY - bottomY;
        // trackLength always equals originScaleY, so the example gives a step of (100 - 80) / 10 =
        // 2, and index 3 sits 6 below the top slot.
        stepSize = (trackLength - scaleY) / itemCount;
        SetHandlePosition(index);
    }

}
