/*
 * Places copies of a prefab as children of this object, at an x position proportional to a time
 * value and at one of several fixed heights, and removes them in bulk. Each spawn method appends
 * its instance to a shared list created in Awake, and each clear method destroys every listed
 * instance and empties the list.
 */
using System.Collections.Generic;
using UnityEngine;

public class LatencySpreadDisplay : MonoBehaviour
{
    [SerializeField]
    private float maxTime = 1f;

    [SerializeField]
    private GameObject samplePrefab;

    /// <summary>
    /// Evaluates to 128 local units per unit of time, since 15f / 120 is 0.125 in float math; a
    /// time of 0.5 lands at x = 64.
    /// </summary>
    private float sampleSpacing = (15f / 120) * 1024f;

    /// <summary>
    /// Created in Awake; a spawn or clear call before Awake runs would hit a null list.
    /// </summary>
    private List<GameObject> samples;

    public void SpawnSampleAtBaseline(float time)
    {
        GameObject sample = Instantiate(samplePrefab);
        sample.transform.SetParent(transform);
        // Parenting first makes this position relative to this object.
        sample.transform.localPosition = new Vector2(time * sampleSpacing, 0f);
        samples.Add(sample);
    }

    public void SpawnSampleAtHeight781(float time)
    {
        GameObject sample = Instantiate(samplePrefab);
        sample.transform.SetParent(transform);
        sample.transform.localPosition = new Vector2(time * sampleSpacing, 781f);
        samples.Add(sample);
    }

    public void SpawnSampleAtHeight1061(float time)
    {
        GameObject sample = Instantiate(samplePrefab);
        sample.transform.SetParent(transform);
        sample.transform.localPosition = new Vector2(time * sampleSpacing, 1061f);
        samples.Add(sample);
    }

    public void ClearSamplesFirst()
    {
        foreach (GameObject sample in samples)
        {
            Destroy(sample);
        }
        // Destroy takes effect at the end of the frame, but the list is emptied at once so the
        // next clear does not revisit these instances.
        samples.Clear();
    }

    void Awake()
    {
        samples = new List<GameObject>();
    }

    public void SpawnSampleAtHeight1045(float time)
    {
        GameObject sample = Instantiate(samplePrefab);
        sample.transform.SetParent(transform);
        sample.transform.localPosition = new Vector2(time * sampleSpacing, 1045f);
        samples.Add(sample);
    }

    public void SpawnSampleAtHeight1313(float time)
    {
        GameObject sample = Instantiate(samplePrefab);
        sample.transform.SetParent(transform);
        sample.transform.localPosition = new Vector2(time * sampleSpacing, 1313f);
        samples.Add(sample);
    }

    public void ClearSamplesSecond()
    {
        foreach (GameObject instance in samples)
        {
            Destroy(instance);
        }
        samples.Clear();
    }

    public void ClearSamplesThird()
    {
        foreach (GameObject instance in samples)
        {
            Destroy(instance);
        }
        samples.Clear();
    }

    public void ClearSamplesFourth()
    {
        foreach (GameObject instance in samples)
        {
            Destroy(instance);
        }
        samples.Clear();
    }

    public void ClearSamplesFifth()
    {
        foreach (GameObject instance in samples)
        {
            Destroy(instance);
        }
        samples.Clear();
    }
}
