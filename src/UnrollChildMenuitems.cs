/*
 * On Start, flattens the menu: each direct child tagged MenuItem has its own children moved up to
 * become direct children of this object. Any vertical or horizontal layout group here is disabled
 * first, so it no longer arranges the children.
 */
using UnityEngine;
using UnityEngine.UI; 

public class UnrollChildMenuitems : MonoBehaviour
{
    // Start is called before the first frame update
    private void Start()
    {
        System.Collections.Generic.List<Transform> menuItems = new System.Collections.Generic.List<Transform>();

        foreach (Transform child in transform)
        {
            if (child.parent == transform && child.gameObject.tag == "MenuItem")
            {
                menuItems.Add(child);
            }
        }

        if (GetComponent<VerticalLayoutGroup>())
        {
            GetComponent<VerticalLayoutGroup>().enabled = false;
        }
        if (GetComponent<HorizontalLayoutGroup>())
        {
            GetComponent<HorizontalLayoutGroup>().enabled = false;
        }

        int emptyCount = 0;
        // Repeats passes until one full pass finds every item empty, and moving any child resets
        // the count. For example, items A (two children) and B (none) take three passes, and the
        // count ends each pass at 1, 1, then 2.
        while (emptyCount < menuItems.Count)
        {
            foreach (Transform item in menuItems)
            {
                if (item.childCount == 0)
                {
                    emptyCount = emptyCount + 1;
                }
                else
                {
                    Transform firstChild = item.GetChild(0);
                    emptyCount = 0;
                    if (firstChild.parent == item)
                    {
                        firstChild.SetParent(transform);
                    }
                }
            }
        }
    }
}
