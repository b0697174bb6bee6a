/*
 * Drives a star progress bar. AddPointsIncremental adds up points and derives stage thresholds
 * from stageMultipliers, and SetStageAdvancing maps a score onto a stage and a fill fraction.
 * Crossing a threshold advances the stage, puts that stage's sprite on both renderers and plays
 * the particles. Reaching _maxStage pins the bar full and ignores later scores until Reset. Start
 * must run before SetStageAdvancing, because it turns _travelX into a distance and records the
 * star's y.
 */
using System;

using UnityEngine;

public class StarProgress : MonoBehaviour
{
    private Int32[] _thresholds = new Int32[9];
    private Int32 _maxStage = 7;
    private float _fullWidth = 3.51f;
    private float _startX = 1.07f;
    private float _travelX = 1.63f;
    private float _fill = -1;
    private Int32 _lastValue = -1;

    public void AddPointsIncremental(Int32 points)
    {
        if (GlobalVariables.UserStatsAndSettings.AvoidPenalty) return;

        _points += points;
        Reset();

        for (Int32 i = 0; i < _thresholds.Length; i++)
        {
            // With 100 points, multipliers 1 and 2 give thresholds 100 and 200. Reset runs first
            // so progress restarts from stage 0 against the new thresholds.
            _thresholds[i] = (Int32)Mathf.CeilToInt(_points * stageMultipliers[i]);
        }
    }

    public void Reset()
    {
       _stage = 0;
       _stageRange = 0;
       _stageStart = 0;
       BackRenderer.sprite = FrontRenderer.sprite = null;
    }

    public static readonly float[] stageMultipliers = new float[] { 0.1f, 0.5f, 1f, 2f, 2.8f, 3.6f, 4.4f, 5.2f, 6f };

    public Transform FillTransform;
    public Transform StarTransform;
    public SpriteRenderer BackRenderer;
    public SpriteRenderer FrontRenderer;
    public Sprite[] StageSprites;
    [SerializeField] private ParticleSystem starParticles;
    Int32 _stage = 0;
    Int32 _stageStart = 0;
    Int32 _stageRange = 0;

    public void SetStageAdvancing(Int32 value)
    {
       if (_thresholds == null)        return;
       if (_stage == _maxStage) return;
       if (value == _lastValue) return;

       Int32 nextThreshold = _thresholds[_stage];

       _lastValue = value;

       // Loops so that one large score can cross several thresholds in one call, each crossing
       // advancing _stage by one.
       while (_stage < _maxStage && value >= nextThreshold)
       {
           _stageStart = nextThreshold;
           nextThreshold = _thresholds[++_stage];
           FrontRenderer.sprite = BackRenderer.sprite = StageSprites[_stage];
           starParticles.Play();

           if (_stage == _maxStage)
           {
               FillTransform.localScale = new Vector3(_fullWidth, 0.15f, 1);
               StarTransform.localPosition = new Vector3(_startX + _travelX, _starY, 0);
               return;
           }
           else _stageRange = nextThreshold - _stageStart;
       }

       _previousFill = _fill;
       if (_stageRange > 0)
       {
           // Fraction within the current stage: a stage start of 10, a next threshold of 50 and a
           // value of 30 give (30-10)/40 = 0.5.
           _fill =(float)(value-_stageStart)/(float)_stageRange;
       }
       else
       {
           // Used while no stage range is set, as at stage 0, so the fill is measured from zero.
           _fill =(float)value /(float)nextThreshold;
       }

       if (_fill != _previousFill)
       {
           FillTransform.localScale = new Vector3(_fullWidth * _fill, 0.15f, 1);
           StarTransform.localPosition = new Vector3(_startX + _travelX * _fill, _starY, 0);
       }
    }

    private Int32 _points = 0;

    public void Start()
    {
        FrontRenderer.sprite = BackRenderer.sprite = null;
        // Turns the end x of 1.63 into a travel distance of 0.56 from _startX, so this must run
        // only once.
        _travelX -= _startX;
        _starY = StarTransform.localPosition.y;
        if ((bool)GameSettings.ReducedEffects)
        {
            var em = starParticles.emission;
            em.enabled = false;
        }
    }

    private float _previousFill = 0;
    private float _starY = 0;
}
