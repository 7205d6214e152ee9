/*
 * Moves satellite objects around a circle whose radius swings between 45 and 85 units. Every 0.05
 * s, Update advances the angle by 0.05 radians and the radius by one unit, reversing at either
 * limit. Each frame, UpdatePositions spaces the satellites evenly around the circle. The angle,
 * radius and timer are static, so all spinners share them, and IsReversed only flips the direction
 * of travel.
 */
using UnityEngine;
using System.Collections.Generic;

// Circle Formula
// x = centerX + r * cos(a)
// y = centerY + r * sin(a)

public class SpinnerPanel : MonoBehaviour
{
    #region Public Constants
    public const float AnimationSpeed = 0.05f;
    /// <summary>
    /// 0.05 radians every 0.05 s is about one radian per second, or one turn in about 6.3 s.
    /// </summary>
    public const float RotationSpeed = AnimationSpeed;
    public const int MinRadius = 45;
    public const int MaxRadius = 85;
    public const int RadiusSpeed = 1;
    #endregion

    #region Public Fields    
    public int StartingRadius;
    public bool IsReversed;
    public List<GameObject> Satellites;
    #endregion

    #region Private Fields
    /// <summary>
    /// Static, so every spinner shares this timing and geometry, and each Start resets them to
    /// angle 0 and radius 65.
    /// </summary>
    private static float _lastUpdateTime;
    private static float _rotationAngle;
    private static int _radiusDirection;
    private static int _radius;
    #endregion

    #region Inherited MonoBehaviour Methods
    // Called on the frame when a script is enabled just before any of the Update methods are called the first time.
    void Start()
    {
        _lastUpdateTime = Time.time;
        _rotationAngle = 0.0f;
        _radius = 65;
        _radiusDirection = 1;
    }

    // Called every frame
    void Update()
    {
        float ellapsedTime = Mathf.Abs(Time.time - _lastUpdateTime);
        // Strictly greater, unlike the timers in the other classes.
        if (ellapsedTime > AnimationSpeed)
        {
            _lastUpdateTime = Time.time;
            _rotationAngle += RotationSpeed;
            // Keeps the angle within 0 to 2π.
            while (_rotationAngle > 2 * Mathf.PI)
            {
                _rotationAngle -= 2 * Mathf.PI;
            }
            
            // Example: at 85 moving +1, 86 exceeds MaxRadius, so the direction flips and the
            // radius becomes 84.
            if(_radius + _radiusDirection > MaxRadius || _radius + _radiusDirection < MinRadius)
            {
                _radiusDirection *= -1;
            }
            _radius += _radiusDirection;  
        }
        
        UpdatePositions();
    }
    #endregion
    #region Private Methods
    private void UpdatePositions()
    {
        // The negated angle makes satellites run clockwise by default. IsReversed makes them run
        // counter-clockwise.
        float _directionFactor = IsReversed ? 1 : -1;

        float angleBetweenSatellites = 0;
        if (Satellites.Count > 0)
        {
            // Example: four satellites sit π/2 apart. An empty list leaves every position
            // unchanged.
            angleBetweenSatellites = 2 * Mathf.PI / Satellites.Count;
            float thetaAngle;
            for (int i = 0; i < Satellites.Count; i++)
            {
                thetaAngle = _rotationAngle + (i * angleBetweenSatellites);

                RectTransform satRect = Satellites[i].GetComponent<RectTransform>();
                if (satRect != null)
                {
                    satRect.anchoredPosition = new Vector2(_radius * Mathf.Cos(_directionFactor * thetaAngle), _radius * Mathf.Sin(_directionFactor * thetaAngle));
                }
            }
        }
    }
    #endregion
}
